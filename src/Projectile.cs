/*
 * A projectile that flies at its launch velocity and, on its first trigger contact, stuns and
 * knocks back a movable body, damages anything with Health, and then destroys itself. SetUp must
 * run before any hit, because OnTriggerEnter reads the RespectPlanet field that only SetUp
 * assigns. SetUp also copies the shooter's planet onto the projectile.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Projectile : MonoBehaviour
{
    [SerializeField]
    private float Knockback = 5;
    [SerializeField]
    private float DamageValue = 10;
    private Rigidbody Rigidbody;
    private RespectPlanet RespectPlanet;

    //Spawn Info
    private GameObject ShotBy;
    [SerializeField]
    public float LaunchSpeed;

    private float TimeAlive;
    
    //Projectile Properties
    [SerializeField]
    private float StunTime;
    //Maybe less tweakable
    [SerializeField]
    public float Gravity;
    [SerializeField]
    private bool MaintainVelocity;

    //FX
    [SerializeField]
    private float MaxStretchRatio = 1;
    [SerializeField]
    private float StretchSpeed = 20;
    private Vector3 BaseScale;

    // Use this for initialization
    private void Start ()
    {
        // Scales the Inspector value once, so 5 becomes 0.5 before it multiplies the surface
        // velocity in OnTriggerEnter.
        Knockback /= 10;
        Rigidbody = GetComponent<Rigidbody>();
        GetComponent<RespectPlanet>().Gravity = Gravity;
        BaseScale = transform.localScale;
    }

    //Setup on spawn
    public void SetUp(GameObject shotBy, Vector3 direction)
    {
        Rigidbody = GetComponent<Rigidbody>();
        RespectPlanet = GetComponent<RespectPlanet>();
        ShotBy = shotBy;
        RespectPlanet.Planet = ShotBy.GetComponent<RespectPlanet>().Planet;
        // Records the spawn height as the height to maintain.
        RespectPlanet.HeightToMaintain = RespectPlanet.Height;
        Rigidbody.velocity = direction * LaunchSpeed;
        
    }
	
	// Update is called once per frame
	private void Update ()
    {
        TimeAlive += Time.deltaTime;

        if(MaintainVelocity)
        {
            Rigidbody.velocity = transform.forward * LaunchSpeed;
        }
        
        // Lerps from BaseScale with a per-frame factor, so the stretch never builds up over
        // frames. At 60 fps with StretchSpeed 20 the factor is about 0.33, so z sits about a third
        // of the way to the full stretch.
        transform.localScale = Vector3.Lerp(BaseScale, 
            new Vector3(BaseScale.x, BaseScale.y, BaseScale.z * MaxStretchRatio), Time.deltaTime * StretchSpeed);
    }

    private void OnTriggerEnter(Collider collider)
    {
        Movement movement = collider.GetComponent<Movement>();
        Rigidbody targetRigidbody = collider.GetComponent<Rigidbody>();
        Health targetHealth = collider.GetComponent<Health>();
        if (movement != null && targetRigidbody != null)
        {
            // An already stunned target gets no new stun and no knockback, but it still takes
            // damage below.
            if(!movement.Stunned)
            {
                movement.Stun(StunTime);
                // Drops the velocity component along the planet direction, so knockback pushes
                // along the surface. A KnockbackResistance of 1 cancels the knockback entirely.
                Vector3 surfaceVelocity = Vector3.ProjectOnPlane(Rigidbody.velocity, -RespectPlanet.VecToPlanet);
                targetRigidbody.velocity += surfaceVelocity * Knockback * (1f - movement.KnockbackResistance);
            }
            
        }
        if(targetHealth != null)
        {
            targetHealth.DecreaseHealth(DamageValue);
        }
        // Any trigger contact destroys the projectile, even one without Movement or Health.
        Destroy(gameObject);
    }
}
