/*
 * Runs a two-state machine for an enemy. Wander alternates timed walks and pauses and switches to
 * Attack as soon as CheckForTargets senses a player. Attack has empty enter and update methods, so
 * no code in this class moves the enemy in that state or leaves it. Targets is built once in Awake
 * from the PlayerInput objects present at that point.
 */
using UnityEngine;

public class RolySM : InputBase
{
    private Health Health;
    private RespectPlanet RespectPlanet;

    private Transform[] Targets;

    private float RandomMoveTimer = 0;
    private float TimeBeforeSwitchState = 0;
    /// <summary>
    /// TimeBeforeSwitchState starts at 0, so the first Wander frame flips this to true, and the
    /// enemy begins with a walk.
    /// </summary>
    private bool Wandering = false;
    private Vector3 RandomMoveDirection;

    public float attackTimer;

    [SerializeField]
    private float SensingDistance;
    [SerializeField]
    private Vector2 RandomMoveTimeRange;
    [SerializeField]
    private Vector2 RandomStationaryTimeRange;

    private Vector3 vecToTarget;

    [SerializeField]
    private float ForwardCheckDistance;

    private Transform targetPlayer;

    private void Awake()
    {
        InitializeStateMachine<RolyStates>(RolyStates.Wander);
        AddTransitionsToState(RolyStates.Wander, new System.Enum[]
        {
            RolyStates.Attack
        });
        AddTransitionsToState(RolyStates.Attack, new System.Enum[]
        {
            RolyStates.Wander
        });

        Health = transform.root.GetComponent<Health>();
        RespectPlanet = GetComponent<RespectPlanet>();

        PlayerInput[] players = FindObjectsOfType<PlayerInput>();
        attackTimer = 0.8f;

        Targets = new Transform[players.Length];
        // Players that appear after Awake are never added.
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

        // On the switching frame, the heading becomes forward turned by a whole-degree angle
        // (0–359) about the local up. Walks and pauses draw their lengths from separate ranges,
        // and this frame neither moves nor senses.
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
                ChangeCurrentState(RolyStates.Attack);
            }
        }
    }

   

    private void EnterAttack(System.Enum previous)
    {
    }

    private void UpdateAttack()
    {
    }

    void Update()
    {

        // These are cleared before base.Update, so values from earlier frames do not carry over.
        Movement = Vector3.zero;
        Jump = false;

        base.Update();

        if (Health.IsDead)
        {
            return;
        }
    }
}
