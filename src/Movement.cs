/*
 * Drives a planet-bound character each frame from an InputBase, treating the direction opposite
 * RespectPlanet.VecToPlanet as up. Update runs in a fixed order: it advances any stun, which
 * scales Acceleration, then samples ground contacts with nine downward rays, then sets the
 * Rigidbody velocity, then turns toward DesiredRotation. Velocity is split into a part along the
 * surface plane, which eases toward the input-driven target, and a part along up, which is kept or
 * replaced by a jump. Animator parameters are set along the way, some of them only when a
 * PlayerInput is attached.
 */
using UnityEngine;

[RequireComponent(typeof(RespectPlanet))]
[RequireComponent(typeof(Rigidbody))]
public class Movement : MonoBehaviour
{
    [RangeAttribute(0, 20)][SerializeField]
    public float MoveSpeed = 5;

    [SerializeField]
    public float Acceleration = 5;

    private Rigidbody Rigidbody;
    private InputBase InputBase;
    private RespectPlanet RespectPlanet;
    private CameraTarget CameraTarget;
    private Health Health;

    public bool InverseScaleWithSize = false;
    public Quaternion DesiredRotation;

    [SerializeField][Range(0, 10)]
    public float RotationSpeed;

    [SerializeField]
    AnimationCurve RotationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [SerializeField][Range(0, 100)]
    public float JumpPower = 10;

    [SerializeField]
    private float JumpDelay = .5f;

    private float JumpTimer;

    [HideInInspector]
    public int GroundContacts = 1;

    [SerializeField]
    Vector3 BaseCornerOffset;

    [SerializeField]
    float GroundCheckDistance;

    [SerializeField]
    private float MaxSlopeAngle = 45;

    Vector3 AverageGroundNormal;

    [RangeAttribute(0, 2000)][SerializeField]
    public float sideLungePower = 2000;

    [RangeAttribute(0, 2000)]
    public float lungePower = 2000;

    private float NormalAcceleration;
    private float StunDuration;
    private float StunTimer = 1;

    [SerializeField][Range(0, 1)]
    public float KnockbackResistance;

    [SerializeField]
    AnimationCurve StunCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [SerializeField]
    private Animator Animator;

    bool MovingThisFrame = false;
    bool JumpingThisFrame = false;
    bool FallingThisFrame = false;
    bool MovingLastFrame = false;
    bool JumpingLastFrame = false;
    bool FallingLastFrame = false;

    public bool Stunned
    {
        // Because of the EaseInOut default curve, a fresh stun counts as stunned until about
        // halfway through its duration.
        get { return Acceleration < NormalAcceleration * 0.5f; }
    }

    void Start()
    {
        Rigidbody = GetComponent<Rigidbody>();
        InputBase = GetComponent<InputBase>();
        RespectPlanet = GetComponent<RespectPlanet>();
        CameraTarget = GetComponent<CameraTarget>();
        Health = GetComponent<Health>();

        if (Animator == null) { Animator = GetComponent<Animator>(); }

        if (Animator != null)
        {
            Animator.logWarnings = false;
        }

        // Captured once as the baseline that stuns scale from, so Acceleration must be set before
        // Start runs for stuns to restore it.
        NormalAcceleration = Acceleration;

        if (InverseScaleWithSize)
            MoveSpeed *= 1 / transform.localScale.z; // Scale with size
    }

    public void Stun(float duration)
    {
        // For example, a duration of 2 with KnockbackResistance 0.25 gives a stun of 1.5 seconds,
        // and a resistance of 1 gives 0, which disables the stun.
        StunDuration = duration * (1 - KnockbackResistance);
        StunTimer = 0;
        StunCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    }

    public void Stun(float duration, AnimationCurve curve)
    {
        StunDuration = duration * (1 - KnockbackResistance);
        StunTimer = 0;
        StunCurve = curve;
    }

    void CheckGroundContact()
    {
        // Each of the nine rays adds at most one contact, so GroundContacts ends between 0 and 9.
        GroundContacts = 0;

        AverageGroundNormal = Vector3.zero;

        CastRayWithOffset(0, 1, 0, GroundCheckDistance);
        CastRayWithOffset(1, 1, 0, GroundCheckDistance);
        CastRayWithOffset(0, 1, 1, GroundCheckDistance);
        CastRayWithOffset(-1, 1, 0, GroundCheckDistance);
        CastRayWithOffset(0, 1, -1, GroundCheckDistance);
        CastRayWithOffset(1, 1, 1, GroundCheckDistance);
        CastRayWithOffset(-1, 1, 1, GroundCheckDistance);
        CastRayWithOffset(-1, 1, -1, GroundCheckDistance);
        CastRayWithOffset(1, 1, -1, GroundCheckDistance);

        // With no contacts this divides by zero and leaves NaN components, which the fallback
        // below replaces.
        AverageGroundNormal /= GroundContacts;

        if (GroundContacts == 0)
        {
            AverageGroundNormal = -RespectPlanet.VecToPlanet.normalized;
        }
    }

    void CastRayWithOffset(int xAxisValue, int yAxisValue, int zAxisValue, float distance)
    {
        // The axis values pick the centre, an edge midpoint or a corner of the base, with x and z
        // multiplied by -1, 0 or 1.
        Vector3 CornerOffset = BaseCornerOffset;
        CornerOffset.x *= xAxisValue;
        CornerOffset.y *= yAxisValue;
        CornerOffset.z *= zAxisValue;

        Vector3 CornerWorldSpacePosition = transform.TransformPoint(CornerOffset);

        Debug.DrawLine(CornerWorldSpacePosition, CornerWorldSpacePosition - transform.up * distance, Color.white);

        RaycastHit[] hits;
        hits = Physics.RaycastAll(CornerWorldSpacePosition, -transform.up, distance, ~0, QueryTriggerInteraction.Ignore);

        foreach (var hit in hits)
        {
            // Hits on any collider under this object's root are skipped.
            if (hit.collider.transform.root == transform)
            {
                // We shouldn't be able to walk on ourselves
                continue;
            }

            if (Vector3.Angle(hit.normal, transform.up) < MaxSlopeAngle)
            {
                GroundContacts++;
                AverageGroundNormal += hit.normal;
                // Only the first hit shallower than MaxSlopeAngle counts, so one ray cannot add
                // several contacts.
                break;
            }
        }
    }

    void Update()
    {
        CheckStunStatus();

        // A GroundCheckDistance of zero or less skips sampling, so GroundContacts keeps its last
        // value, which starts at 1, and jumping is never blocked by ground checks.
        if (GroundCheckDistance > 0)
            CheckGroundContact();

        UpdateVelocity();
        UpdateRotation();
    }

    private void CheckStunStatus()
    {
        // StunTimer starts at 1 and StunDuration at 0, so nothing happens until Stun is called;
        // after the timer passes the duration, Acceleration keeps its last evaluated value.
        if (StunTimer <= StunDuration && StunDuration != 0)
        {
            StunTimer += Time.deltaTime;
            // For example, 0.75 seconds into a 1.5-second stun the EaseInOut curve gives 0.5,
            // which halves Acceleration.
            Acceleration = StunCurve.Evaluate(StunTimer / StunDuration) * NormalAcceleration;
        }
    }

    private void UpdateRotation()
    {
        if (Health && this.Health.IsDead) { return; }

        float Angle = Quaternion.Angle(transform.rotation, DesiredRotation);
        // For example, 90 degrees off gives 0.5 on the EaseInOut curve, so a RotationSpeed of 2
        // allows 180 degrees per second, and the turn slows as the angle closes.
        float Modifier = RotationCurve.Evaluate(Angle / 180);

        transform.rotation = Quaternion.RotateTowards(transform.rotation, DesiredRotation, RotationSpeed * 180 * Modifier * Time.deltaTime);
    }

    private void UpdateVelocity()
    {
        Vector3 ClosestGround = -RespectPlanet.VecToPlanet.normalized;

        Vector3 MovementInputVector = new Vector3(InputBase.Movement.x, InputBase.Movement.y, InputBase.Movement.z);
        // Looking steeply, above 45 degrees, maps stick y to the camera's up axis, otherwise stick
        // y maps to the camera's forward axis.
        if (CameraTarget != null && CameraTarget.CameraManager.VerticalLookAngle > 45)
        {
            MovementInputVector = new Vector3(InputBase.Movement.x, InputBase.Movement.y, 0);
        }
        else if (CameraTarget != null)
        {
            MovementInputVector = new Vector3(InputBase.Movement.x, 0, InputBase.Movement.y);
        }

        // Taken before the camera transform and normalising, so analog input keeps its strength: a
        // stick of (0.3, 0.4) gives 0.5, or 2.5 with a MoveSpeed of 5.
        float InputMagnitude = Mathf.Clamp01(MovementInputVector.magnitude);

        if (CameraTarget != null)
        {
            MovementInputVector = CameraTarget.CameraManager.Camera.transform.TransformDirection(MovementInputVector);
        }

        MovementInputVector = Vector3.ProjectOnPlane(MovementInputVector, ClosestGround);

        if (CameraTarget != null)
        {
            DesiredRotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(CameraTarget.CameraManager.Camera.transform.forward, transform.up), ClosestGround);
        }
        else if (MovementInputVector != Vector3.zero)
        {
            // Without a camera the facing is left unchanged while there is no input, instead of
            // looking along a zero vector.
            DesiredRotation = Quaternion.LookRotation(MovementInputVector, ClosestGround);
        }

        MovementInputVector.Normalize();
        MovementInputVector *= MoveSpeed * InputMagnitude;

        // Keeps the current velocity along up so gravity and jumps are not damped by the Lerp
        // below.
        Vector3 JumpMomentum = Vector3.Project(Rigidbody.velocity, ClosestGround);

        // A jump needs input, at least one ground contact and JumpDelay seconds since the last
        // jump; the timer also runs while airborne.
        if ((InputBase.Jump && GroundContacts > 0 && this.JumpTimer > this.JumpDelay))
        {
            if (Animator != null && GetComponent<Player>() != null)
                Animator.SetBool("Jumping", true);

            this.JumpTimer = 0;
            JumpMomentum = ClosestGround * JumpPower;

            if (GetComponent<PlayerInput>() != null)
            {
                AkSoundEngine.PostEvent("Play_Player_Jump", gameObject);
            }
        }
        else
        {
            this.JumpTimer += Time.deltaTime;
        }

        if (GetComponent<PlayerInput>() != null)
        {
            if (Animator != null)
            {
                var localVelocity = transform.InverseTransformDirection(Rigidbody.velocity);

                FallingLastFrame = FallingThisFrame;
                FallingThisFrame = localVelocity.y < 0;

                if (GroundContacts == 0)
                {
                    if (FallingThisFrame)
                    {
                        Animator.SetBool("Falling", true);
                        Animator.SetBool("Jumping", false);
                        Animator.GetComponent<Float>().StopFloating();
                    }
                }
                else if (GroundContacts > 0)
                {
                    Animator.SetBool("Falling", false);
                }

                Animator.SetFloat("ForwardMovement", transform.InverseTransformDirection(MovementInputVector).z);
                Animator.SetFloat("StrafeMovement", transform.InverseTransformDirection(MovementInputVector).x);
            }
        }

        if (Animator != null)
        {
            MovingLastFrame = MovingThisFrame;
            MovingThisFrame = MovementInputVector.magnitude > 0.1f;

            Animator.SetBool("Moving", MovingThisFrame);
        }

        Vector3 TargetVelocity = MovementInputVector;
        // Vector3.Lerp clamps its factor, so an Acceleration of 5 at 60 frames per second closes
        // about 8 percent of the gap each frame.
        Rigidbody.velocity = Vector3.Lerp(Rigidbody.velocity, TargetVelocity, Acceleration * Time.deltaTime);

        // Apply jump momentum
        Rigidbody.velocity = Vector3.ProjectOnPlane(Rigidbody.velocity, ClosestGround) + JumpMomentum;
    }
}
