using UnityEngine;

/// <summary>
/// Marks an object that a Vacuum can pull. It needs a Rigidbody (on it or a parent) and a collider
/// for VacuumCollider's trigger to find it.
/// </summary>
public class SuctionTarget : MonoBehaviour
{
    [SerializeField]
    private bool Suckable = true;

    /// <summary>
    /// Whether a vacuum may pull this object now.
    /// </summary>
    public bool IsTargetSuckable
    {
        get { return Suckable; }
    }

    /// <summary>
    /// Set by VacuumCollider while the object is inside a vacuum's trigger.
    /// </summary>
    public bool IsBeingSuctioned { get; set; }
}
