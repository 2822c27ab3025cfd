/*
 * Each frame turns this object to face a point offset from Target in Target's axes, using Target's
 * up, at a rate shaped by the remaining angle.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour 
{

    [SerializeField]
    Transform Target;
    [SerializeField]
    Vector3 TargetLocalOffset;
    Vector3 FocalPoint;
    [SerializeField]
    float RotationSpeed = 10.0f;

    [SerializeField]
    AnimationCurve RotationCurve = AnimationCurve.EaseInOut( 0.0f, 0.0f, 1.0f, 1.0f );

    // Use this for initialization
	void Start () 
    { 
	}
	
	// Update is called once per frame
	void Update () 
    {
        FocalPoint = Target.position + Target.TransformDirection( TargetLocalOffset );
        Quaternion targetRotation = Quaternion.LookRotation( FocalPoint - transform.position, Target.up ); 
        
        float difference = Quaternion.Angle( transform.rotation, targetRotation );

        // Curve input is 1 when aligned and 0 when 180° away, so the default curve turns slowest
        // when farthest off.
        float speedMultiplier = RotationCurve.Evaluate( 1.0f - ( difference / 180.0f ) );
        // Step is RotationSpeed × 180° × multiplier per second; defaults at full multiplier give
        // 1800°/s.
        transform.rotation = Quaternion.RotateTowards( transform.rotation, targetRotation,  RotationSpeed * 180.0f * speedMultiplier * Time.deltaTime );

	}
}
