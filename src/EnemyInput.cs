/*
 * Fills the Movement, Jump and Shoot inputs each frame for an enemy. It chases or faces the
 * nearest living player within sensing range and shoots one that is close and roughly ahead.
 * Otherwise it alternates between wandering at random and standing still. Its targets are the
 * players found in Start.
 */
using UnityEngine;

public class EnemyInput : InputBase
{
	RespectPlanet
		RespectPlanet;
	Health
		Health;
	Transform[]
		Targets;
	Movement
		MovementComponent;
	[SerializeField]
	float
		SensingDistance;
	public float
		StoppingDistance,
		MoveAwayDistance;
	[SerializeField]
	float
		AttackRange;
	float 
		attackTime;
	[SerializeField]
	float
		ForwardCheckDistance;

	void Update ()
	{
		// Outputs are reset every frame, so a dead enemy, or one with nothing to do, sends no
		// movement, jump or shot.
		Movement = Vector3.zero;
		ContinueIntoWander = true;
		Jump = false;
		Shoot = false;
		if (Health.IsDead)
			return;

		// move to the closest player
		float ShortestMagnitude = float.PositiveInfinity;
		foreach (Transform target in Targets) {
			if (target == null) // or they are dead
				continue;
			Health targetHealth = target.GetComponent<Health>();
			if (targetHealth == null || targetHealth.IsDead)
				continue;
			Vector3 DirToTarget = target.transform.position - transform.position;
			// Targets are checked in array order, and one is acted on only when it is nearer than
			// every earlier one, so later writes to Movement come from nearer targets.
			if (DirToTarget.sqrMagnitude < ShortestMagnitude)
				ShortestMagnitude = DirToTarget.sqrMagnitude;
			else
				continue; // if this direction is longer than the shortest, move onto the next one
			
			float  Distance = DirToTarget.sqrMagnitude;
			if (Distance < SensingDistance * SensingDistance) {
				
				// Inside StoppingDistance the enemy stands still and only turns to face the
				// target, using the direction away from the planet as up.
				if (Distance < StoppingDistance * StoppingDistance) {
					Movement = Vector3.zero;
					MovementComponent.DesiredRotation = Quaternion.LookRotation (DirToTarget, -RespectPlanet.VecToPlanet);
				}
				else 
					Movement = Vector3.ProjectOnPlane (DirToTarget, -RespectPlanet.VecToPlanet);
				ContinueIntoWander = false;
				CheckClose(target);
				CheckForward();
			
			}
		}

		// attack the closest player within range and in view
		foreach(Transform target in Targets) {
			if (target == null) // or they are dead
				continue;
			Health targetHealth = target.GetComponent<Health>();
			if (targetHealth == null || targetHealth.IsDead)
				continue;

			Vector3 DirToTarget = target.transform.position - transform.position;
			// Squared distances are compared, so an AttackRange of 5 tests against 25. Shoot stays
			// true only for the first target that is in range and within 45 degrees of forward.
			Shoot = DirToTarget.sqrMagnitude < AttackRange*AttackRange && Vector3.Angle(transform.forward, DirToTarget) < 45;
			if (Shoot)
				break;
		}

		if (!ContinueIntoWander)
			return;

		// Wander.
		RandomMoveTimer += Time.deltaTime;
		// When the timer runs out, the state flips and a new random duration is drawn. No wander
		// movement is set on that frame.
		if (RandomMoveTimer > TimeBeforeSwitchState) {
			RandomMoveTimer = 0f;
			Wandering = !Wandering;
			if (Wandering) {
				RandomMoveDirection = Quaternion.AngleAxis (Random.Range (0, 360), transform.up) * transform.forward;
				TimeBeforeSwitchState = Random.Range (RandomMoveTimeRange.x, RandomMoveTimeRange.y);
			} else
				TimeBeforeSwitchState = Random.Range (RandomStationaryTimeRange.x, RandomStationaryTimeRange.y);
		} else if (Wandering) {
			Movement = RandomMoveDirection;
			CheckForward();
		}
	}
	
	[SerializeField]
	Vector2
		RandomMoveTimeRange,
		RandomStationaryTimeRange;
	float 
		TimeBeforeSwitchState,
		RandomMoveTimer;
	bool
		Wandering = true;
	Vector3
		RandomMoveDirection;
	bool
		ContinueIntoWander;

	public void Start ()
	{
		attackTime = 1f;
		Health = transform.root.GetComponent<Health> (); // This entire hierarchy will be destroyed, so this will be fine.
		RespectPlanet = GetComponent<RespectPlanet> ();
		MovementComponent = GetComponent<Movement> ();

		PlayerInput[] temp = FindObjectsOfType<PlayerInput> ();
		Targets = new Transform[temp.Length];
		for (int i = 0; i < Targets.Length; i++)
			Targets [i] = temp [i].transform;
	}

	void CheckClose (Transform target)
	{
		if ((target.transform.position - transform.position).sqrMagnitude < AttackRange*AttackRange && attackTime < 0) {
			Debug.Log ("DAMAGE!");
			attackTime = 1f;
		}
	}

	void CheckForward ()
	{
		if (ForwardCheckDistance == 0)
			return;
		LayerMask mask = 1 << 10;

		// The ray hits only layer 10. It starts half a unit up, and its length scales with the
		// object's z scale.
		if(Physics.Raycast(transform.position + transform.up * 0.5f, transform.forward, ForwardCheckDistance * transform.lossyScale.z, mask))
		{
			Jump = true;
		}
		else Jump = false;
	}
}
