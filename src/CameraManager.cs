/*
 * Each frame, Update places an orbit camera around one or more targets on curved planet surfaces.
 * CalculateDirections first builds a local Up/Forward/Right frame that the later steps depend on.
 * CalculatePivot then sets the pivot, CalculateFocalPoint aims a point from it, and UpdateCamRod
 * turns the rod toward that point. The camera then sits CameraDistance behind the rod. Look and
 * zoom input are read after placement, so they change the next frame.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	[SerializeField, Tooltip("The camera that this system uses")]
	public GameObject Camera;

	[SerializeField, Tooltip("The rod that allows the camera to pivot")]
	public GameObject CamRod;

	[SerializeField, Tooltip("The pivot offset from the midpoint of the targets")]
	public Vector3 PivotOffset;

	[SerializeField, Tooltip("The distance of the camera from the pivot point")]
	public float CameraDistance;

	[HideInInspector]
	public Vector3 FocalPoint;

	internal Vector3 PivotPoint;

	private Vector3 CameraPoint;

	[HideInInspector]
	public float HorizontalLookAngle;

	[HideInInspector]
	public float VerticalLookAngle;

	private PlayerInput[] PlayerInputs;

	[SerializeField, Tooltip("The targets that the camera will follow")]
	public Transform[] Targets = new Transform[1];

	private Vector3 CameraPosition
	{
		get
		{
			return Camera.transform.position;
		}
		set
		{
			Camera.transform.position = value;
		}
	}

	private Vector3 CamRodPosition
	{
		get
		{
			return CamRod.transform.position;
		}
		set
		{
			CamRod.transform.position = value;
		}
	}

	[Header("Camera Settings")]
	[SerializeField]
	private AnimationCurve CameraMoveCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	[SerializeField]
	private float CameraMoveSpeed = 1.0f;
	[SerializeField]
	private float CameraMaxDistanceEval = 10.0f;

	[SerializeField]
	private AnimationCurve CameraRotationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	[SerializeField]
	private float CameraRotationSpeed = 1.0f;

	[Header("CamRod Settings")]
	[SerializeField]
	private AnimationCurve CamRodMoveCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	[SerializeField]
	private float CamRodMoveSpeed = 1.0f;
	[SerializeField]
	private float CamRodMaxDistanceEval = 10.0f;

	[SerializeField]
	private AnimationCurve CamRodRotationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	[SerializeField]
	private float CamRodRotationSpeed = 1.0f;

	[SerializeField]
	public float VerticleLookSpeed = 180.0f;
	[SerializeField]
	public float HorizontalLookSpeed = 180.0f;

	[SerializeField]
	private Vector2 ZoomRange = new Vector2(5.0f, 20.0f);
	[SerializeField]
	public Vector2 VerticleLookRange = new Vector2(-90.0f, 90.0f);

	[SerializeField]
	private float ZoomSpeed;
	[SerializeField]
	private float[] ZoomLevels;
	private int ZoomLevelIndex;
	Vector3 Up = Vector3.up;
	Vector3 Forward = Vector3.forward;
	Vector3 Right = Vector3.right;

	private void Start()
	{

		GetAllPlayerInputs();
		// Starts the yaw from the lead target's facing; for example, a target facing world right
		// gives +90.
		HorizontalLookAngle = SignedAngle(Forward, Targets[0].forward);

	}
	/// <summary>
	/// Unsigned angle between the vectors, made negative when their cross product points down world
	/// y, giving a range of -180 to 180.
	/// </summary>
	private float SignedAngle(Vector3 vectorA, Vector3 vectorB)
	{

		float angle = Vector3.Angle(vectorA, vectorB);
		if (Vector3.Cross(vectorA, vectorB).y < 0.0f)
		{
			angle = -angle;
		}


		return angle;
	}
	/// <summary>
	/// Counts first, then fills, so the array holds exactly the targets that carry a PlayerInput.
	/// </summary>
	private void GetAllPlayerInputs()
	{
		uint activeInputCount = 0;

		foreach (Transform target in Targets)
		{
			if (target.GetComponent<PlayerInput>() != null)
			{
				activeInputCount += 1;
			}
		}

		PlayerInputs = new PlayerInput[activeInputCount];

		int currentIndex = 0;
		for (int i = 0; i < Targets.Length; i++)
		{
			PlayerInput input = Targets[i].GetComponent<PlayerInput>();
			if (input != null)
			{
				PlayerInputs[currentIndex] = input;
				currentIndex += 1;
			}
		}
	}
	private void Update()
	{
		if (Targets[0] == null)
		{
			return;
		}
		// While grounded, the pivot offset eases toward 6.5 above the target's height;
		// CalculatePivot subtracts that height again, so the net lift tends to 6.5.
		if (Targets[0].GetComponent<Movement>().GroundContacts > 0)
        {
			PivotOffset = Vector3.Lerp(PivotOffset, new Vector3(0, Targets[0].GetComponent<RespectPlanet>().Height + 6.5f, 0), Time.deltaTime * 3);
		}

		CalculateDirections();
		CalculatePivot();
		CalculateFocalPoint();
		UpdateCamRod();
		CalculateCameraPoint();
		UpdateCamera();

		foreach (PlayerInput input in PlayerInputs)
		{
			HorizontalLookAngle += input.Look.x * HorizontalLookSpeed * Time.deltaTime;
			VerticalLookAngle -= input.Look.y * VerticleLookSpeed * Time.deltaTime;
			if (input.ChangeCamZoomState)
            {
				// Cycles through the zoom levels; with three levels, index 2 wraps back to 0.
				ZoomLevelIndex++;
				if(ZoomLevelIndex > ZoomLevels.Length - 1)
                {
					ZoomLevelIndex = 0;
                }
				CameraDistance = ZoomLevels[ZoomLevelIndex];


            }
		}

		VerticalLookAngle = Mathf.Clamp(VerticalLookAngle, VerticleLookRange.x, VerticleLookRange.y);


		// A single correction per frame keeps the yaw within 0 to 360; for example, -10 becomes
		// 350.
		if (HorizontalLookAngle < 0.0f)
		{
			HorizontalLookAngle += 360.0f;
		}
		if (HorizontalLookAngle > 360.0f)
		{
			HorizontalLookAngle -= 360.0f;
		}

		// With several targets, the spread overrides the zoom: targets 30 apart give 35, then the
		// clamp below lowers it to 20.
		if (Targets.Length > 1)
		{
			CameraDistance = GetLargestDistance(Targets) + 5.0f;
		}
		CameraDistance = Mathf.Clamp(CameraDistance, ZoomRange.x, ZoomRange.y);

	}

	private void CalculateDirections()
	{
		// Up is the normalised average of each target's direction away from its planet; targets
		// without RespectPlanet add nothing.
		Up = Vector3.zero;
		foreach (Transform target in Targets)
		{
			RespectPlanet planet = target.GetComponent<RespectPlanet>();
			if (planet != null)
			{
				Up += -planet.VecToPlanet.normalized;
			}
		}

		Up /= Targets.Length;
		Up.Normalize();

		// Forward carries over between frames and is reprojected onto the new ground plane, so it
		// follows the curvature.
		Forward = Vector3.ProjectOnPlane(Forward, Up);
		Forward.Normalize();

		// Right is Forward turned 90 degrees about Up, which keeps the three axes perpendicular.
		Right = Quaternion.AngleAxis(90.0f, Up) * Forward;
		Right.Normalize();

		Debug.DrawLine(CamRodPosition, CamRodPosition + Forward * 3, Color.blue);
		Debug.DrawLine(CamRodPosition, CamRodPosition + Up * 3, Color.green);
		Debug.DrawLine(CamRodPosition, CamRodPosition + Right * 3, Color.red);
    }
	/// <summary>
	/// Compares squared lengths across every pair, self pairs included, and takes one square root
	/// at the end.
	/// </summary>
	private float GetLargestDistance(Transform[] transforms)
	{

		float sqrMag = 0.0f;

		foreach (Transform A in transforms)
		{
			foreach (Transform B in transforms)
			{
				var calc = (B.position - A.position).sqrMagnitude;
				if (calc > sqrMag)
				{
					sqrMag = calc;
				}
			}
		}
		return Mathf.Sqrt(sqrMag);
	}
	private void CalculateCameraPoint()
	{
		// Uses the rod rotation that UpdateCamRod set earlier this frame, so it must run after it.
		CameraPoint = CamRodPosition - CamRod.transform.forward * CameraDistance;
	}
	/// <summary>
	/// Pitches Forward about Right, then yaws about Up, giving a point one unit from the pivot.
	/// </summary>
	private void CalculateFocalPoint()
	{
		var Yaw = Quaternion.AngleAxis(HorizontalLookAngle, Up);
		var Pitch = Quaternion.AngleAxis(VerticalLookAngle, Right);

		Vector3 MoveDir = Pitch * Forward;
		FocalPoint = PivotPoint + Yaw * MoveDir;

    }
	/// <summary>
	/// Averages the target positions, then applies the offset along the local axes rather than the
	/// world axes.
	/// </summary>
	private void CalculatePivot()
	{
		PivotPoint = Vector3.zero;
		foreach (Transform target in Targets)
		{
			PivotPoint += target.transform.position;
		}

		float heightOffset = PivotOffset.y - Targets[0].GetComponent<RespectPlanet>().Height;
		PivotPoint /= Targets.Length;
		PivotPoint += heightOffset * Up;
		PivotPoint += PivotOffset.x * Right;
		PivotPoint += PivotOffset.z * Forward;
	}
	private void UpdateCamRod()
	{
		CamRodPosition = PivotPoint;
		var Rot = Quaternion.LookRotation(FocalPoint - CamRodPosition, Up);
		CamRod.transform.rotation = Rot;
	}
	private void UpdateCamera()
	{
		CameraPosition = CameraPoint;
		var Rot = Quaternion.LookRotation(CamRodPosition - CameraPosition, Up);
		Camera.transform.rotation = Rot;
	}
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(PivotPoint, 0.05f);
	}

}
