/*
 * Drives an enemy by writing the Movement and Jump values of InputBase. Wander walks and pauses at
 * random, and RunTowards chases a sensed player along the planet surface. Within attackDist the
 * enemy enters SideLunge: it stands still for 1 s, then jumps diagonally sideways for about 0.8 s.
 * Back in RunTowards, redirTimer blocks another lunge for 0.7 s of sensed frames. Targets is built
 * once in Awake.
 */
using UnityEngine;

public class SpiderSM : InputBase
{
    private RespectPlanet RespectPlanet;
    private Health Health;

    [SerializeField]
    private float SensingDistance;
    [SerializeField]
    private float ForwardCheckDistance;

    [SerializeField]
    private Vector2 RandomMoveTimeRange;
    [SerializeField]
    private Vector2 RandomStationaryTimeRange;


    /// <summary>
    /// This zero start, with Wandering true, makes the first Wander frame flip to a pause.
    /// </summary>
    private float TimeBeforeSwitchState = 0;
    private float RandomMoveTimer = 0;
    private Vector3 RandomMoveDirection = Vector3.zero;

    private bool Wandering = true;

    private Transform[] Targets;

    public Vector3 vecToTarget;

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
    private float redirTimer;
    private bool justJumped;

    protected virtual void Awake()
    {
        InitializeStateMachine<SpiderStates>(SpiderStates.Wander);

        AddTransitionsToState(SpiderStates.Wander, new System.Enum[]
       {
            SpiderStates.RunTowards,
            SpiderStates.RunAway
       });

        AddTransitionsToState(SpiderStates.Attack, new System.Enum[]
       {
            SpiderStates.RunAway,
            SpiderStates.RunTowards,
            SpiderStates.Wander
       });
        AddTransitionsToState(SpiderStates.RunTowards, new System.Enum[]
       {
            SpiderStates.RunAway,
            SpiderStates.Attack,
            SpiderStates.SideLunge,
            SpiderStates.Wander
       });
        AddTransitionsToState(SpiderStates.SideLunge, new System.Enum[]
{
            SpiderStates.RunTowards,
            SpiderStates.Attack,
            SpiderStates.Wander
});
        AddTransitionsToState(SpiderStates.RunAway, new System.Enum[]
{
            SpiderStates.Wander
});
        Health = transform.root.GetComponent<Health>();
        RespectPlanet = GetComponent<RespectPlanet>();
        PlayerInput[] players = FindObjectsOfType<PlayerInput>();
        attackTimer = 1.4f;

        Targets = new Transform[players.Length];
        for (int i = 0; i < Targets.Length; i++)
        {
            Targets[i] = players[i].transform;
        }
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

        // On a phase switch frame nothing moves or senses. Walk headings are whole degrees from 0
        // to 359 about the local up.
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
                ChangeCurrentState(SpiderStates.RunTowards);
            }
        }
    }

    private void EnterRunTowards(System.Enum previous)
    {
        if (previous.Equals(SpiderStates.SideLunge))
        {
            // After a lunge, 0.7 s must pass before the next one. From any other state the timer
            // starts at 0 and goes negative on the first sensed frame, so a lunge can start at
            // once.
            redirTimer = 0.7f;
        }
        else
        {
            redirTimer = 0.0f;
        }
    }

    private void UpdateRunTowards()
    {
        if (Health.IsDead)
        {
            return;
        }

       

        if (SMUtils.CheckForTargets(gameObject, ref vecToTarget, SensingDistance, Targets))
        {
            // The timer counts down only on frames with a sensed target. Distances are compared
            // squared: attackDist 4 gives a threshold of 16, so a target 3 away (9) triggers a
            // lunge once redirTimer is below 0.
            redirTimer -= Time.deltaTime;
            //runs to player
            if (vecToTarget.sqrMagnitude < attackDist * attackDist && redirTimer < 0.0f)
            {
                ChangeCurrentState(SpiderStates.SideLunge, false);

                return;
            }

            Movement = Vector3.ProjectOnPlane(vecToTarget, -RespectPlanet.VecToPlanet);
            SMUtils.CheckForward(gameObject, ForwardCheckDistance);
        }
        else
        {
            ChangeCurrentState(SpiderStates.Wander);
        }
    }

    private void EnterAttack(System.Enum previous)
    {
    }

    private void UpdateAttack()
    {
    }

    private void EnterSideLunge(System.Enum previous)
    {
        waitTilLunge = 1.0f;
        // Integer Random.Range(1, 20) returns 1–19. Its nine even values choose right and its ten
        // odd values choose left.
        sideJumpDir = Random.Range(1, 20) % 2 == 0 ? transform.right : -transform.right;

        // Adding up and normalizing gives a unit vector halfway between side and up, so Movement
        // during the jump has length jumpPower, 20.
        sideJumpDir += transform.up;
        sideJumpDir = sideJumpDir.normalized;

        jumpPower = 20.0f;
        jumpTimer = 0.8f;

        curUp = transform.up.normalized;

        // vecToTarget is captured here once. UpdateSideLunge faces along its negation for the
        // whole jump without sensing again.
        SMUtils.CheckForTargets(gameObject, ref vecToTarget, SensingDistance, Targets);
    }
    private void UpdateSideLunge()
    {
        if (Health.IsDead)
        {
            return;
        }

        waitTilLunge -= Time.deltaTime;
        // The lunge gives 1 s of zero Movement, then Jump and diagonal Movement on every frame
        // while jumpTimer stays above 0, then RunTowards.
        if (waitTilLunge < 0.0f)
        {
            Jump = true;
            jumpTimer -= Time.deltaTime;

            if (jumpTimer > 0)
            {
                Movement = sideJumpDir * jumpPower;

                transform.forward = -vecToTarget.normalized;
                // Assigning up last restores the up saved at entry after forward was set.
                transform.up = curUp;
            }
            else
            {
                ChangeCurrentState(SpiderStates.RunTowards, false);
            }
        }
        else
        {
            Movement = Vector3.zero;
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
        // These are cleared before base.Update, so a state must rewrite Movement and Jump on every
        // frame it wants them held.
        Movement = Vector3.zero;
        Jump = false;

        base.Update();

        if (Health.IsDead)
        {
            return;
        }
    }



}
