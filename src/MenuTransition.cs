/*
 * Animates MenuBackgroundGroup in three ways, in, looping while active, and out, using the
 * inspector settings grouped under those headers. UIAnimations is fetched in Awake, so it is ready
 * before any Start runs. Each entry point does nothing when MenuBackgroundGroup is unset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuTransition : MonoBehaviour
{
	UIAnimations UIAnimations;

	public GameObject MenuBackgroundGroup;
	public GameObject ButtonGroup;

	[Header("Animate In")]
	public float In_Time = 0.25f;
	public float In_Alpha = 1f;
	public Color In_Color = new Color(1f, 1f, 1f, 1f);
	public Vector3 In_EndPos = new Vector3(0f, 0f, 0f);
	public Vector3 In_StartPos = new Vector3(0f, 5000f, 0f);
	public Vector3 In_StartScale = new Vector3(0f, 0f, 0f);
	public Vector3 In_EndScale = new Vector3(1f, 1f, 1f);
	public float In_Delay;
	public EaseTypes In_EaseType = EaseTypes.easeOutBounce;
	public LoopTypes In_LoopType;

	[Header("Animate Active")]
	public float Active_Time = 0.25f;
	public float Active_Alpha = 1f;
	public Color Active_Color = new Color(1f, 1f, 1f, 1f);
	public Vector3 Active_EndPos = new Vector3(0f, 0f, 0f);
	public Vector3 Active_StartPos = new Vector3(0f, 5000f, 0f);
	public float Active_Delay;
	public EaseTypes Active_EaseType = EaseTypes.easeInOutBounce;
	public LoopTypes Active_LoopType = LoopTypes.pingPong;

	[Header("Animate Out")]
	public float Out_Time = 0.25f;
	public float Out_Alpha = 1f;
	public Color Out_Color = new Color(1f, 1f, 1f, 1f);
	public Vector3 Out_EndPos = new Vector3(0f, 0f, 0f);
	public Vector3 Out_StartPos = new Vector3(0f, 5000f, 0f);
	public float Out_Delay;
	public EaseTypes Out_EaseType = EaseTypes.easeInBounce;
	public LoopTypes Out_LoopType;


	void Awake()
	{
		UIAnimations = GetComponent<UIAnimations>();
	}

	public void AnimateIn()
	{
		// make sure the MenuBackgroundGroup is not null first
		if (MenuBackgroundGroup != null)
		{
			// Snapping to In_StartScale first makes every call replay the full grow. With the
			// defaults, the group grows from zero to full size over 0.25 s after a fixed 0.5 s
			// delay.
			MenuBackgroundGroup.transform.localScale = In_StartScale;
			UIAnimations.ScaleTo(MenuBackgroundGroup, In_EndScale, In_Time, 0.5f, In_EaseType.ToString(), In_LoopType.ToString());
		}

	}

	public void AnimateActive()
	{
		if (MenuBackgroundGroup != null)
		{
			// Moves from Active_StartPos back to the group's current position in local space, and
			// the default pingPong loop repeats this back and forth.
			UIAnimations.MoveFrom(MenuBackgroundGroup, Active_StartPos, Active_Time, Active_EaseType.ToString(), Active_LoopType.ToString(), true);
		}
	}

	public void AnimateOut()
	{
		if (MenuBackgroundGroup != null)
		{
			// Calls iTween directly with a local target of Out_EndPos, passing the enum names in
			// as strings such as "easeInBounce".
			iTween.MoveTo(MenuBackgroundGroup, iTween.Hash("position", Out_EndPos, "time", Out_Time, "easetype", Out_EaseType.ToString(),
			                                               "looptype", Out_LoopType.ToString(), "islocal", true));
		}
	}

}
