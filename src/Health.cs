/*
 * Tracks health and shield for one object, keeping them in PlayerData under the player's index
 * when a Player component is present and in local dummy fields otherwise. Incoming damage goes
 * through DecreaseHealth: the shield absorbs it first, and any remainder is optionally scaled,
 * shown as a floating number and taken from health. EvaluateHealth then checks for death. Update
 * recharges the shield after a delay since the last hit, and counts down to destroying a dead
 * object. Revive clears the dead flag at once, while OnRevived restores full health, damageability
 * and controls after a 1.2 second wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start; until then, and on objects without a Player, health and shield use the
    /// dummy fields instead of PlayerData.
    /// </summary>
    private Player Player;
    private PlayerInput PlayerInput;
    private RespectPlanet RespectPlanet;

    [SerializeField][Header ("Health Attributes")]
    private float MaximumHealth = 100.0f;

    /// <summary>
    /// For player objects the value lives in PlayerData under PlayerIndex, so anything else reading
    /// PlayerData sees the same health; other objects use CurrentHealthDummy.
    /// </summary>
    public float CurrentHealth
    {
        get
        {
            if (Player == null)
            {
                return CurrentHealthDummy;
            }

            return PlayerData.GetInfo(Player.PlayerIndex, PlayerData.Values.Health);
        }

        set
        {
            if (Player == null)
            {
                CurrentHealthDummy = value;
            }
            else
            {
                PlayerData.SetInfo(Player.PlayerIndex, PlayerData.Values.Health, value);
            }
        }
    }

    [SerializeField]
    private float MaximumShield;

    /// <summary>
    /// Same routing as CurrentHealth: PlayerData for players, CurrentShieldDummy otherwise.
    /// </summary>
    private float CurrentShield
    {
        get
        {
            if (Player == null)
            {
                return CurrentShieldDummy;
            }

            return PlayerData.GetInfo(Player.PlayerIndex, PlayerData.Values.Shield);
        }
        set
        {
            if (Player == null)
            {
                CurrentShieldDummy = value;
            }
            else
            {
                PlayerData.SetInfo(Player.PlayerIndex, PlayerData.Values.Shield, value);
            }
        }
    }

    [SerializeField]
    private Animator Animator;

    private float CurrentHealthDummy;
    private float CurrentShieldDummy;

    [SerializeField][Header("Damage Attributes")]
    private bool IsDamagable = true;
    [SerializeField]
    private float DamageScalerValue;
    public enum DamageScalerType { LINEAR, MULTIPLIER }
    [SerializeField]
    public DamageScalerType ScalerType;

    [SerializeField]
    [Tooltip("The time after taking damage before our shield starts to recharage")]
    private float ShieldRechargeDelay;
    [SerializeField]
    [Tooltip("The value we increase by each second once the delay is over")]
    private float ShieldRechargeRate;
    /// <summary>
    /// Reset to zero by DecreaseHealth; Update adds frame time, and recharge starts once it exceeds
    /// ShieldRechargeDelay.
    /// </summary>
    private float TimeSinceDamaged;
    /// <summary>
    /// Lets Update post the sweep play event once per refill rather than every frame.
    /// </summary>
    private bool ShieldSweepPlaying;

    private GameObject TextPrefab;

    [SerializeField]
    private bool IsKillable = true;
    [HideInInspector]
    public bool IsDead;
    [HideInInspector]
    public float TimeSinceDeath;

    [SerializeField]
    private bool DestroyOnDeath = true;

    public bool ScaleWithSize;

    [HideInInspector]
    public bool GodMode;

    /// <summary>
    /// Starts as an empty delegate so EvaluateHealth can invoke it without a null check.
    /// </summary>
    public BasicDelegate DeathDelagate = delegate () { };

    [SerializeField]
    private float DeathTime = 3.0f;

    [Header ("Other")]
    public ENEMY EnemyType = ENEMY.None;

    void Start()
    {
        Player = this.GetComponent<Player>();
        PlayerInput = this.GetComponent<PlayerInput>();
        RespectPlanet = this.GetComponent<RespectPlanet>();

        // Example: MaximumHealth 100 with localScale.z 2 gives 200 before the object starts full.
        if (ScaleWithSize)
        {
            MaximumHealth *= this.transform.localScale.z;
        }
        CurrentHealth = Mathf.Clamp(MaximumHealth, 0.0f, MaximumHealth);
        CurrentShield = Mathf.Clamp(MaximumShield, 0.0f, MaximumShield);

        TextPrefab = Resources.Load("Effects/DamageNumber") as GameObject;
    }

    void Update()
    {
        TimeSinceDamaged += Time.deltaTime;

        if (CurrentShield < MaximumShield && TimeSinceDamaged > ShieldRechargeDelay && !IsDead)
        {
            // The sweep starts once per refill; Finish or Stop ends it.
            if (!ShieldSweepPlaying)
            {
                AkSoundEngine.PostEvent("Play_FreqSweepSqr", GetComponentInChildren<AkGameObj>().gameObject);
                ShieldSweepPlaying = true;
            }
            // Example: rate 10 at deltaTime 0.02 adds 0.2 per frame; the clamp lands the value
            // exactly on MaximumShield, which lets the equality test below end the sweep.
            CurrentShield = Mathf.Clamp(CurrentShield + ShieldRechargeRate * Time.deltaTime, 0.0f, MaximumShield);
            if (CurrentShield == MaximumShield)
            {
                AkSoundEngine.PostEvent("Finish_FreqSweepSqr", GetComponentInChildren<AkGameObj>().gameObject);
                ShieldSweepPlaying = false;
            }
        }

        // When DestroyOnDeath is off, a dead object stays in the scene indefinitely.
        if (IsDead && DestroyOnDeath)
        {
            TimeSinceDeath += Time.deltaTime;
            
            if (TimeSinceDeath > DeathTime)
            {
                // Remove Yourself as a target before destroying it
                if (gameObject.layer == 12)
                {
                    LayerMask mask = 1 << 14;
                    Collider[] playerHits = Physics.OverlapSphere(transform.position, 5.0f, mask, QueryTriggerInteraction.Collide);

                    foreach (Collider colObj in playerHits)
                    {
                        colObj.GetComponent<TargetingCone>().ValidTargets.Remove(transform);
                    }

                }
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Negative amounts act as damage that skips the shield, scaler and damage number;
    /// EvaluateHealth still runs, so this can kill.
    /// </summary>
    public void IncreaseHealth(float Health_)
    {
        float newHealth = CurrentHealth + Health_;
        CurrentHealth = Mathf.Clamp(newHealth, 0.0f, MaximumHealth);

        EvaluateHealth();
    }

    public float GetHealth()
    {
        return CurrentHealth;
    }

    public void DecreaseHealth(float damage_)
    {
        // Invulnerable objects also get no damage sound and no reset of the shield recharge delay.
        if (!IsDamagable || GodMode) { return; }

        // Restarts the recharge delay even when the shield absorbs the whole hit.
        TimeSinceDamaged = 0.0f;

        PlayAppropriateDamageSFX();

        //Shields take damage before health
        if (CurrentShield > 0.0f)
        {
            float dif = CurrentShield - damage_;

            if (dif < 0.0f)
            {
                damage_ = Mathf.Abs(dif);
                CurrentShield = 0.0f;
                AkSoundEngine.PostEvent("Play_PlayerShieldBreak", GetComponentInChildren<AkGameObj>().gameObject);
            }
            else
            {
                CurrentShield = dif;
                return;
            }
        }

        // The scaler only touches damage that reaches health; a value of zero or less disables it.
        if (DamageScalerValue > 0.0f)
        {
            damage_ = ApplyDamageScaler(damage_);
        }

        // Shows the floored damage (12.7 displays as 12), launched at 15 units per second from
        // transform.up, turned by up to 30 degrees toward a random direction. It takes this
        // object's planet from RespectPlanet.
        GameObject damageNumber = Instantiate(TextPrefab, transform.position + transform.up, transform.rotation) as GameObject;
        damageNumber.transform.GetChild(0).GetComponent<Text>().text = Mathf.Floor(damage_).ToString();
        damageNumber.GetComponent<Rigidbody>().velocity = Vector3.RotateTowards(transform.up, Random.insideUnitSphere, Random.Range(0.0f, Mathf.Deg2Rad * 30.0f), 0.0f) * 15.0f;
        damageNumber.GetComponent<RespectPlanet>().Planet = RespectPlanet.Planet;

        float newHealth = CurrentHealth - damage_;
        CurrentHealth = Mathf.Clamp(newHealth, 0.0f, MaximumHealth);

        EvaluateHealth();
    }


    //This needs to become more dynamic as we add more scalers should we need them
    public float ApplyDamageScaler(float damage_)
    {
        // Example: damage 10 with value 5 becomes 15 under LINEAR, and with value 1.5 becomes 15
        // under MULTIPLIER.
        switch (ScalerType)
        {
            case DamageScalerType.LINEAR:
                {
                    damage_ += DamageScalerValue;
                    break;
                }
            case DamageScalerType.MULTIPLIER:
                {
                    damage_ *= DamageScalerValue;
                    break;
                }
            default:
                {
                    Debug.LogError("APPLYDAMAGESCALER() ERROR - default case reached");
                    break;
                }
        }

        return damage_;
    }

    public void EvaluateHealth()
    {
        // Dying sets IsDamagable false, so later DecreaseHealth calls return immediately until
        // OnRevived restores it.
        if (IsKillable && CurrentHealth <= 0.0f)
        {
            //This object dies
            IsDead = true;
            IsDamagable = false;

            // Listeners are notified before the planet's creature count, the animation and input
            // are updated.
            DeathDelagate();

            if (EnemyType != ENEMY.None)
            {
                RespectPlanet.Planet.GetComponent<PopulatePlanet>().CreatureDied(EnemyType);
            }

            if (Animator != null)
            {
                Animator.SetBool("Dead", true);
                IK_Test ik = Animator.GetComponent<IK_Test>();
                if (ik != null) { ik.enabled = false; }

                // The child named GunRotator is hidden while dead and reactivated in OnRevived.
                transform.FindChild("GunRotator").gameObject.SetActive(false);
            }

            if (PlayerInput != null)
            {
                // A dead player can only look around, and PlayerData is told of the death by
                // index.
                PlayerInput.AllowOnlyLook = true;
                PlayerData.PlayerDied(Player.PlayerIndex, true);
            }

            PlayAppropriateDeathSFX();
        }
    }

    public void PlayAppropriateDeathSFX()
    {
        // Greeblets and the bug types Rollie, Spidder and Wurm have their own sounds; every other
        // type, including None, uses the player death sound.
        if (EnemyType == ENEMY.Greeblet)
        {
            AkSoundEngine.PostEvent("Play_GreebletDeath", GlobalEmitter.emitter);
        }
        else if (EnemyType == ENEMY.Rollie || EnemyType == ENEMY.Spidder || EnemyType == ENEMY.Wurm)
        {
            AkSoundEngine.PostEvent("Play_Bug_Death", GlobalEmitter.emitter);
        }
        else
        {
            AkSoundEngine.PostEvent("Play_PlayerDeath", GlobalEmitter.emitter);
        }
    }

    public void PlayAppropriateDamageSFX()
    {
        if (EnemyType == ENEMY.Greeblet)
        {
            AkSoundEngine.PostEvent("Play_GreebletDamage", GlobalEmitter.emitter);
        }
        else if (EnemyType == ENEMY.Rollie || EnemyType == ENEMY.Spidder || EnemyType == ENEMY.Wurm)
        {
            AkSoundEngine.PostEvent("Play_Bug_Damage", GlobalEmitter.emitter);
        }
        else
        {
            // DecreaseHealth calls this before the hit is applied, so the choice reflects the
            // shield as it was. Damage also stops any recharge sweep, because the delay restarts.
            if (CurrentShield > 0f)
                AkSoundEngine.PostEvent("Play_Shield_Damage", GetComponentInChildren<AkGameObj>().gameObject);
            else
                AkSoundEngine.PostEvent("Play_Player_Damage", GetComponentInChildren<AkGameObj>().gameObject);
            AkSoundEngine.PostEvent("Stop_FreqSweepSqr", GetComponentInChildren<AkGameObj>().gameObject);
            ShieldSweepPlaying = false;
        }
    }

    /// <summary>
    /// Sets an absolute value clamped to 0..MaximumHealth, so setting 0 on a killable object kills
    /// it.
    /// </summary>
    public void SetHealthToValue (float Health_)
    {
        CurrentHealth = Mathf.Clamp(Health_, 0.0f, MaximumHealth);
        EvaluateHealth();
    }

    /// <summary>
    /// Clearing IsDead at once stops the death timer and lets the shield resume recharging, while
    /// health and control wait for OnRevived.
    /// </summary>
    public void Revive()
    {
        Animator.SetBool("Dead", false);
        StartCoroutine(OnRevived());

        IsDead = false;


        AkSoundEngine.PostEvent("Play_Revival", GlobalEmitter.emitter);
    }

    /// <summary>
    /// Revived objects come back at full MaximumHealth, not a partial amount.
    /// </summary>
    IEnumerator OnRevived()
    {
        yield return new WaitForSeconds(1.2f);
        CurrentHealth = MaximumHealth;
        IsDamagable = true;

        if (Animator != null)
        {
            IK_Test ikTest = Animator.GetComponent<IK_Test>();
            if (ikTest != null) { ikTest.enabled = true; }

            transform.FindChild("GunRotator").gameObject.SetActive(true);
        }

        if (PlayerInput != null)
        {
            PlayerInput.AllowOnlyLook = false;
            PlayerData.PlayerDied(Player.PlayerIndex, false);
        }
    }
}
