/*
 * Eases position, rotation and scale from the pose captured in Start, each along its own curve
 * over its own duration, and can oscillate between start and target.
 */
using UnityEngine;

/// <summary>
/// Interpolates from the start pose toward Movement, RotationalMovement (Euler angles) and
/// ScaleTransformation, which are targets rather than deltas.
/// </summary>
public class MoveOnCurve : MonoBehaviour {
    public enum Relativity
    {
		World,
		Local
    }
    public Relativity MovementRelativity;

    public Vector3 Movement = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 RotationalMovement = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 ScaleTransformation = new Vector3(0.0f, 0.0f, 0.0f);
    public AnimationCurve MovementCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    public AnimationCurve RotationalCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    public AnimationCurve ScaleCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    public float MovementDuration = 1.0f;
    public float RotationDuration = 1.0f;
    public float ScaleDuration = 1.0f;
    float Timer = 0.0f;
    public bool WrapPingPong = false;

    Vector3 StartPosition;
    Vector3 StartRotation;
    Vector3 StartScale;

    void Start () {
        // PingPong on both ends makes each curve bounce between its first and last key once Timer
        // passes the duration, so the object keeps swinging between start and target.
        if (WrapPingPong)
            SetWraps();
        // The start position is captured in the same space that Update later writes, world or
        // local, so Movement is read in that space too.
        if (MovementRelativity == Relativity.World)
            StartPosition = transform.position;
        else
            StartPosition = transform.localPosition;
        StartRotation = transform.localRotation.eulerAngles;
        StartScale = transform.localScale;
    }

    void SetWraps()
    {
        MovementCurve.postWrapMode = WrapMode.PingPong;
        MovementCurve.preWrapMode = WrapMode.PingPong;

        RotationalCurve.postWrapMode = WrapMode.PingPong;
        RotationalCurve.preWrapMode = WrapMode.PingPong;

        ScaleCurve.postWrapMode = WrapMode.PingPong;
        ScaleCurve.preWrapMode = WrapMode.PingPong;
    }
	
	// Update is called once per frame
	void Update () {
        // One Timer drives all three blends, and each blend divides it by its own duration. With
        // MovementDuration 2 and ScaleDuration 1, the scale blend has used its whole time at 1 s
        // while movement has used half.
        Timer += Time.deltaTime;
        if (MovementRelativity == Relativity.World)
            transform.position = StartPosition + ((Movement - StartPosition) * MovementCurve.Evaluate(Timer / MovementDuration));
        else
		    transform.localPosition = StartPosition + ((Movement - StartPosition) * MovementCurve.Evaluate(Timer / MovementDuration));
        // Rotation blends Euler angles axis by axis, so a start of 350 and a target of 10 turns
        // through 340 degrees rather than 20.
        transform.localRotation = Quaternion.Euler(StartRotation + ((RotationalMovement - StartRotation) * RotationalCurve.Evaluate(Timer / RotationDuration)));
        transform.localScale = StartScale + ((ScaleTransformation - StartScale) * ScaleCurve.Evaluate(Timer / ScaleDuration));
	}
}
