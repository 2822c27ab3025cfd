using UnityEngine;

public class ProjectileV2 : MonoBehaviour
{
    [Header("Projectile Flight Behavior")]
    public float MuzzleVelocity;
    public float GravityFactor;
    public float ExpireAfter;
    public bool MaintainVelocity;

    [Header("Combat Properties")]
    public float Damage;
    public float StunDuration;
    public float Knockback;
    public float FreezeChance;
    public float FreezeDuration;
    public float BlastRadius;
    public float BlastDamage;
    public float BlastForce;
    public GameObject CreateOnHit;
    public GameObject CreateOnKill;
    public bool ResolveOnCollide;

    //Speed Distortion
    [Header("Speed Distortion")]
    [SerializeField]
    private float MaxStretchRatio = 1;
    [SerializeField]
    private float StretchSpeed = 20;
    private Vector3 BaseScale;

    //Cache
    private Rigidbody Rigidbody;
    private GameObject Planet;
    private GameObject Owner;
    private float LaunchVelocity;
    private bool Resolved;

    /// <summary>
    /// Must run right after spawning; Update reads Rigidbody and Planet and throws until they are
    /// set.
    /// </summary>
    public void Setup(GameObject owner, Vector3 direction, WeaponInfo info)
    {
        Rigidbody = GetComponent<Rigidbody>();
        RespectPlanet respect = owner.GetComponent<RespectPlanet>();


        //Setup object
        gameObject.transform.localScale = info.ScaleModifier;
        if(info.MaterialModifier != null)
        {
            GetComponent<MeshRenderer>().material = info.MaterialModifier;
        }
        BaseScale = transform.localScale;
        GetComponent<Collider>().isTrigger = info.UseTrigger;

        //Copy info
        Owner = owner;
        Planet = respect.Planet;
        Damage = info.Damage;
        MuzzleVelocity = info.ProjectileSpeed;
        StunDuration = info.StunDuration;
        Knockback = info.Knockback;
        FreezeChance = info.FreezeChance;
        FreezeDuration = info.FreezeDuration;
        BlastRadius = info.BlastRadius;
        BlastDamage = info.BlastDamage;
        BlastForce = info.BlastForce;
        CreateOnHit = info.CreateOnHit;
        CreateOnKill = info.CreateOnKill;
        ExpireAfter = info.FuseTime;
        MaintainVelocity = info.MaintainVelocity;
        ResolveOnCollide = info.DestroyOnCollide;

        //Calculate velocity and gravity
        Vector3 vInaccuracy = Random.onUnitSphere * info.Inaccuracy;
        
        // Adds the owner's velocity, so a moving shooter's shots carry its motion; owner needs a
        // Rigidbody.
        Vector3 vWeaponVector = (direction + vInaccuracy) * MuzzleVelocity + Owner.GetComponent<Rigidbody>().velocity;
        LaunchVelocity = vWeaponVector.magnitude;
        Rigidbody.velocity = (vWeaponVector);

        // Pull grows with launch speed squared over orbit radius, like v²/r for a circle, scaled
        // by 1.75 plus ArchRate. With speed 10, radius 50 and ArchRate 0, the factor is 1.75 * 100
        // / 50 = 3.5.
        GravityFactor = info.ArchRate + 1.75f * (LaunchVelocity * LaunchVelocity) / (respect.PlanetRadius + respect.Height);
    }

    private void Update()
    {
        //Calculate Gravity
        Vector3 vGravity = Planet.transform.position - transform.position;
        // Applied every frame as an impulse of force times the frame's time, so the curve keeps to
        // the same pull at any frame rate; it still depends on the Rigidbody's mass.
        Rigidbody.AddForce(vGravity.normalized * GravityFactor * Time.deltaTime, ForceMode.Impulse);
        //Keep velocity of shots the same
        if(MaintainVelocity)
        {
            // Holds the launch speed along the facing; the Rigidbody velocity's direction is not
            // used.
            Rigidbody.velocity = transform.forward * LaunchVelocity;
        }
        //Distortion on shots to mimic a velocity feel
        transform.localScale = Vector3.Lerp(transform.localScale,
            new Vector3(BaseScale.x, BaseScale.y, BaseScale.z * MaxStretchRatio), Time.deltaTime * StretchSpeed);

        ExpireAfter -= Time.deltaTime;
        // A FuseTime of 0 or less makes the projectile resolve on its first frame.
        if (ExpireAfter < 0)
        {
            ResolveProjectile();
        }
    }

    //Do final calculations when bullet ends
    void ResolveProjectile(GameObject hitObject = null)
    {
        // Destroy waits for the end of the frame, so a second contact or the fuse must not
        // resolve this projectile again.
        if (Resolved)
        {
            return;
        }
        Resolved = true;

        //Detect any surrounding objects within blast radius
        if (BlastRadius > 0)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, BlastRadius);
            foreach (Collider c in colliders)
            {
                // The sphere also finds this projectile's own collider, which would otherwise get
                // pushed and trigger sound.
                if (c == gameObject.GetComponent<Collider>())
                {
                    continue;
                }

                //Damage all enemies within blast radius
                Health targetHealth = c.GetComponent<Health>();
                Health owner = Owner.GetComponent<Health>();
                // The owner is left out of blast damage but can still be pushed and stunned below.
                if (targetHealth != null && targetHealth.EnemyType != ENEMY.None && targetHealth != owner)
                {
                    Vector3 force = c.transform.position - transform.position;
                    // Linear falloff measured from the collider's transform: at half of
                    // BlastRadius the damage is half of BlastDamage.
                    float falloff = Mathf.Clamp(1 - force.magnitude / BlastRadius, 0, 1);
                    targetHealth.DecreaseHealth(BlastDamage * falloff);
                }

                //Remove loot from player who has hit ammo.
                if (targetHealth != null && targetHealth.EnemyType == ENEMY.Player)
                {
                    // Each player collider in the blast takes 10 loot from the owner, even the
                    // owner's own, so one blast can cost more than 10. Owner needs a Player
                    // component here.
                    PlayerData.IncreaseInfo(Owner.GetComponent<Player>().PlayerIndex, PlayerData.Values.Loot, -10);

                }


                //Apply force on objects
                Rigidbody rigidbody = c.GetComponent<Rigidbody>();
                if (rigidbody != null)
                {
                    //Calculate degree in which object with body force.
                    Vector3 bodyForce = c.transform.position - transform.position;
                    Vector3 planetVec = Planet.transform.position - transform.position;
                    Vector3 tangent = Vector3.ProjectOnPlane(bodyForce, -planetVec);
                    Vector3 normal = Vector3.Project(bodyForce, -planetVec);
                    // Direction mostly along the surface with a slight tilt along the planet line,
                    // so bodies slide instead of flying off.
                    Vector3 directionToBody = tangent.normalized + normal.normalized * 0.15f;

                    //Apply force on object based on the distance to impact
                    float falloff = Mathf.Clamp(1 - bodyForce.magnitude / BlastRadius, 0, 1);
                    rigidbody.velocity += directionToBody.normalized * BlastForce  * falloff;

                    //Stun objects that are movable
                    Movement movement = c.GetComponent<Movement>();
                    if (movement)
                    {
                        movement.Stun(StunDuration);
                    }
                }

                // Plays once for each collider in the blast, not once for each explosion.
                AkSoundEngine.SetRTPCValue("BulletSize", 100);
                AkSoundEngine.PostEvent("Play_DynamicShot", GlobalEmitter.emitter);
            }

           
        }

        //Drop a spawn when the projectile lands
        if (CreateOnHit != null)
        {
            // Spawns whether the projectile ended by fuse or by contact.
            Instantiate(CreateOnHit, transform.position, transform.rotation);
        }

        //Resolve damage only if it's a direct collide
        if (hitObject)
        {
            // Health is read from the root object, but Movement and Rigidbody below from the hit
            // object itself.
            Health targetHealth = hitObject.transform.root.GetComponent<Health>();
            if (targetHealth != null && targetHealth.EnemyType != ENEMY.None)
            {
                targetHealth.DecreaseHealth(Damage);
            }

            //Remove loot from player who has hit ammo.
            if (targetHealth != null && targetHealth.EnemyType == ENEMY.Player)
            {
                PlayerData.IncreaseInfo(Owner.GetComponent<Player>().PlayerIndex, PlayerData.Values.Loot, -10);

            }

            //Stun a hit target
            Movement targetMovement = hitObject.GetComponent<Movement>();
            if (targetMovement)
            {
                int rand = Random.Range(0, 100);
                // FreezeChance is a percentage from 0 to 100; objects tagged Player never freeze
                // and only get the normal stun.
                if (rand < FreezeChance && hitObject.tag != "Player")
                {
                    targetMovement.Stun(FreezeDuration);
                }
                else
                {
                    targetMovement.Stun(StunDuration);
                }
                
            }

            //Knockback a rigidbody that was hit
            Rigidbody targetRigidBody = hitObject.GetComponent<Rigidbody>();
            if (targetRigidBody)
            {
                Vector3 planetVec = Planet.transform.position - transform.position;
                // Knockback follows the projectile's facing flattened onto the surface, as the
                // velocity has already bounced off the target in a collision; normalized, so its
                // strength is Knockback alone, not scaled by speed.
                Vector3 knockbackDirection = Vector3.ProjectOnPlane(transform.forward, -planetVec);
                targetRigidBody.velocity += knockbackDirection.normalized * Knockback;
            }


        }

        //Destroy itself
        Destroy(gameObject);
    }

    //Collide with stuff
    void OnCollisionEnter(Collision col)
    {
        if (ResolveOnCollide)
        {
            ProjectileV2 otherProjectile = col.collider.gameObject.GetComponent<ProjectileV2>();
            // Two projectiles from the same owner pass through each other instead of resolving.
            if (otherProjectile != null && otherProjectile.Owner == Owner)
            {
                return;
            }
            ResolveProjectile(col.collider.gameObject);
        }
    }

    /// <summary>
    /// Same rule as OnCollisionEnter, for when info.UseTrigger made the collider a trigger.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (ResolveOnCollide)
        {
            ProjectileV2 otherProjectile = collider.gameObject.GetComponent<ProjectileV2>();
            if (otherProjectile != null && otherProjectile.Owner == Owner)
            {
                return;
            }
            ResolveProjectile(collider.gameObject);
        }
    }
}
