/*
 * Blinks an image on and off every BlinkTime seconds. It uses unscaled time, so it keeps blinking
 * while the game is paused with timeScale 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseDotBlinker : MonoBehaviour {
    [SerializeField]
    Image PauseDotImage;
    float Timer;
    public float BlinkTime = 0.75f;
    // Use this for initialization
    void Start ()
    {
        Timer = 0.0f;
        PauseDotImage.enabled = true;
	}

    // Update is called once per frame
    void Update ()
    {
        if (Timer > BlinkTime)
        {
            PauseDotImage.enabled = !PauseDotImage.enabled;
            Timer = 0.0f;
        }
        Timer += Time.unscaledDeltaTime;
	}
}
