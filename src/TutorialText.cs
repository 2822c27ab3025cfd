/*
 * Pops its object's scale up and back down. Play grows it from the starting scale by ScaleOffset
 * along ScaleUpCurve over Duration, and Resume counts the timer back down along ScaleDownCurve.
 * With PauseAtTop the text holds at full size until Resume is called, as TutorialLogic does once
 * an objective is met.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour {

    public float Duration = 1.0f;
    public float TimeAtMax = 0.0f;
    private float Timer;
    public AnimationCurve ScaleUpCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve ScaleDownCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    private Vector3 StartScale;
    public Vector3 ScaleOffset = Vector3.one;
    private bool GoingUp = true;
    public bool PlayAtStart = false;
    public bool Loop = false;
    public bool PauseAtTop = false;

    // Use this for initialization
    void Start () {
        StartScale = transform.localScale;

        if (PlayAtStart) Play();
    }

    public void Play()
    {
        Playing = true;
        GoingUp = true;
        Timer = 0;
    }

    public void Resume()
    {
        GoingUp = false;
        Playing = true;
    }

    private bool Playing = false;
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Play();
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            Resume();
        }

        if (!Playing) return;

        // Turns at Duration + TimeAtMax/2, but scale only changes while Timer < Duration; with
        // Duration 1 and TimeAtMax 0.5 it holds at full size from 1 to 1.25 going up and again
        // coming down.
        if (Timer > Duration + TimeAtMax / 2 && GoingUp)
        {
            if (PauseAtTop)
            {
                Playing = false;
            }
            else
            {
                GoingUp = false;
            }
        }
        else if (Timer < 0)
        {
            if (Loop)
            {
                GoingUp = true;
            }
            else
            {
                Playing = false;
            }
        }

		if (GoingUp)
        {
            Timer += Time.deltaTime;
            if (Timer < Duration)
            {
                transform.localScale = StartScale + ScaleOffset * ScaleUpCurve.Evaluate(Timer / Duration);
            }
        }
        else
        {
            Timer -= Time.deltaTime;
            if (Timer < Duration)
            {
                transform.localScale = StartScale + ScaleOffset * ScaleDownCurve.Evaluate(Timer / Duration);
            }
        }
	}
}
