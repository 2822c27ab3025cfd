/*
 * Keeps an object bound to a spherical planet. Each physics step, depending on the mode, it either
 * pulls the Rigidbody toward the planet's center, eases the height above the surface toward
 * HeightToMaintain, or does neither. It can then turn the object so its up points away from the
 * planet. Height and DistanceFromPlanetCenter are derived from the two positions, and setting
 * either moves the object along the line to the center, through the Rigidbody or the Transform.
 */
using UnityEngine;

public class RespectPlanet : MonoBehaviour
{
    public enum GravityMode
    {
        NormalGravity,
        StaticHeight,
        None
    }

    private enum RigidbodyOrTransform
    {
        Rigidbody,
        Transform
    }

    [SerializeField] public GameObject Planet;
    [SerializeField, Tooltip("Determines whether gravity is applied normally, the height off the surface will be maintained, or if the height will not be affected")]
    public GravityMode GravityType;
    [SerializeField] private RigidbodyOrTransform TranslationMethod;
    [SerializeField]
    public float Gravity;
    [SerializeField]
    public float HeightToMaintain;
    [SerializeField]
    public float HeightMaintainSpeed = 10f;
    [SerializeField, Tooltip("Ensures that the object will keep its 'up' direction pointed away from the planet")]
    private bool MaintainOrientation;

    private Rigidbody Rigidbody;

    /// <summary>
    /// Returns vector pointing from <c>this</c> to the planet
    /// </summary>
    [HideInInspector]
    public Vector3 VecToPlanet
    {
        get
        {
            return (Planet.transform.position - transform.position);
        }
    }

    /// <summary>
    /// Returns the position of the planet
    /// </summary>
    [HideInInspector]
    public Vector3 PlanetPosition
    {
        get
        {
            return Planet.transform.position;
        }
    }

    [HideInInspector]
    public float DistanceFromPlanetCenter
    {
        get
        {
            return VecToPlanet.magnitude;
        }
        set
        {
            // The new point keeps the current direction from the center and places the object
            // value units from it. MovePosition is used only when a Rigidbody exists and the
            // Rigidbody method is chosen.
            if (Rigidbody != null && TranslationMethod == RigidbodyOrTransform.Rigidbody)
                Rigidbody.MovePosition(PlanetPosition - VecToPlanet.normalized * value);
            else
                transform.position = (PlanetPosition - VecToPlanet.normalized * value);
        }
    }

    [SerializeField]
    public float Height
    {
        get
        {
            return DistanceFromPlanetCenter - PlanetRadius;
        }
        set
        {
            DistanceFromPlanetCenter = value + PlanetRadius;
        }
    }

    [HideInInspector]
    public float PlanetRadius
    {
        get
        {
            // The radius is half the planet's world x scale; for example, a planet scaled 40 on x
            // has radius 20.
            return Planet.transform.lossyScale.x / 2;
        }
    }

    private void Start()
    {
        Rigidbody = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        switch (GravityType)
        {
            case GravityMode.StaticHeight:
                // Each step closes a fixed fraction of the gap: at the default speed 10 with a
                // 0.02 s step, a fifth of it. Mathf.Lerp clamps the factor to 1, so a larger
                // product snaps straight to the target.
                Height = Mathf.Lerp(Height, HeightToMaintain, HeightMaintainSpeed * Time.fixedDeltaTime);
                break;
            case GravityMode.NormalGravity:
                if (Rigidbody == null) break;
                else
                {
                    // The force points toward the center and scales with the step times 60. With a
                    // 0.02 s step, the force is Gravity * 1.2.
                    Rigidbody.AddForce((VecToPlanet).normalized * (Gravity * Time.fixedDeltaTime * 60f));
                    break;
                }
        }

        if (MaintainOrientation)
        {
            OrientToPlanetSurface();
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (Planet != null && MaintainOrientation)
        {
            // This also runs in the editor while the object is selected, so an object that keeps
            // its orientation is rotated in the scene without entering play mode.
            OrientToPlanetSurface();
        }
    }

    private void OrientToPlanetSurface()
    {
        // Passing -VecToPlanet as LookAt's up makes up point away from the center. Forward is
        // projected onto the surface plane, so the heading is kept.
        transform.LookAt(transform.position + Vector3.ProjectOnPlane(transform.forward, VecToPlanet), -VecToPlanet);
    }
}
