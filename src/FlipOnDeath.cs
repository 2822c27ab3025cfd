/*
 * After the root's Health reports death, turns this transform in three phases: briefly aligning
 * its up axis with the rigidbody's velocity, then turning it down or backwards relative to the
 * root, and after one second sinking it. Health is looked up on the root in Start; without it
 * Update does nothing.
 */
using UnityEngine;

public class FlipOnDeath : MonoBehaviour
{
    enum Direction { Down, Backwards }
    private Health Health;
    [SerializeField]
    private Direction newUp;
    [SerializeField]
    private float FlipSpeed = 10;

	// Use this for initialization
	void Start ()
    {
        Health = transform.root.GetComponent<Health>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Health == null)
            return;

		if (Health.IsDead)
        {
            Rigidbody rigidbody = transform.root.GetComponent<Rigidbody>();
            
			// The velocity phase lasts 1 / FlipSpeed seconds, 0.1 s at the default 10, and is
			// skipped once the body has stopped; with no Rigidbody it is entered but returns at
			// once.
			if (Health.TimeSinceDeath < 1 / FlipSpeed && (rigidbody == null || rigidbody.velocity != Vector3.zero))
            {

				if (rigidbody == null) 
					return;

				// Check if there's any movement in XZ plane at all
				Vector3 horizontalVel = Vector3.ProjectOnPlane(rigidbody.velocity, transform.root.up);
				float movementMagnitude = horizontalVel.magnitude;
				if (movementMagnitude == 0) // right at the start of falling, this might be the case
					return;

                Vector3 newUp = rigidbody.velocity;
                // Using velocity as up and root.right crossed with it as forward builds a rotation
                // whose up axis points along the travel direction.
                Quaternion newRotation = Quaternion.LookRotation(Vector3.Cross(transform.root.right, newUp), newUp);
                // Lerping by deltaTime * FlipSpeed eases toward the target each frame instead of
                // snapping.
                transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * FlipSpeed);
            }
            else if (Health.TimeSinceDeath < 1)
            {

                Vector3 newUp = -transform.root.up;

                if (this.newUp == Direction.Backwards)
                    newUp = -transform.root.forward;

                Quaternion newRotation = Quaternion.LookRotation(Vector3.Cross(transform.root.right, newUp), newUp);
                transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * FlipSpeed);
            }
            else
            {
                // After one second the transform sinks 1.5 units per second in local space.
                transform.localPosition -= new Vector3(0, Time.deltaTime * 1.5f, 0);
            }
        }
	}
}
