/*
 * Each frame turns this object's forward from the root's forward toward the root Rigidbody's
 * velocity, by an angle that grows with speed, and eases toward it.
 */
using UnityEngine;

public class RotateForwardTowardVelocity : MonoBehaviour 
{
    [SerializeField]
    float MaxRotation = 20.0f;
    [SerializeField]
    float Speed = 10.0f;
    [SerializeField]
    float MaxVelocityMagnitude = 3.0f;

    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        Rigidbody rb = transform.root.GetComponent<Rigidbody>( );
        if ( rb == null )
            return;

        float mag = rb.velocity.magnitude;
        if ( mag == 0 )
        {
            return;
        }
        // Speed at or above MaxVelocityMagnitude gives the full angle; e.g. speed 1.5 with
        // defaults gives 0.5 × 20° = 10°.
        float RotationInRadians = Mathf.Clamp01( mag / MaxVelocityMagnitude ) * Mathf.Deg2Rad * MaxRotation;
        Vector3 newForward = Vector3.RotateTowards( transform.root.forward, rb.velocity / mag, RotationInRadians, 0 );        
        
        // Forward crossed with the root's right yields the up, so roll follows the root.
        Quaternion targetRotation = Quaternion.LookRotation( newForward, Vector3.Cross( newForward, transform.root.right )  );

        // Lerp clamps its factor, so deltaTime × Speed above 1 snaps to the target.
        transform.rotation = Quaternion.Lerp( transform.rotation, targetRotation, Time.deltaTime * Speed );

    }
}
