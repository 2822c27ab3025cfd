/*
 * After TimeBeforeStart seconds, drives the alpha of this GameObject's Graphic along FlashCurve
 * over FlashDuration, keeping its RGB.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOnCurve : MonoBehaviour {
    public AnimationCurve FlashCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float FlashDuration = 1f;
    public float TimeBeforeStart;
    private float Timer;

    private Graphic Image;
	// Use this for initialization
	void Start () {
        Image = GetComponent<Graphic>();
	}
	
	// Update is called once per frame
	void Update () {

        TimeBeforeStart -= Time.deltaTime;

        if (TimeBeforeStart <= 0)
        {
            Timer += Time.deltaTime;
            // With the default curve and FlashDuration 1, half a second after starting the alpha
            // is 0.5.
            float newAlpha = FlashCurve.Evaluate(Timer / FlashDuration);
            Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, newAlpha);
        }
	}
}
