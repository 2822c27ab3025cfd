/*
 * Aims and fires the player's current weapon each frame and tracks heat and charge. Start caches
 * references from the root object and the camera manager, and Start must run before Update uses
 * them. Update picks an aim point, either the nearest valid target in the targeting cone or a
 * raycast hit or fixed distance straight ahead. It tilts the aim upward to make up for projectile
 * drop, then runs the heat and charge rules and calls ShootWeapon when they allow. Heat, charge
 * and the overheat flag live in PlayerData under the player's index. ChangeWeapon swaps the
 * WeaponInfo and recomputes ChargeRate.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponV2 : MonoBehaviour
{
    [Header("Weapon")]
    public WeaponInfo CurrentWeapon;

    [Header("Player Stats")]
    public float CoolingRate = 30;
    public float ReloadRate = 60;

    private UpgradeManager UpgradesInfo;
    private InputBase InputBase;
    private Player Player;
    private float Cooldown;
    /// <summary>
    /// Charge gained per second, set by ChangeWeapon. It is 100 / ChargeRequirement, or 9999 when
    /// the requirement is 0.
    /// </summary>
    private float ChargeRate;
    private CameraManager CameraManager;
    private RespectPlanet RespectPlanet;
    private Image[] Reticle;
    private TargetingCone TargetingCone;

    [SerializeField]
    private float BaseAngle;
    [SerializeField]
    private Camera Camera;
    [SerializeField]
    private Vector3 MaxUpAnglePosition;
    [SerializeField]
    private Vector3 MaxDownAnglePosition;
    /// <summary>
    /// Camera look speeds saved in Start so that Update can restore them when no target is in the
    /// cone.
    /// </summary>
    private float BaseVerticalLookSpeed;
    private float BaseHorizontalLookSpeed;

    private WeaponGenerator WeaponGenerator;

    Vector3 LastWorldPoint;
    private int CurrentWeaponTestIndex;

    private bool LastShotAir;

    void Start()
    {
        UpgradesInfo = GameObject.Find("UpgradeManager").GetComponent<UpgradeManager>();
        InputBase = this.transform.root.GetComponent<InputBase>();
        RespectPlanet = this.transform.root.GetComponent<RespectPlanet>();
        Player = this.transform.root.GetComponent<Player>();
        CameraManager = this.transform.root.GetComponent<CameraTarget>().CameraManager;
        Reticle = this.transform.root.GetComponent<PlayerHud>().HudObject.FindChild("ReticleGroup").GetComponentsInChildren<Image>();

        TargetingCone = CameraManager.GetComponentInChildren<TargetingCone>(); 
        BaseHorizontalLookSpeed = CameraManager.HorizontalLookSpeed;
        BaseVerticalLookSpeed = CameraManager.VerticleLookSpeed;
        Cooldown = 0;

        ChangeWeapon(UpgradesInfo.GetWeapon(1, 0));
    }


    void Update()
    {
        LastShotAir = false;

        if (Player != null)
        {
            if (GamePadInput.GetInputTriggered(Player.PlayerIndex, GamePadButton.Y))
            {
                // Y cycles through the base weapons and wraps around. With three weapons, index 2
                // becomes 3, which is past the end, so it returns to 0.
                CurrentWeaponTestIndex++;
                if (CurrentWeaponTestIndex > UpgradesInfo.BaseWeapons.Length - 1)
                {
                    CurrentWeaponTestIndex = 0;
                }
                ChangeWeapon(UpgradesInfo.BaseWeapons[CurrentWeaponTestIndex]);
				PlayerData.SetInfo (Player.PlayerIndex, PlayerData.StringValues.WeaponName, UpgradesInfo.BaseWeapons [CurrentWeaponTestIndex].Name.ToString ());
                AkSoundEngine.PostEvent("Play_MenuBlip_08", GlobalEmitter.emitter);
            }
        }

        // cone operation
        TargetingCone.Length = 20 + CameraManager.CameraDistance;
        TargetingCone.Angle = 3.5f;

        LayerMask enemyLayer = 1 << 12;
        // Every layer except 9.
        LayerMask hitLayer = ~(1 << 9);

        // search for vulnerable enemies
        RaycastHit hit;
        Vector3 aimDest = Vector3.zero;
        Transform aimTrans = null;
        Transform coneTrans = TargetingCone.transform;
        float closestDist = float.MaxValue;
        for (int i = 0; i < TargetingCone.ValidTargets.Count; ++i)
        {
            // aimTrans is assigned before the distance test, so after the loop it holds the last
            // list entry. Below it is only checked for null, which means no targets.
            aimTrans = TargetingCone.ValidTargets[i];
            if ((aimTrans.position - coneTrans.position).sqrMagnitude > closestDist)
                continue;
            // Aim at the height of the target's capsule centre along the target's up axis, not at
            // its origin.
            aimDest = aimTrans.position + aimTrans.up *
                aimTrans.GetComponent<CapsuleCollider>().center.y;
            closestDist = (aimTrans.position - coneTrans.position).sqrMagnitude;
            // The reticle colour follows the nearest target found so far: green for a Mech, red
            // for anything else.
            if (aimTrans.GetComponent<Health>().EnemyType == ENEMY.Mech)
            {
                foreach (Image cHair in Reticle)
                    cHair.color = Color.green;
            }
            else
            {
                foreach (Image cHair in Reticle)
                    cHair.color = Color.red;
            }
            Vector3 newDir = aimDest - TargetingCone.transform.position;
            float newAngle = Vector3.Angle(TargetingCone.transform.forward,
                newDir);
            // Look speed drops by 160 × (1 − angle / (2 × cone angle)). With a cone angle of 3.5°,
            // a target dead centre cuts 160, a target 3.5° off cuts 80, and one 7° off cuts
            // nothing.
            CameraManager.HorizontalLookSpeed = BaseHorizontalLookSpeed - 160 *
                (1 - newAngle / TargetingCone.Angle / 2);
            CameraManager.VerticleLookSpeed = BaseVerticalLookSpeed - 160 *
                (1 - newAngle / TargetingCone.Angle / 2);
        }

        // While targets are present the speeds are overwritten every frame, so they go back to the
        // base values only when the cone is empty.
        if (TargetingCone.ValidTargets.Count == 0)
        {
            CameraManager.HorizontalLookSpeed = BaseHorizontalLookSpeed;
            CameraManager.VerticleLookSpeed = BaseVerticalLookSpeed;
        }

        // search for random walls
        if (aimTrans == null)
        {
            foreach (Image cHair in Reticle)
                cHair.color = Color.white;

            // Begin drawing the debug line for the targeting cone
            Debug.DrawLine(CameraManager.PivotPoint,
                coneTrans.position + coneTrans.forward * TargetingCone.Length,
                Color.yellow);

            // Create a raycast hit for the center of the screen
            if (Physics.Raycast(CameraManager.PivotPoint + coneTrans.forward,
                coneTrans.forward, out hit, TargetingCone.Length, hitLayer,
                QueryTriggerInteraction.Ignore))
            {
                aimDest = CameraManager.PivotPoint + coneTrans.forward +
                    TargetingCone.transform.forward * hit.distance;
            }
            else
            {
                LastShotAir = true;
                // With nothing hit, the aim point sits 30% of the cone length ahead. A length of
                // 30 gives 9 units past the ray start.
                aimDest = CameraManager.PivotPoint + coneTrans.forward +
                    TargetingCone.transform.forward * TargetingCone.Length * 0.3f;
            }
        }

        LastWorldPoint = aimDest;

        Vector3 shootVector = aimDest - transform.root.position;
        float dist = shootVector.magnitude;
        float projSpeedSqr = CurrentWeapon.ProjectileSpeed
            * CurrentWeapon.ProjectileSpeed;
        // Effective drop is the weapon's ArchRate plus v² / (planet radius + height).
        float gravity = CurrentWeapon.ArchRate + projSpeedSqr /
            (RespectPlanet.PlanetRadius + RespectPlanet.Height);
        // Example: gravity 10, distance 20, speed 20 gives 200 / 400 = 0.5. Asin of that is about
        // 0.524 rad, and rot is about 0.196 rad, roughly 11°.
        float angleSin = (gravity * dist) / projSpeedSqr;
        // Clamps the value to [-1, 1] so Mathf.Asin stays defined.
        angleSin = Mathf.Clamp(angleSin, -1f, 1f);
        float rot = 0.375f * Mathf.Asin(angleSin);
        // RotateTowards takes the angle in radians, and a magnitude delta of 0 keeps the vector's
        // length unchanged.
        shootVector = Vector3.RotateTowards(shootVector,
            transform.root.up, rot, 0);

        transform.parent.LookAt(transform.parent.position + shootVector,
            transform.root.up);

        // Cooldown keeps falling below zero while idle. A shot resets it to FireRate.
        Cooldown -= Time.deltaTime;

        // Heat falls by CoolingRate per second, 30 by default.
        AdjustHeat(-CoolingRate * Time.deltaTime);

        // if the player is not overheated then they can shoot and charge up their shots.
        if (!PlayerData.Overheated[Player.PlayerIndex])
        {
            // If the player is holding down the fire button.
            if (InputBase.Shoot && Cooldown <= 0 || InputBase.Shoot && CurrentWeapon.Rotary)
            {
                // The condition reads (Shoot && Cooldown <= 0) || (Shoot && Rotary), so a rotary
                // weapon charges even during cooldown. With ChargeRequirement 0.5, ChargeRate is
                // 200 and full charge takes 0.5 s.
                AdjustCharge(ChargeRate * Time.deltaTime);
            }
            // if they are not holding the button then reset the charge of their weapon.
            else
            {
                // Charge drains at the same rate it builds.
                AdjustCharge(ChargeRate * -Time.deltaTime);
            }

            // If the player is holding the fire button, they are not over heated, their 
            // are no timers preventing them from firing, they can fire normally, but their
            // weapon is fully charged, then they can fire their weapon.
            if (InputBase.Shoot && Cooldown <= 0 && PlayerData.GetInfo(Player.PlayerIndex, PlayerData.Values.Heat) <= 100f && PlayerData.GetInfo(Player.PlayerIndex, PlayerData.Values.Charge) >= 100f)
            {
                ShootWeapon();
            }
       }

   }

    private void ShootWeapon()
    {
        // QtyPerShot spawns happen in one frame, and all share the same muzzle rotation.
        for (int i = 0; i < CurrentWeapon.QtyPerShot; i++)
            Shoot();

        Cooldown = CurrentWeapon.FireRate;
        // Heat is added after spawning. A heat total above 100 blocks the next shot through the
        // Update check.
        AdjustHeat(CurrentWeapon.HeatRate);

        // Only reset charge if weapon is not rotary.
        if (!CurrentWeapon.Rotary)
            PlayerData.SetInfo(Player.PlayerIndex, PlayerData.Values.Charge, 0);

        // The charging sweep sound stops, the shot size is passed as the BulletSize RTPC, and the
        // shot sound plays.
        AkSoundEngine.PostEvent("Stop_FreqSweepWeird", Player.gameObject);
        AkSoundEngine.SetRTPCValue("BulletSize", CurrentWeapon.SoundWeight, Player.gameObject);
        AkSoundEngine.PostEvent("Play_DynamicShot", Player.gameObject);

    }

    void AdjustHeat(float value)
    {
        float newHeat = PlayerData.GetInfo(Player.PlayerIndex, PlayerData.Values.Heat) + value;
        // Heat is clamped to 0 to 200, so overheating can exceed the 100 firing limit by up to
        // another 100.
        PlayerData.SetInfo(Player.PlayerIndex, PlayerData.Values.Heat, Mathf.Clamp(newHeat, 0, 200));

        if (PlayerData.GetInfo(Player.PlayerIndex, PlayerData.Values.Heat) > 100)
        {
            // The flag is set true above 100 and false only at 0. Heat between those values leaves
            // it unchanged, so once overheated the player must cool fully. Example: 105 heat at 30
            // per second takes 3.5 s.
            PlayerData.SetInfo(Player.PlayerIndex, true);
        }

        if (PlayerData.GetInfo(Player.PlayerIndex, PlayerData.Values.Heat) <= 0)
        {
            PlayerData.SetInfo(Player.PlayerIndex, false);
        }
    }

    void AdjustCharge(float value)
    {
        float newCharge = PlayerData.GetInfo(Player.PlayerIndex, PlayerData.Values.Charge) + value;
        // Charge is clamped to 0 to 100, and firing requires exactly 100.
        PlayerData.SetInfo(Player.PlayerIndex, PlayerData.Values.Charge, Mathf.Clamp(newCharge, 0, 100));

        // This runs every frame from Update. The sweep sound plays only for weapons that need
        // charging while charge is being added.
        if (CurrentWeapon.ChargeRequirement != 0 && value > 0)
        {
            AkSoundEngine.PostEvent("Play_FreqSweepWeird", Player.gameObject);
        }
        else
        {
            AkSoundEngine.PostEvent("Stop_FreqSweepWeird", Player.gameObject);
        }
    }

    void Shoot()
    {
        // The Projectile and Raycast styles take the same spawn path here. Any other style spawns
        // nothing.
        if (CurrentWeapon.Style == SHOOTSTYLES.Projectile)
        {
            // SpawnOffset is in local space and is turned into a world offset by this transform's
            // rotation.
            Vector3 spawnPos = transform.position + transform.TransformDirection(CurrentWeapon.SpawnOffset);

            GameObject projectile = (GameObject)Instantiate(CurrentWeapon.ProjectileToShoot, spawnPos, transform.rotation);
            projectile.GetComponent<ProjectileV2>().Setup(transform.root.gameObject, transform.forward, CurrentWeapon);

        }
        else if (CurrentWeapon.Style == SHOOTSTYLES.Raycast)
        {
            Vector3 spawnPos = transform.position + transform.TransformDirection(CurrentWeapon.SpawnOffset);

            GameObject projectile = (GameObject)Instantiate(CurrentWeapon.ProjectileToShoot, spawnPos, transform.rotation);
            projectile.GetComponent<ProjectileV2>().Setup(transform.root.gameObject, transform.forward, CurrentWeapon);
        }
    }



    public void ChangeWeapon(GameObject weapon)
    {
        // Reads the WeaponInfo component from the object and hands it to the overload below.
        ChangeWeapon(weapon.GetComponent<WeaponInfo>());
    }

    public void ChangeWeapon(WeaponInfo weapon)
    {
        if (CurrentWeapon != null)
        {
            // Unity names instantiated copies with a "(Clone)" suffix. Only such copies are
            // destroyed, so prefabs and scene objects passed in are kept.
            if (CurrentWeapon.gameObject.name.Contains("(Clone)"))
            {
                Destroy(CurrentWeapon.gameObject);
            }
        }

        CurrentWeapon = weapon;

        if (CurrentWeapon.ChargeRequirement == 0)
        {
            ChargeRate = 9999;
        }
        else
        {
            // Example: ChargeRequirement 2 gives 50 per second, full in 2 s.
            ChargeRate = 100f / CurrentWeapon.ChargeRequirement;
        }
    }

    // used to help with debugging
    void OnDrawGizmos()
    {
        // Marks the last aim point chosen by Update with a sphere of radius 0.5.
        Gizmos.DrawWireSphere(LastWorldPoint, 0.5f);
    }
}
