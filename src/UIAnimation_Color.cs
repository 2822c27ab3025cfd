/*
 * Tweens a RectTransform's colour to customColor over time seconds, eased by colorCurve. With
 * _delay it first waits delayTime.
 */
using UnityEngine;

public class UIAnimation_Color : UIAnimationBase {
	
	[Header("COLOR")]
	public Color customColor;
	public float time;
	public float delayTime;
	public AnimationCurve colorCurve;
	
	public override void ColorTo(RectTransform _rt, bool _delay = false) {
		if (!_delay) {
			LeanTween.color(_rt, customColor, time).setEase(colorCurve);
		}
		else {
			LeanTween.color(_rt, customColor, time).setEase(colorCurve).setDelay(delayTime);
		}
	}

}
