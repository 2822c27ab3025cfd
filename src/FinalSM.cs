/*
 * Drives an enemy by writing the Movement and Jump values of InputBase each frame through a
 * FinalStates machine that starts in Wander. Wander alternates random walks and pauses, and
 * switches to RunTowards when a player is sensed. RunTowards steers toward the player until it is
 * within attackDist. StandInPlace then waits half a second and hands over to Attack, which strikes
 * once and returns to RunTowards. Sensing starts only after InitPlayers has found at least one
 * PlayerInput, because Wander returns early until then.
 */
using UnityEngine;

public class FinalSM : InputBase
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

    /// <summary>
    /// Starting this at 0 ends a phase on the first Wander frame, and because Wandering starts
    /// true, that first flip begins a pause.
    /// </summary>
    private float TimeBeforeSwitchState = 0;
    private float RandomMoveTimer = 0;
    private Vector3 RandomMoveDirection = Vector3.zero;

    private bool Wandering = true;

    private float waitTilLunge;
    private Transform targetPlayer;

    private Rigidbody rb;
    private float attackTimer;

    public float damage;
    public float attackDist;
    public float attackSize;

    public Vector3 attackOffset;
    public bool scaleDamageWithSize;
    /// <summary>
    /// This is set only when InitPlayers finds a player. Every state besides Wander is reached
    /// through RunTowards, and only Wander's sensing enters RunTowards first.
    /// </summary>
    private bool PlayersInit = false;


    protected virtual void Awake()
    {
        InitializeStateMachine<FinalStates>(FinalStates.Wander);

        AddTransitionsToState(FinalStates.Wander, new System.Enum[]
       {
            FinalStates.RunTowards,
            FinalStates.RunAway
       });

        AddTransitionsToState(FinalStates.Attack, new System.Enum[]
       {
            FinalStates.RunAway,
            FinalStates.RunTowards,
            FinalStates.Wander
       });

        AddTransitionsToState(FinalStates.RunTowards, new System.Enum[]
       {
            FinalStates.RunAway,
            FinalStates.Attack,
            FinalStates.Wander,
            FinalStates.StandInPlace
       }, allowEqualityTransitions: false);
        AddTransitionsToState(FinalStates.RunAway, new System.Enum[]
        {
            FinalStates.Wander
        });

        AddTransitionsToState(FinalStates.StandInPlace, new System.Enum[]
        {
            FinalStates.RunTowards,
            FinalStates.Attack
});
        Health = transform.root.GetComponent<Health>();
        RespectPlanet = GetComponent<RespectPlanet>();
        attackTimer = 1.4f;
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

        RandomMoveTimer += Time.deltaTime;
       
        // When a phase ends, the timer restarts and Wandering flips. A walk turns forward about
        // the local up by a whole-degree angle (integer Random.Range gives 0–359) and draws its
        // length from RandomMoveTimeRange, while a pause draws from RandomStationaryTimeRange. The
        // switching frame neither moves nor senses.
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
            if (!PlayersInit)
            {
                return;
            }
            if (SMUtils.CheckForTargets(gameObject, ref vecToTarget, SensingDistance, Targets))
            {
                ChangeCurrentState(FinalStates.RunTowards);
            }
        }
    }

    public void InitPlayers()
    {
        // Any earlier Targets array is replaced. With no players the array becomes empty and
        // PlayersInit keeps its previous value.
        var targs = FindObjectsOfType<PlayerInput>();
        Targets = new Transform[targs.Length];

        if (targs.Length == 0)
        {
            return;
        }
        
        for (int i = 0; i < Targets.Length; i++)
        {
            Targets[i] = targs[i].transform;
        }

        PlayersInit = true;
    }

    private void EnterRunTowards(System.Enum previous)
    {
    }

    private void UpdateRunTowards()
    {
        if (Health.IsDead)
        {
            return;
        }

        // CheckForTargets reports whether a target was found and writes vecToTarget. Distances are
        // compared squared: with attackDist 3 the threshold is 9, so a length of 2.5 (6.25) stops
        // the chase and a length of 4 (16) keeps it going.
        if (SMUtils.CheckForTargets(gameObject, ref vecToTarget, SensingDistance, Targets))
        {
            //runs to player
            if (vecToTarget.sqrMagnitude < attackDist * attackDist)
            {
                ChangeCurrentState(FinalStates.StandInPlace, false);
            }
            else
            {
                // Removing the component along the planet direction keeps the steering along the
                // surface.
                Movement = Vector3.ProjectOnPlane(vecToTarget, -RespectPlanet.VecToPlanet);
                SMUtils.CheckForward(gameObject, ForwardCheckDistance);
            }
        }
        else
        {
            ChangeCurrentState(FinalStates.Wander);
        }
    }

    private void EnterAttack(System.Enum previous)
    {
    }

    private void UpdateAttack()
    {
        if (Health.IsDead)
        {
            return;
        }

        SMUtils.Attack(gameObject, attackOffset, attackSize, scaleDamageWithSize, damage);

        // Attack lasts one update. RunTowards re-enters StandInPlace if the target is still within
        // attackDist, so the enemy stands and strikes again.
        ChangeCurrentState(FinalStates.RunTowards);
    }

    private void EnterStandInPlace(System.Enum previous)
    {
        // Only an arrival from RunTowards resets the half-second delay, and RunTowards is the only
        // state that switches here.
        if (previous.Equals(FinalStates.RunTowards))
        {
            waitTilLunge = 0.5f;
        }
    }

    private void UpdateStandInPlace()
    {
        Movement = Vector3.zero;
        Jump = false;

        waitTilLunge -= Time.deltaTime;
        // When the delay runs out, the enemy senses again. It goes to Attack if a target is found
        // and to RunTowards otherwise, and RunTowards falls back to Wander if it also finds none.
        if (waitTilLunge < 0)
        {
            if (SMUtils.CheckForTargets(gameObject, ref vecToTarget, SensingDistance, Targets))
            {
                ChangeCurrentState(FinalStates.Attack);
            }
            else
            {
                ChangeCurrentState(FinalStates.RunTowards);
            }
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
        // These are cleared before base.Update, so any value they hold afterward was written this
        // frame.
        Movement = Vector3.zero;
        Jump = false;

        base.Update();

        if (Health.IsDead)
        {
            return;
        }
    }
}
