/*
 * Drives an enemy by writing the Movement and Jump values of InputBase each frame through a
 * GenericStates machine that starts in Wander. Wander alternates timed walks and pauses, builds
 * its own player list once any PlayerInput exists, and enters RunTowards when a player is sensed.
 * RunTowards falls back to Wander when nothing is sensed. One attackTimer serves two roles: in
 * RunTowards it is a cooldown, and in Attack it is a wind-up.
 */
using UnityEngine;

/// <summary>
/// Chases a sensed player. Within attackDist, and with its cooldown run out, it switches to Attack,
/// which attacks once after 1.4 s and goes back to RunTowards.
/// </summary>
public class GenericSM : InputBase
{
    public Vector3 vecToTarget;

    private RespectPlanet RespectPlanet;
    private Health Health;
    private Transform[] Targets;

    [SerializeField]
    private float SensingDistance;
    [SerializeField]
    private float ForwardCheckDistance;

    [SerializeField]
    private Vector2 RandomMoveTimeRange;
    [SerializeField]
    private Vector2 RandomStationaryTimeRange;

    [SerializeField]
    private float attackSize;
    [SerializeField]
    private Vector3 attackOffset;
    [SerializeField]
    private float damage;
    [SerializeField]
    private bool scaleDamageWithSize;

    /// <summary>
    /// Starting this at 0 ends a phase on the first Wander frame, and because Wandering starts
    /// true, that first flip yields a pause.
    /// </summary>
    private float TimeBeforeSwitchState = 0;
    private float RandomMoveTimer = 0;
    private Vector3 RandomMoveDirection = Vector3.zero;

    private bool Wandering = true;

    public float attackDist;

    public float sideJumpForce;
    private float waitTilLunge;
    private Transform targetPlayer;

    private Rigidbody rb;
    private float attackTimer;
    private float jumpTimer;
    private bool firstJump;
    private Vector3 sideJumpDir;
    private float jumpPower;
    private Vector3 curUp;
    private Vector3 curForward;
    private bool justJumped;
    private bool animPlayed;

    private bool PlayersInit = false;


    protected virtual void Awake()
    {
        InitializeStateMachine<GenericStates>(GenericStates.Wander);

        AddTransitionsToState(GenericStates.Wander, new System.Enum[]
       {
           GenericStates.RunTowards
       });

        AddTransitionsToState(GenericStates.Attack, new System.Enum[]
       {
            GenericStates.RunTowards,
            GenericStates.Wander
       });
        AddTransitionsToState(GenericStates.RunTowards, new System.Enum[]
       {
            GenericStates.Attack,
            GenericStates.Wander
       });
        
        Health = transform.root.GetComponent<Health>();
        RespectPlanet = GetComponent<RespectPlanet>();
        attackTimer = 1.4f;
        PlayersInit = false;
    }


    private void EnterWander(System.Enum previous)
    {

    }

    private void UpdateWander()
    {
        if (Health.IsDead)
        {
            return;
        }

        // Players are looked up on each Wander frame until a PlayerInput exists. An empty result
        // leaves Targets empty, and the lookup runs again on the next frame.
        if (!PlayersInit)
        {
            var targs = FindObjectsOfType<PlayerInput>();
            Targets = new Transform[targs.Length];

            if(targs.Length != 0)
            {
                for (int i = 0; i < Targets.Length; i++)
                {
                    Targets[i] = targs[i].transform;
                }

                PlayersInit = true;
            }
        }
        RandomMoveTimer += Time.deltaTime;

        // When a phase ends, the timer restarts and Wandering flips. A walk picks a whole-degree
        // heading (0–359) about the local up and a length from RandomMoveTimeRange, and a pause
        // takes its length from RandomStationaryTimeRange. That frame neither moves nor senses.
        if (RandomMoveTimer > TimeBeforeSwitchState)
        {
            RandomMoveTimer = 0.0f;
            Wandering = !Wandering;
            if (Wandering)
            {
                RandomMoveDirection = Quaternion.AngleAxis(Random.Range(0, 360), transform.up) * transform.forward;
                TimeBeforeSwitchState = Random.Range(RandomMoveTimeRange.x, RandomMoveTimeRange.y);
            }
            else
            {
                TimeBeforeSwitchState = Random.Range(RandomStationaryTimeRange.x, RandomStationaryTimeRange.y);
            }
        }
        else
        {
            if (Wandering)
            {
                Movement = RandomMoveDirection;
                SMUtils.CheckForward(gameObject, ForwardCheckDistance);
            }
            if (SMUtils.CheckForTargets(gameObject, ref vecToTarget, SensingDistance, Targets))
            {
                ChangeCurrentState(GenericStates.RunTowards);
            }
        }
    }

    private void EnterRunTowards(System.Enum previous)
    {
    }

    private void UpdateRunTowards()
    {
        // The cooldown counts down before the death check, so it runs on every RunTowards frame.
        attackTimer -= Time.deltaTime;
        if (Health.IsDead)
        {
            return;
        }

        if (SMUtils.CheckForTargets(gameObject, ref vecToTarget, SensingDistance, Targets))
        {
            //runs to player
            if (vecToTarget.sqrMagnitude < attackDist * attackDist)
            {
                // While the enemy is in range but still cooling down, the code falls through and
                // keeps steering toward the target. In range, Attack waits 1.4 s, resets the timer
                // to 1.4, and RunTowards then waits another 1.4 s, so hits land about every 2.8 s.
                if(attackTimer < 0.0f)
                {
                    attackTimer = 1.4f;
                    ChangeCurrentState(GenericStates.Attack, false);
                    return;
                }
            }

            // Removing the component along the planet direction keeps the steering along the
            // surface.
            Movement = Vector3.ProjectOnPlane(vecToTarget, -RespectPlanet.VecToPlanet);
            SMUtils.CheckForward(gameObject, ForwardCheckDistance);
        }
        else
        {
            ChangeCurrentState(GenericStates.Wander);
        }
    }

    private void EnterAttack(System.Enum previous)
    {
        // This overwrites the value set just before the switch, so the wind-up starts from 1.4 s.
        attackTimer = 1.4f;
    }

    private void UpdateAttack()
    {
        if (Health.IsDead)
        {
            return;
        }

        attackTimer -= Time.deltaTime;
        if(attackTimer < 0.0f)
        {
            SMUtils.Attack(gameObject, attackOffset, attackSize, scaleDamageWithSize, damage);

            attackTimer = 1.4f;
            ChangeCurrentState(GenericStates.RunTowards);
            return;
        }
        else
        {
            return;
        }
    }


    private void EnterRunAway(System.Enum previous)
    {

    }

    private void UpdateRunAway()
    {

    }


    // Update is called once per frame
    protected override void Update()
    {
        // These are cleared before base.Update, so only values written during this frame remain.
        Movement = Vector3.zero;
        Jump = false;

        base.Update();

        if (Health.IsDead)
        {
            return;
        }
    }



}
