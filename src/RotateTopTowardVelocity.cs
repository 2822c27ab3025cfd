/*
 * Each frame tilts this object's up from the root's up toward the root Rigidbody's velocity, by an
 * angle growing with speed across the root's up plane, and eases toward it.
 */
using UnityEngine;

public class RotateTopTowardVelocity : MonoBehaviour
{
    [SerializeField]
    public float MaxRotation = 20.0f;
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
        Rigidbody rb = transform.root.GetComponent<Rigidbody>();
        if ( rb == null )
            return;

        // Purely vertical velocity gives zero here and leaves the rotation unchanged.
        Vector3 flatvelocity = Vector3.ProjectOnPlane( rb.velocity, transform.root.up );
        float mag = flatvelocity.magnitude;
        if ( mag == 0 )
        {
            return;
        }
        float RotationInRadians = Mathf.Clamp01( mag / MaxVelocityMagnitude ) * Mathf.Deg2Rad * MaxRotation;
        Vector3 newUp = Vector3.RotateTowards( transform.root.up, rb.velocity / mag, RotationInRadians, 0 );
        // Right crossed with the new up yields forward, keeping the root's right axis.
        Quaternion targetRotation = Quaternion.LookRotation( Vector3.Cross( transform.root.right, newUp ), newUp );

        transform.rotation = Quaternion.Lerp( transform.rotation, targetRotation, Time.deltaTime * Speed );

    }

}
