/*
 * Drives UI highlight effects: iTween scale tweens grow a button group or cursor when it becomes
 * active and shrink it back to a scale the caller supplies, and coroutines fade a button group's
 * alpha up or down over frames. Callers should store the object's scale before activating it,
 * because the active tweens multiply whatever scale the object has at call time.
 */
using System.Collections;
using UnityEngine;

public class PlanetButtonAnimations : MonoBehaviour {

	

	/// <summary>
	/// Multiplier applied to the current scale, shared by the button and cursor tweens.
	/// </summary>
	private float ButtonActive_Scale = 1.25f;
	private float ButtonActive_Time = 0.25f;

	private float CursorActive_Time = 0.25f;

	private float ButtonInactive_Alpha = 0.5f;
	private float ButtonActive_Alpha = 1.0f;

	#region ButtonAnimations

	// Enlarge the buttons to indicate the active state
	public void ButtonActive_Animation(GameObject buttonGroup_)
	{
		// The target is the current scale times 1.25, so a scale of (1,1,1) tweens to
		// (1.25,1.25,1.25) over 0.25 seconds.
		iTween.ScaleTo(buttonGroup_, 
						iTween.Hash("name","ButtonActiveAnimation",
							        "scale",buttonGroup_.transform.localScale * ButtonActive_Scale,
									"time",ButtonActive_Time,
							        "easetype","easeInOutQuad",
							        "looptype","none",
							        "ignoretimescale",false)
		);
	}
	
	// Revert them to their original scale when they become inactive again
	public void ButtonInactive_Animation(GameObject buttonGroup_, Vector3 originalScale_)
	{
		iTween.ScaleTo(buttonGroup_, 
		               iTween.Hash("name","ButtonActiveAnimation",
		            		       "scale",originalScale_,
		            			   "time",ButtonActive_Time,
		            		       "easetype","easeInOutQuad",
		            		       "looptype","none",
		            		       "ignoretimescale",false)
		 );
	}

	public void CursorActive_Animation(GameObject cursor_)
	{
		// Ping-pong looping makes the cursor swell and shrink repeatedly instead of stopping at
		// the enlarged size.
		iTween.ScaleTo(cursor_, 
		               iTween.Hash("name","ButtonActiveAnimation",
		            		       "scale",cursor_.transform.localScale * ButtonActive_Scale,
		            			   "time",CursorActive_Time,
		            		       "easetype","easeInOutQuad",
		            		       "looptype","pingpong",
		            		       "ignoretimescale",false)
		 );
	}
	
	public void CursorInactive_Animation(GameObject cursor_, Vector3 originalScale_)
	{
		iTween.ScaleTo(cursor_, 
		               iTween.Hash("name","ButtonActiveAnimation",
		            		       "scale",originalScale_,
		            			   "time",CursorActive_Time,
		            		       "easetype","easeInOutQuad",
		            		       "looptype","none",
		            		       "ignoretimescale",false)
		 );
	}

	/// <summary>
	/// Must be run with StartCoroutine, and the object needs both a CanvasRenderer and a
	/// CanvasGroup.
	/// </summary>
	public IEnumerator ButtonActive_FadeAnimation(GameObject buttonGroup_)
	{
		buttonGroup_.GetComponent<CanvasRenderer>().SetAlpha(ButtonInactive_Alpha);

		// Alpha rises by the frame's delta time each frame, so going from 0.5 to 1 takes about
		// half a second at any frame rate.
		while (buttonGroup_.GetComponent<CanvasGroup>().alpha < ButtonActive_Alpha)
		{
			buttonGroup_.GetComponent<CanvasGroup>().alpha += Time.deltaTime;
			yield return null;
		}
	}
	
	public IEnumerator ButtonInactive_FadeAnimation(GameObject buttonGroup_)
	{
		buttonGroup_.GetComponent<CanvasRenderer>().SetAlpha(ButtonActive_Alpha);
		
		while (buttonGroup_.GetComponent<CanvasGroup>().alpha > ButtonInactive_Alpha)
		{
			// Mirrors the fade-in loop, lowering alpha by delta time until it is at or below 0.5.
			buttonGroup_.GetComponent<CanvasGroup>().alpha -= Time.deltaTime;
			yield return null;
		}
	}


	
	#endregion
}
