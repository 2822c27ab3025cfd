/*
 * Leaves the object on its swinging motion until Return or the A button on pad 0 to 3 is pressed,
 * then switches it from MoveBetweenTwoPoints to MoveOnCurve.
 */
using UnityEngine;

public class MoveOnEnter : MonoBehaviour {
    MoveOnCurve MoveOnCurve;
	// Use this for initialization
	void Start () {
        MoveOnCurve = this.GetComponent<MoveOnCurve>();
        // Disabled so that the curve motion waits for input.
        MoveOnCurve.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        bool start = false;
        for (int i = 0; i < 4; i++)
        {
            if (GamePadInput.GetInputActive(i, GamePadButton.A))
            {
                start = true;
                break;
            }
        }
        if ( Input.GetKeyDown(KeyCode.Return) || start)
        {
            this.GetComponent<MoveBetweenTwoPoints>().enabled = false;
            MoveOnCurve.enabled = true;
		}
	}
}
