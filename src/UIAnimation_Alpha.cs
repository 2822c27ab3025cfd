/*
 * Fades a CanvasGroup's alpha with LeanTween, using inspector-set durations, delays and easing
 * curves. Each override starts one alphaCanvas tween. _delay false starts it at once; _delay true
 * adds the fade-in or fade-out delay. The opaque and transparent variants aim at the inherited 1
 * and 0, while the custom variants aim at fadeInAlpha or fadeOutAlpha, each in the range 0 to 1.
 */
using UnityEngine;

public class UIAnimation_Alpha : UIAnimationBase {

	[Header("FADE IN")]
	public float fadeInTime;
	[Range(0, 1)]
	public float fadeInAlpha;
	public float fadeInDelay;
	public AnimationCurve fadeInCurve;
	
	[Header("FADE OUT")]
	public float fadeOutTime;
	[Range(0, 1)]
	public float fadeOutAlpha;
	public float fadeOutDelay;
	public AnimationCurve fadeOutCurve;
	
	[Header("DEFAULTS")]
	public AnimationCurve opaqueCurve;
	public AnimationCurve transparentCurve;
	
	
	public override void FadeIn_OpaqueAlpha(CanvasGroup _cg, bool _delay = false) {
		if (!_delay) {
			LeanTween.alphaCanvas(_cg, opaque, fadeInTime).setEase(fadeInCurve);
		}
		else {
			// The delayed opaque fade eases with opaqueCurve, while the immediate one uses
			// fadeInCurve.
			LeanTween.alphaCanvas(_cg, opaque, fadeInTime).setEase(opaqueCurve).setDelay(fadeInDelay);
		}
	}
	
	public override void FadeIn_CustomAlpha(CanvasGroup _cg, bool _delay = false) {
		if (!_delay) {
			LeanTween.alphaCanvas(_cg, fadeInAlpha, fadeInTime).setEase(fadeInCurve);
		}
		else {
			LeanTween.alphaCanvas(_cg, fadeInAlpha, fadeInTime).setEase(fadeInCurve).setDelay(fadeInDelay);
		}
	}
	
	public override void FadeOut_TransparentAlpha(CanvasGroup _cg, bool _delay = false) {
		if (!_delay) {
			LeanTween.alphaCanvas(_cg, transparent, fadeOutTime).setEase(fadeOutCurve);
		}
		else {
			// The delayed transparent fade eases with transparentCurve, while the immediate one
			// uses fadeOutCurve.
			LeanTween.alphaCanvas(_cg, transparent, fadeOutTime).setEase(transparentCurve).setDelay(fadeOutDelay);
		}
	}
	
	public override void FadeOut_CustomAlpha(CanvasGroup _cg, bool _delay = false) {
		if (!_delay) {
			LeanTween.alphaCanvas(_cg, fadeOutAlpha, fadeOutTime).setEase(fadeOutCurve);
		}
		else {
			LeanTween.alphaCanvas(_cg, fadeOutAlpha, fadeOutTime).setEase(fadeOutCurve).setDelay(fadeOutDelay);
		}	
	}

}
