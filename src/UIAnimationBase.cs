/*
 * Base for UI tween components. Every fade and colour method is virtual and empty, so calling one
 * that a subclass does not override does nothing. The protected fields hold shared targets such as
 * opaque (1) and transparent (0 by default). Each method's _delay flag selects a delayed variant.
 */
using UnityEngine;

public class UIAnimationBase : MonoBehaviour
{
	
	[Header("TIME")]
	protected float cTime;
	protected float dTime;
	
	[Header("TRANSLATION")]
	protected Vector3 oPosition;
	protected Vector3 cPosition;
	
	[Header("ROTATION")]
	protected Quaternion oRotation;
	protected Quaternion cRotation;
	
	[Header("SCALE")]
	protected Vector3 oScale;
	protected Vector3 cScale;
	
	[Header("COLOR")]
	protected Color oColor;
	protected Color completedColor;
	
	[Header("ALPHA")]
	protected float opaque = 1;
	protected float transparent;
	
	public virtual void FadeIn_OpaqueAlpha(CanvasGroup _cg, bool _delay = false) {}
	public virtual void FadeIn_CustomAlpha(CanvasGroup _cg, bool _delay = false) {}
	
	public virtual void FadeOut_TransparentAlpha(CanvasGroup _cg, bool _delay = false) {}
	public virtual void FadeOut_CustomAlpha(CanvasGroup _cg, bool _delay = false) {}
	
	public virtual void ColorTo(RectTransform _rt, bool _delay = false) {}
	
}
