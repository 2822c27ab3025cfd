/*
 * Holds the stat block for one weapon as a Unity component: how its projectiles fly, its combat
 * numbers, its on-hit effects, its visuals, and the ranges used to roll a randomized variant.
 * Several constructor overloads fill the same fields from different argument sets. The
 * projectile-style overloads take a prefab and flight values. The laser-style overloads take a
 * colour and leave the flight fields at fixed defaults. Every constructor zeroes the randomness
 * ranges and weights, so RandomizeStats only produces meaningful variation once those fields hold
 * real ranges. RandomizeStats then multiplies selected stats by random draws chosen by Name and
 * moves Value by each draw's weight, and printStats logs a summary.
 */
using UnityEngine;

public class WeaponInfo : MonoBehaviour {

  /// <summary>
  /// RandomizeStats branches on this value: RailCannon skips the inaccuracy roll, ShotGun and
  /// Flamethrower roll projectile count, RailCannon, BattleRifle and Chaingun roll charge
  /// requirement, GrenadeLauncher rolls fuse time, and GrenadeLauncher, RocketLauncher and
  /// RailCannon roll blast values.
  /// </summary>
  public WEAPON_ARCHETYPE Name;
	
  [Header("Projectile Flight Behavior")]
  public SHOOTSTYLES Style;                       //Type of projectile
	public Vector3 SpawnOffset;                     //Where bullets spawn from
  public float FiringAngle;						          //angle deviation from where it will be shot in relation to the player
  public float ProjectileSpeed;                   //How fast the bullet will go
  public bool MaintainVelocity;                   //Whether the bullet will stay at constant velocity until it expires or not.
  public float ArchRate;                          //rate the projectile will gain height until it's expired.
  public bool UseTrigger;                         //Whether or not this will use a collision trigger.
  public float Inaccuracy;                        //Accuracy Deviation from firing angle -- should multiply by rand.range(-1,1)

  [Header("Combat Properties")]
  public float Damage;						                //Damage will do to an enemy
  public float FireRate;    					            //How fast the gun can fire
  public float HeatRate;                          //How quickly the gun heats up
  /// <summary>
  /// For ShotGun and Flamethrower this is the base that RandomizeStats divides by to price the
  /// change in count, so its value before randomizing sets how much one extra projectile is worth.
  /// </summary>
  public int QtyPerShot;                          //How many projectiles are shot per shot
  /// <summary>
  /// Only RailCannon, BattleRifle and Chaingun have this scaled by RandomizeStats; other archetypes
  /// keep the constructed value.
  /// </summary>
  public float ChargeRequirement;                 //How much the gun must charge up before firing.
  public bool Rotary;                             //whether or not this is a rotary gun

  [Header("Special Properties")]
  public float StunDuration;					            // for how long a player is stunned when hit by this weapon.
  public float Knockback;                         //How much force is applied to the target upon hit
  public float FreezeChance;                      //Chance to freeze enemy
  public float FreezeDuration;                    //How long it freezes the enemy for.
  public float BlastRadius;		                    //radius at which enemy and player take damage and are affected by the blast from this weapon.
  public float BlastDamage;		                    //Damage the explosion will do to player/enemy
  public float BlastForce;		                    //Force the explosion will have on player/enemy
  public GameObject CreateOnHit;		              //Object created when hit
  public GameObject CreateOnKill;		              //Object created when killed a ship
  /// <summary>
  /// The parameterless constructor sets this to 0, while every other constructor defaults it to
  /// PositiveInfinity. A grenade launcher roll multiplies it, and infinity stays infinity after
  /// that.
  /// </summary>
  public float FuseTime;                          //How long the grenade lingers before exploding
  public bool DestroyOnCollide;                   //Projectile is destroyed if it hits something..otherwise, adds and knockback&bounce occurs.
  /// <summary>
  /// Constructors take this as an int, but RandomizeStats shifts it by fractional amounts per roll,
  /// which is why it is stored as a float.
  /// </summary>
  public float Value;                             //The value of a (randomized) weapon
  
  [Header("Visual Properties")]
  public GameObject ProjectileToShoot;			      //The projectile that should be created
  public int ParticlesToEmit;                     //number of particles to emit -- negative defaults to default particle system.
  public Vector3 ScaleModifier;                   //The scale multiplier of the weapon
  public Material MaterialModifier;               //The material modifier
  /// <summary>
  /// Only the laser-style constructors (those with no projectile prefab) take a colour; the others
  /// set white.
  /// </summary>
  public Color LaserColor;
  /// <summary>
  /// The Range attribute limits the inspector slider to 0–100. No constructor assigns this field,
  /// so after construction it holds the C# default of 0.
  /// </summary>
  [Range(0,100)]
  public float SoundWeight;                       //The willingness of unit to production leader sounds based on weapon effect: 0 - never, 50 - typical, 100 - always

  [Header("Randomness Parameters")]
  public Vector2 InaccuracyMultiplier = new Vector2(0.8f,1.25f);
  public float InaccuracyValue = 1.0f;
  public Vector2 DamageMultiplier = new Vector2(0.8f,1.25f);
  public float DamageValue = 3.0f;
  public Vector2 FireRateMultiplier = new Vector2(0.8f,1.25f);
  public float FireRateValue = 1.0f;
  public Vector2 HeatRateMultiplier = new Vector2(0.8f,1.25f);
  public float HeatRateValue = 1.0f;
  /// <summary>
  /// These are signed offsets added to QtyPerShot, so the subtract bound is already negative.
  /// RandomizeStats adds 1 to the upper bound because the integer Random.Range excludes its max, so
  /// -2 and 2 allow any offset from -2 to 2.
  /// </summary>
  public int QtyPerShotMaxSubtract = -2;
  public int QtyPerShotMaxAdd = 2;
  public float QtyPerShotValue = 2.0f;
  public Vector2 ChargeRequirementMultiplier = new Vector2(0.8f,1.25f);
  public float ChargeRequirementValue = 1.0f;
  public Vector2 BlastRadiusMultiplier = new Vector2(0.8f,1.25f);
  public float BlastRadiusValue = 1.0f;

  /// <summary>
  /// Parameterless overload: all stats are neutral, Name is Random, triggers and destroy-on-collide
  /// are on, ParticlesToEmit is -1, scale is one and FuseTime is 0.
  /// </summary>
  public WeaponInfo() {
    Name = WEAPON_ARCHETYPE.Random;
    Style = SHOOTSTYLES.Projectile;                    
    SpawnOffset = Vector3.zero;                  
    FiringAngle = 0;                    
    ProjectileSpeed = 0;                 
    MaintainVelocity = false;               
    ArchRate = 0;                       
    UseTrigger = true;                  
    Inaccuracy = 0;                     
    Damage = 0;                     
    FireRate = 0;   			                   
    HeatRate = 0;                     
    QtyPerShot = 0;                   
    ChargeRequirement = 0;  
    Rotary = false;
    StunDuration = 0;			              
    Knockback = 0;                    
    FreezeChance = 0;                 
    FreezeDuration = 0;               
    BlastRadius = 0;		              
    BlastDamage = 0;		              
    BlastForce = 0;		                
    CreateOnHit = null;	              
    CreateOnKill = null;	            
    FuseTime = 0;                       
    DestroyOnCollide = true;            
    Value = 0;
    ProjectileToShoot = null;
    ParticlesToEmit = -1;
    ScaleModifier = Vector3.one;
    MaterialModifier = null;
    LaserColor = Color.white;
    //Defaults for random qualities...Shouldn't be used unless something's fucked
    InaccuracyMultiplier = Vector2.zero;
    InaccuracyValue = 0;
    DamageMultiplier = Vector2.zero;
    DamageValue = 0;
    FireRateMultiplier = Vector2.zero;
    FireRateValue = 0;
    HeatRateMultiplier = Vector2.zero;
    HeatRateValue = 0;
    QtyPerShotMaxSubtract = 0;
    QtyPerShotMaxAdd = 0;
    QtyPerShotValue = 0;
    ChargeRequirementMultiplier = Vector2.zero;
    ChargeRequirementValue = 0;
    BlastRadiusMultiplier = Vector2.zero;
    BlastRadiusValue = 0;
  }
  /// <summary>
  /// Full projectile overload with both spawn offset and scale. Omitted trailing arguments give one
  /// projectile per shot, no charge, no blast, no freeze, an infinite fuse, destroy-on-collide, and
  /// default particles.
  /// </summary>
  public WeaponInfo(WEAPON_ARCHETYPE name,SHOOTSTYLES style,Vector3 offset, float firingAngle, float projectileSpeed, float archRate, float inaccuracy, float damage, float fireRate,float heatRate, float playerStunDuration, float knockback, int value, GameObject projectileToShoot, Vector3 scaleModifier , bool maintainVelocity=false, 
  bool useTrigger=true, int qtyPerShot=1, float chargeRequirement=0, bool rotary=false, float freezeChance =0, float freezeDuration = 0, float blastRadius=0, 
  float blastDamage=0, float blastForce=0, GameObject createOnHit = null, GameObject createOnKill=null, float fuseTime = float.PositiveInfinity, bool destroyOnCollide=true, int particlesToEmit=-1, Material materialModifier=null) {

    Name = name;

    Style = style;                    
    SpawnOffset = offset;                  
    FiringAngle = firingAngle;                    
    ProjectileSpeed = projectileSpeed;                 
    MaintainVelocity = maintainVelocity;               
    ArchRate = archRate;                       
    UseTrigger = useTrigger;                  
    Inaccuracy = inaccuracy;                     
    Damage = damage;                     
    FireRate = fireRate;   			                   
    HeatRate = heatRate;                     
    QtyPerShot = qtyPerShot;                   
    ChargeRequirement = chargeRequirement;  
    Rotary = rotary;
    StunDuration = playerStunDuration;			              
    Knockback = knockback;                    
    FreezeChance = freezeChance;                 
    FreezeDuration = freezeDuration;               
    BlastRadius = blastRadius;		              
    BlastDamage = blastDamage;		              
    BlastForce = blastForce;		                
    CreateOnHit = createOnHit;	              
    CreateOnKill = createOnKill;	            
    FuseTime = fuseTime;                       
    DestroyOnCollide = destroyOnCollide;            
    Value = value;
    ProjectileToShoot = projectileToShoot;
    ParticlesToEmit = particlesToEmit;
    ScaleModifier = scaleModifier;
    MaterialModifier = materialModifier;
    // Projectile overloads take no colour, so the laser colour is fixed at white.
    LaserColor = Color.white;
    //Defaults for random qualities...Shouldn't be used unless something's fucked
    InaccuracyMultiplier = Vector2.zero;
    InaccuracyValue = 0;
    DamageMultiplier = Vector2.zero;
    DamageValue = 0;
    FireRateMultiplier = Vector2.zero;
    FireRateValue = 0;
    HeatRateMultiplier = Vector2.zero;
    HeatRateValue = 0;
    QtyPerShotMaxSubtract = 0;
    QtyPerShotMaxAdd = 0;
    QtyPerShotValue = 0;
    ChargeRequirementMultiplier = Vector2.zero;
    ChargeRequirementValue = 0;
    BlastRadiusMultiplier = Vector2.zero;
    BlastRadiusValue = 0;
  }

  /// <summary>
  /// Same as the overload above but without scaleModifier. The fifteenth positional argument is
  /// then the bool maintainVelocity instead of a Vector3, which is how the compiler tells the two
  /// overloads apart.
  /// </summary>
  public WeaponInfo(WEAPON_ARCHETYPE name,SHOOTSTYLES style,Vector3 offset, float firingAngle, float projectileSpeed, float archRate, float inaccuracy, float damage,float fireRate,float heatRate,float playerStunDuration, float knockback, int value, GameObject projectileToShoot,  
  bool maintainVelocity=false, bool useTrigger=true, int qtyPerShot=1, float chargeRequirement=0, bool rotary=false, float freezeChance =0, float freezeDuration = 0, float blastRadius=0, 
  float blastDamage=0, float blastForce=0, GameObject createOnHit = null, GameObject createOnKill=null, float fuseTime = float.PositiveInfinity, bool destroyOnCollide=true, int particlesToEmit=-1, Material materialModifier=null) {

    Name = name;

    Style = style;                    
    SpawnOffset = offset;                  
    FiringAngle = firingAngle;                    
    ProjectileSpeed = projectileSpeed;                 
    MaintainVelocity = maintainVelocity;               
    ArchRate = archRate;                       
    UseTrigger = useTrigger;                  
    Inaccuracy = inaccuracy;                     
    Damage = damage;                     
    FireRate = fireRate;   			                   
    HeatRate = heatRate;                     
    QtyPerShot = qtyPerShot;                   
    ChargeRequirement = chargeRequirement;  
    Rotary = rotary;
    StunDuration = playerStunDuration;			              
    Knockback = knockback;                    
    FreezeChance = freezeChance;                 
    FreezeDuration = freezeDuration;               
    BlastRadius = blastRadius;		              
    BlastDamage = blastDamage;		              
    BlastForce = blastForce;		                
    CreateOnHit = createOnHit;	              
    CreateOnKill = createOnKill;	            
    FuseTime = fuseTime;                       
    DestroyOnCollide = destroyOnCollide;            
    Value = value;
    ProjectileToShoot = projectileToShoot;
    ParticlesToEmit = particlesToEmit;
    // No scale argument here, so the scale multiplier stays at one.
    ScaleModifier = Vector3.one;
    MaterialModifier = materialModifier;
    LaserColor = Color.white;
    //Defaults for random qualities...Shouldn't be used unless something's fucked
    InaccuracyMultiplier = Vector2.zero;
    InaccuracyValue = 0;
    DamageMultiplier = Vector2.zero;
    DamageValue = 0;
    FireRateMultiplier = Vector2.zero;
    FireRateValue = 0;
    HeatRateMultiplier = Vector2.zero;
    HeatRateValue = 0;
    QtyPerShotMaxSubtract = 0;
    QtyPerShotMaxAdd = 0;
    QtyPerShotValue = 0;
    ChargeRequirementMultiplier = Vector2.zero;
    ChargeRequirementValue = 0;
    BlastRadiusMultiplier = Vector2.zero;
    BlastRadiusValue = 0;
  }

  /// <summary>
  /// Projectile overload without an offset or a scale, so projectiles spawn with a zero offset and
  /// the weapon keeps its unit scale.
  /// </summary>
  public WeaponInfo(WEAPON_ARCHETYPE name,SHOOTSTYLES style, float firingAngle, float projectileSpeed, float archRate, float inaccuracy, float damage,float fireRate,float heatRate,float playerStunDuration, float knockback, int value, GameObject projectileToShoot,  
  bool maintainVelocity=false, bool useTrigger=true, int qtyPerShot=1, float chargeRequirement=0, bool rotary=false, float freezeChance =0, float freezeDuration = 0, float blastRadius=0, 
  float blastDamage=0, float blastForce=0, GameObject createOnHit = null, GameObject createOnKill=null, float fuseTime = float.PositiveInfinity, bool destroyOnCollide=true, int particlesToEmit=-1, Material materialModifier=null) {

    Name = name;

    Style = style;                    
    SpawnOffset = Vector3.zero;                  
    FiringAngle = firingAngle;                    
    ProjectileSpeed = projectileSpeed;                 
    MaintainVelocity = maintainVelocity;               
    ArchRate = archRate;                       
    UseTrigger = useTrigger;                  
    Inaccuracy = inaccuracy;                     
    Damage = damage;                     
    FireRate = fireRate;   			                   
    HeatRate = heatRate;                     
    QtyPerShot = qtyPerShot;                   
    ChargeRequirement = chargeRequirement;  
    Rotary = rotary;
    StunDuration = playerStunDuration;			              
    Knockback = knockback;                    
    FreezeChance = freezeChance;                 
    FreezeDuration = freezeDuration;               
    BlastRadius = blastRadius;		              
    BlastDamage = blastDamage;		              
    BlastForce = blastForce;		                
    CreateOnHit = createOnHit;	              
    CreateOnKill = createOnKill;	            
    FuseTime = fuseTime;                       
    DestroyOnCollide = destroyOnCollide;            
    Value = value;
    ProjectileToShoot = projectileToShoot;
    ParticlesToEmit = particlesToEmit;
    ScaleModifier = Vector3.one;
    MaterialModifier = materialModifier;
    LaserColor = Color.white;
    //Defaults for random qualities...Shouldn't be used unless something's fucked
    InaccuracyMultiplier = Vector2.zero;
    InaccuracyValue = 0;
    DamageMultiplier = Vector2.zero;
    DamageValue = 0;
    FireRateMultiplier = Vector2.zero;
    FireRateValue = 0;
    HeatRateMultiplier = Vector2.zero;
    HeatRateValue = 0;
    QtyPerShotMaxSubtract = 0;
    QtyPerShotMaxAdd = 0;
    QtyPerShotValue = 0;
    ChargeRequirementMultiplier = Vector2.zero;
    ChargeRequirementValue = 0;
    BlastRadiusMultiplier = Vector2.zero;
    BlastRadiusValue = 0;
  }

  /// <summary>
  /// Laser-style overloads take no prefab and no flight values. They fix firing angle, speed and
  /// arch at zero, turn velocity maintenance off, keep the trigger on, use an infinite fuse,
  /// destroy on collide, and take a laser colour. This one also takes a scale.
  /// </summary>
  public WeaponInfo(WEAPON_ARCHETYPE name,SHOOTSTYLES style,Vector3 offset, float inaccuracy, float damage,float fireRate,float heatRate,float playerStunDuration, float knockback, int value, Vector3 scaleModifier, Color laserColor,
  int qtyPerShot=1, float chargeRequirement=0, bool rotary=false, float freezeChance =0, float freezeDuration = 0, float blastRadius=0, 
  float blastDamage=0, float blastForce=0, GameObject createOnHit = null, GameObject createOnKill=null, int particlesToEmit=-1) {

    Name = name;

    Style = style;                    
    SpawnOffset = offset;                  
    FiringAngle = 0;                    
    ProjectileSpeed = 0;                 
    MaintainVelocity = false;               
    ArchRate = 0;                       
    UseTrigger = true;                  
    Inaccuracy = inaccuracy;                     
    Damage = damage;                     
    FireRate = fireRate;   			                   
    HeatRate = heatRate;                     
    QtyPerShot = qtyPerShot;                   
    ChargeRequirement = chargeRequirement;  
    Rotary = rotary;
    StunDuration = playerStunDuration;			              
    Knockback = knockback;                    
    FreezeChance = freezeChance;                 
    FreezeDuration = freezeDuration;               
    BlastRadius = blastRadius;		              
    BlastDamage = blastDamage;		              
    BlastForce = blastForce;		                
    CreateOnHit = createOnHit;	              
    CreateOnKill = createOnKill;	            
    // Fuse time is not a parameter of the laser-style overloads, so it is always infinite here.
    FuseTime = float.PositiveInfinity;                       
    DestroyOnCollide = true;            
    Value = value;
    // No projectile prefab is stored for laser-style weapons.
    ProjectileToShoot = null;
    ParticlesToEmit = particlesToEmit;
    ScaleModifier = scaleModifier;
    MaterialModifier = null;
    LaserColor = laserColor;
    //Defaults for random qualities...Shouldn't be used unless something's fucked
    InaccuracyMultiplier = Vector2.zero;
    InaccuracyValue = 0;
    DamageMultiplier = Vector2.zero;
    DamageValue = 0;
    FireRateMultiplier = Vector2.zero;
    FireRateValue = 0;
    HeatRateMultiplier = Vector2.zero;
    HeatRateValue = 0;
    QtyPerShotMaxSubtract = 0;
    QtyPerShotMaxAdd = 0;
    QtyPerShotValue = 0;
    ChargeRequirementMultiplier = Vector2.zero;
    ChargeRequirementValue = 0;
    BlastRadiusMultiplier = Vector2.zero;
    BlastRadiusValue = 0;
  }

  /// <summary>
  /// Laser-style overload with an offset but no scale argument.
  /// </summary>
  public WeaponInfo(WEAPON_ARCHETYPE name,SHOOTSTYLES style,Vector3 offset, float inaccuracy, float damage,float fireRate,float heatRate,float playerStunDuration, float knockback, int value, Color laserColor,
  int qtyPerShot=1, float chargeRequirement=0, bool rotary=false, float freezeChance =0, float freezeDuration = 0, float blastRadius=0, 
  float blastDamage=0, float blastForce=0, GameObject createOnHit = null, GameObject createOnKill=null, int particlesToEmit=-1) {

    Name = name;

    Style = style;                    
    SpawnOffset = offset;                  
    FiringAngle = 0;                    
    ProjectileSpeed = 0;                 
    MaintainVelocity = false;               
    ArchRate = 0;                       
    UseTrigger = true;                  
    Inaccuracy = inaccuracy;                     
    Damage = damage;                     
    FireRate = fireRate;   			                   
    HeatRate = heatRate;                     
    QtyPerShot = qtyPerShot;                   
    ChargeRequirement = chargeRequirement;  
    Rotary = rotary;
    StunDuration = playerStunDuration;			              
    Knockback = knockback;                    
    FreezeChance = freezeChance;                 
    FreezeDuration = freezeDuration;               
    BlastRadius = blastRadius;		              
    BlastDamage = blastDamage;		              
    BlastForce = blastForce;		                
    CreateOnHit = createOnHit;	              
    CreateOnKill = createOnKill;	            
    FuseTime = float.PositiveInfinity;                       
    DestroyOnCollide = true;            
    Value = value;
    ProjectileToShoot = null;
    ParticlesToEmit = particlesToEmit;
    // Scale is fixed at one because this overload takes no scale argument.
    ScaleModifier = Vector3.one;
    MaterialModifier = null;
    LaserColor = laserColor;
    //Defaults for random qualities...Shouldn't be used unless something's fucked
    InaccuracyMultiplier = Vector2.zero;
    InaccuracyValue = 0;
    DamageMultiplier = Vector2.zero;
    DamageValue = 0;
    FireRateMultiplier = Vector2.zero;
    FireRateValue = 0;
    HeatRateMultiplier = Vector2.zero;
    HeatRateValue = 0;
    QtyPerShotMaxSubtract = 0;
    QtyPerShotMaxAdd = 0;
    QtyPerShotValue = 0;
    ChargeRequirementMultiplier = Vector2.zero;
    ChargeRequirementValue = 0;
    BlastRadiusMultiplier = Vector2.zero;
    BlastRadiusValue = 0;
  }

  /// <summary>
  /// Laser-style overload with neither offset nor scale.
  /// </summary>
  public WeaponInfo(WEAPON_ARCHETYPE name,SHOOTSTYLES style, float inaccuracy, float damage,float fireRate,float heatRate,float playerStunDuration, float knockback, int value, Color laserColor,
  int qtyPerShot=1, float chargeRequirement=0, bool rotary=false, float freezeChance =0, float freezeDuration = 0, float blastRadius=0, 
  float blastDamage=0, float blastForce=0, GameObject createOnHit = null, GameObject createOnKill=null, int particlesToEmit=-1) {

    Name = name;

    Style = style;                    
    // Without an offset argument the spawn point has no offset.
    SpawnOffset = Vector3.zero;                  
    FiringAngle = 0;                    
    ProjectileSpeed = 0;                 
    MaintainVelocity = false;               
    ArchRate = 0;                       
    UseTrigger = true;                  
    Inaccuracy = inaccuracy;                     
    Damage = damage;                     
    FireRate = fireRate;   			                   
    HeatRate = heatRate;                     
    QtyPerShot = qtyPerShot;                   
    ChargeRequirement = chargeRequirement;  
    Rotary = rotary;
    StunDuration = playerStunDuration;			              
    Knockback = knockback;                    
    FreezeChance = freezeChance;                 
    FreezeDuration = freezeDuration;               
    BlastRadius = blastRadius;		              
    BlastDamage = blastDamage;		              
    BlastForce = blastForce;		                
    CreateOnHit = createOnHit;	              
    CreateOnKill = createOnKill;	            
    FuseTime = float.PositiveInfinity;                       
    DestroyOnCollide = true;            
    Value = value;
    ProjectileToShoot = null;
    ParticlesToEmit = particlesToEmit;
    ScaleModifier = Vector3.one;
    MaterialModifier = null;
    LaserColor = laserColor;
    //Defaults for random qualities...Shouldn't be used unless something's fucked
    InaccuracyMultiplier = Vector2.zero;
    InaccuracyValue = 0;
    DamageMultiplier = Vector2.zero;
    DamageValue = 0;
    FireRateMultiplier = Vector2.zero;
    FireRateValue = 0;
    HeatRateMultiplier = Vector2.zero;
    HeatRateValue = 0;
    QtyPerShotMaxSubtract = 0;
    QtyPerShotMaxAdd = 0;
    QtyPerShotValue = 0;
    ChargeRequirementMultiplier = Vector2.zero;
    ChargeRequirementValue = 0;
    BlastRadiusMultiplier = Vector2.zero;
    BlastRadiusValue = 0;
  }

  /// <summary>
  /// Writes five log lines through MonoBehaviour.print. The ACC label shows the Inaccuracy field.
  /// Calling it before and after RandomizeStats shows what each roll changed.
  /// </summary>
  public void printStats() {
    print ("NAME: "+ Name + " ; STY: " + Style);
    print ("ACC: "+Inaccuracy+ " ; DAM: "+Damage+ " ; FRT: "+FireRate);
    print ("HRT: "+HeatRate+ " ; QTY: "+QtyPerShot+ " ; CHG: "+ChargeRequirement);
    print ("RAD: "+BlastRadius+ " ; BDM: "+BlastDamage+ " ; FUS: "+FuseTime);
    print ("VALUE: "+Value);
  }
  /// <summary>
  /// Changes the stats and Value in place and is not idempotent. Calling it twice compounds the
  /// multipliers, for example Damage 10 × 1.2 × 1.1 = 13.2, and shifts Value twice. The rolls
  /// happen in a fixed order, so inserting a new roll earlier changes which random values all later
  /// steps receive from the same Random state.
  /// </summary>
  public void RandomizeStats() {
     // The float Random.Range includes both ends. The draw is kept in a local because the
     // area-effect step at the end reuses it for BlastDamage.
     float damageMultiplier = Random.Range(DamageMultiplier.x,DamageMultiplier.y);
     // Example: Damage 10 with a draw of 0.8 becomes 8, and with DamageValue 3 the price drops by
     // (1/0.8 − 1) × 3 = 0.75.
     Damage *= damageMultiplier;
     if(damageMultiplier < 1)
     {
       // Inverted for the price only, so the AOE step below scales by the drawn multiplier.
       Value -= (1/damageMultiplier-1)*DamageValue; //lower bounded by zero.
     } else
       Value += (damageMultiplier-1)*DamageValue;
     
     // Same pricing scheme as damage. Inverting draws below 1 makes Value depend on how far the
     // ratio is from 1 in either direction, so 0.5 costs as much as 2.0 gains: 1 × weight each
     // way.
     float firerateMultiplier = Random.Range(FireRateMultiplier.x,FireRateMultiplier.y);
     FireRate *= firerateMultiplier;
     // For every stat, the sign of the Value change follows only whether the draw was below or
     // above 1.
     if(firerateMultiplier < 1) {
       firerateMultiplier = 1/firerateMultiplier; //lower bounded by zero.
       Value -= (firerateMultiplier-1)*FireRateValue;
     } else {
       Value += (firerateMultiplier-1)*FireRateValue;
     }
     // Heat rate uses its own range and weight, with the same inversion below 1.
     float heatrateMultiplier = Random.Range(HeatRateMultiplier.x,HeatRateMultiplier.y);
     HeatRate *= heatrateMultiplier;
     if(heatrateMultiplier < 1) {
       heatrateMultiplier = 1/heatrateMultiplier; //lower bounded by zero.
       Value -= (heatrateMultiplier-1)*HeatRateValue;
     } else {
       Value += (heatrateMultiplier-1)*HeatRateValue;
     }
     // RailCannon skips this whole block, so its Inaccuracy and this part of Value stay unchanged
     // and no random number is drawn here.
     if(Name != WEAPON_ARCHETYPE.RailCannon) {
       float inaccuracyMultiplier = Random.Range(InaccuracyMultiplier.x,InaccuracyMultiplier.y);
       Inaccuracy *= inaccuracyMultiplier;
       if(inaccuracyMultiplier < 1) {
         inaccuracyMultiplier = 1/inaccuracyMultiplier; //lower bounded by zero.
         Value -= (inaccuracyMultiplier-1)*InaccuracyValue;
       } else {
         Value += (inaccuracyMultiplier-1) *InaccuracyValue;
       }
     }
     if(Name==WEAPON_ARCHETYPE.ShotGun || Name==WEAPON_ARCHETYPE.Flamethrower) {
       // The integer overload excludes the max, so the +1 makes QtyPerShotMaxAdd itself reachable.
       int qtyModifier = Random.Range(QtyPerShotMaxSubtract,QtyPerShotMaxAdd+1);
       // The count from before the change is kept so the ratio below compares new to old.
       int Qty= QtyPerShot;
       QtyPerShot += qtyModifier;
       // The float casts avoid integer division. Example: 6 projectiles with offset -2 gives 4/6 ≈
       // 0.667, inverted to 1.5, so with weight 2 Value drops by 1.0. An offset of +2 gives 8/6 ≈
       // 1.333, so Value rises by about 0.667.
       float qtyMultiplier = ((float)QtyPerShot)/((float)Qty);
       if(qtyMultiplier < 1) {
         qtyMultiplier = 1/qtyMultiplier; //lower bounded by zero.
         Value -= (qtyMultiplier-1)*QtyPerShotValue;
       } else {
         Value += (qtyMultiplier-1)*QtyPerShotValue;
       }
     }
     // RailCannon also enters the area-effect block below, so it gets charge and blast rolls but
     // no inaccuracy roll.
     if(Name==WEAPON_ARCHETYPE.RailCannon || Name==WEAPON_ARCHETYPE.BattleRifle
     || Name==WEAPON_ARCHETYPE.Chaingun) {
       // Scales how much the gun must charge before firing, priced by ChargeRequirementValue.
       float chargereqMultiplier = Random.Range(ChargeRequirementMultiplier.x,ChargeRequirementMultiplier.y);
       ChargeRequirement *= chargereqMultiplier;
       if(chargereqMultiplier < 1) {
         chargereqMultiplier = 1/chargereqMultiplier; //lower bounded by zero.
         Value -= (chargereqMultiplier-1)*ChargeRequirementValue;
       } else {
         Value += (chargereqMultiplier-1)*ChargeRequirementValue;
       }
     }
     if(Name==WEAPON_ARCHETYPE.GrenadeLauncher) {
       // The fuse roll reuses the charge requirement range and weight rather than fields of its
       // own. An infinite FuseTime stays infinite after the multiply, but Value still moves by the
       // draw.
       float fuseTimeModifier = Random.Range(ChargeRequirementMultiplier.x,ChargeRequirementMultiplier.y);
       FuseTime *= fuseTimeModifier;
       if(fuseTimeModifier < 1) {
         fuseTimeModifier = 1/fuseTimeModifier; //lower bounded by zero.
         Value -= (fuseTimeModifier-1)*ChargeRequirementValue;
       } else {
         Value += (fuseTimeModifier-1)*ChargeRequirementValue;
       }
     }
     // The area-effect weapons scale BlastDamage by the same draw as Damage and draw their own
     // multiplier for BlastRadius.
     if(Name==WEAPON_ARCHETYPE.GrenadeLauncher || Name==WEAPON_ARCHETYPE.RocketLauncher
     || Name == WEAPON_ARCHETYPE.RailCannon) //AOEs
     {
       // BlastDamage moves with the damage draw but adds no price of its own; Value was already
       // adjusted once for that draw. Example: BlastDamage 20 with a damage draw of 1.1 becomes
       // 22.
       BlastDamage *= damageMultiplier;
       // Radius has its own draw and weight. Example: BlastRadius 4 with a draw of 1.25 becomes 5,
       // and Value rises by 0.25 × BlastRadiusValue.
       float blastradiusMultiplier = Random.Range(BlastRadiusMultiplier.x,BlastRadiusMultiplier.y);
       BlastRadius *= blastradiusMultiplier;
       if(blastradiusMultiplier < 1) {
         blastradiusMultiplier = 1/blastradiusMultiplier; //lower bounded by zero.
         Value -= (blastradiusMultiplier-1)*BlastRadiusValue;
       } else {
         Value += (blastradiusMultiplier-1)*BlastRadiusValue;
       }
     }
  }
}
