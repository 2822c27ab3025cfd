/*
 * Swings the object back and forth along Offset around the position it had at Start, at a pace set
 * by Speed.
 */
using UnityEngine;

public class MoveBetweenTwoPoints : MonoBehaviour
{
	[SerializeField] AnimationCurve MovementCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	[SerializeField] float Speed = 1.0f;
	[SerializeField] Vector3 Offset = Vector3.zero;

	float Timer = 0.0f;
	Vector3 OriginalPosition = Vector3.zero;

	// Use this for initialization
	void Start ()
	{
		OriginalPosition = transform.position;
		MovementCurve.postWrapMode = WrapMode.PingPong;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Timer += Time.deltaTime * Speed;
		// The PingPong wrap keeps the curve value in 0..1 as Timer grows. Mapping that to -1..1
		// moves the object between OriginalPosition - Offset and OriginalPosition + Offset.
		float movement = ((MovementCurve.Evaluate(Timer) - 0.5f) * 2.0f);
		transform.position = OriginalPosition + Offset * movement;
	}
}
