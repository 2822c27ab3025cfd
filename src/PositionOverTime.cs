using UnityEngine;
using UnityEngine.UI;

public class PositionOverTime : MonoBehaviour 
{
    Text Text = null;
    public AnimationCurve PositionCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    public float Duration = 1.0f;
    // How much we should offset the position by relative to the curve
    public Vector3 PositionOffset = Vector3.zero;
    float Timer = 0;

    public bool Fade = true;
    public AnimationCurve FadeCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);
    public float FadeTime = 1.0f;

    [HideInInspector]
    public Vector3 StartPosition = Vector3.zero;

	// Use this for initialization
	void Start () 
    {
        Text = GetComponent<Text>( );
        // PingPong lets Timer run past Duration without clamping: with Duration 1, Timer 1.5
        // samples the curve at 0.5 on the way back.
        PositionCurve.postWrapMode = WrapMode.PingPong;
        PositionCurve.preWrapMode = WrapMode.PingPong;

        FadeCurve.postWrapMode = WrapMode.PingPong;
        FadeCurve.preWrapMode = WrapMode.PingPong;

        // This is the base for every frame's offset, so the motion never accumulates drift.
        StartPosition = transform.localPosition;
    
	}
	
	// Update is called once per frame
	void Update () 
    {
        Timer += Time.deltaTime;

        // Update the position of the text according to the curve
        transform.localPosition = StartPosition + PositionOffset * PositionCurve.Evaluate( Timer / Duration );

        // Update the alpha of the font
        if ( Fade )
            Text.color = new Color( Text.color.r, Text.color.g, Text.color.b, FadeCurve.Evaluate( Timer / FadeTime ) );
	}
}
