using UnityEngine;

/// <summary>
/// Vacuum weapon. Its VacuumCollider children report suckable targets entering their trigger,
/// and the vacuum gives each one an initial pull toward itself.
/// </summary>
public class Vacuum : MonoBehaviour
{
    [SerializeField]
    private float InitialSuctionForce = 10f; // impulse, so lighter targets are pulled faster

    /// <summary>
    /// Pushes the target's Rigidbody (on it or a parent) from targetPosition_ toward the vacuum.
    /// </summary>
    public void ApplyInitialForceToSuctionTarget(GameObject target_, Vector3 targetPosition_)
    {
        if (target_ == null)
        {
            return;
        }

        Rigidbody rigidbody = target_.GetComponentInParent<Rigidbody>();
        if (rigidbody == null)
        {
            return;
        }

        Vector3 toVacuum = transform.position - targetPosition_;
        // A target already at the vacuum has no direction to be pulled in.
        if (toVacuum.sqrMagnitude < 0.0001f)
        {
            return;
        }

        rigidbody.AddForce(toVacuum.normalized * InitialSuctionForce, ForceMode.Impulse);
    }
}
