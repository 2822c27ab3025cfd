/*
 * Uses its trigger to flag suckable rigidbody objects as being suctioned and asks the parent
 * Vacuum to push them; the flag clears on exit.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class VacuumCollider : MonoBehaviour
{
    private void OnTriggerEnter(Collider obj_)
    {
        if (obj_ != null)
        {
            if (obj_.gameObject.GetComponent<SuctionTarget>() != null && obj_.attachedRigidbody && obj_.gameObject.GetComponent<SuctionTarget>().IsTargetSuckable)
            {
                obj_.gameObject.GetComponent<SuctionTarget>().IsBeingSuctioned = true;
                gameObject.GetComponentInParent<Vacuum>().ApplyInitialForceToSuctionTarget(obj_.gameObject, obj_.gameObject.transform.position);
            }

        }
    }



    private void OnTriggerExit(Collider obj_)
    {
        if (obj_.attachedRigidbody && obj_.gameObject.GetComponent<SuctionTarget>() != null && obj_.gameObject.GetComponent<SuctionTarget>().IsTargetSuckable)
        {
            obj_.gameObject.GetComponent<SuctionTarget>().IsBeingSuctioned = false;
        }
    }
}
