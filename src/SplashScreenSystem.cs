/*
 * Shows a series of splash sprites on one UI image and then loads the menu scene. Each sprite
 * fades in, holds, fades out and grows slowly the whole time. Awake caches the splash object's
 * Image, RectTransform and CanvasGroup. Start shows the first sprite at zero alpha and begins the
 * chain, and from then on LeanTween completion callbacks drive it: fade in, a delayed fade out,
 * then a check that either queues the next sprite through a coroutine or loads the menu. Update
 * lets any key skip straight to the menu once the minimum display time has passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreenSystem : MonoBehaviour {

    [Header("SPLASH ANIMATION")]
    public GameObject splash;
    public Sprite[] splashArray;
    public float scale;
    public float fadeTime;
    public float displayTime;
    public float delayBetweenSplashes;

    [Header("INFO TEXT")]
    public Text infoText;
    public string[] infoArray;

    [Header("MINIMUM DISPLAY TIME")]
    public float minimumDisplayTime = 3;

    [Header("NEXT SCENE TO LOAD")]
    public string menuScene;

    /// <summary>
    /// Captured in Start so that every splash starts growing from the same size.
    /// </summary>
    Vector3 splash_originalScale;
    int currentSplash;
    int totalSplash;
    float timer;
    Image splashImage;
    RectTransform splashRT;
    CanvasGroup splashCG;

    void Awake()
    {
        if (splash == null)
                Debug.LogWarning("SplashScreenImage is not set, please set GameObject in Inspector");
        else
        {
            splashImage = splash.GetComponent<Image>();
            splashRT = splash.GetComponent<RectTransform>();
            splashCG = splash.GetComponent<CanvasGroup>();
        }
    }

    void Start()
    {
        // initialize
        timer = 0;
        currentSplash = 0;
        splash_originalScale = splash.transform.localScale;
        totalSplash = splashArray.Length;
        splashImage.sprite = splashArray[0];
        splashCG.alpha = 0;

        // animate splash screen
        AnimateFadeIn();
    }

    void Update()
    {
        // The timer counts from the first frame. With minimumDisplayTime 3, any key pressed during
        // the first 3 seconds is ignored.
        timer += Time.deltaTime;

        if (timer > minimumDisplayTime)
        {
            if (Input.anyKeyDown)
                SceneManager.LoadScene(menuScene);
        }
    }



    void AnimateFadeIn()
    {
        // start growing animation / fading in
        LeanTween.scale(splashRT, (splash.transform.localScale * scale), (displayTime + (fadeTime*3f)));
        LeanTween.alphaCanvas(splashCG, 1, fadeTime).setOnComplete(AnimateFadeOut);
    }

    void AnimateFadeOut()
    {
        // start fading out
        LeanTween.alphaCanvas(splashCG, 0f, fadeTime).setDelay(fadeTime+displayTime).setOnComplete(EvaluateSplashScreensRemaining);
    }

    void EvaluateSplashScreensRemaining()
    {
        currentSplash++;

        // if there are still splash screens left
        if (currentSplash < totalSplash)
        {
            // delay the few seconds to give a chance to marvel at the glory
            StartCoroutine(ResetSplashScreen());

            // reset to next splash
            splashImage.sprite = splashArray[currentSplash];
            // infoArray needs an entry for every index from 1 up to splashArray.Length - 1.
            infoText.text = infoArray[currentSplash];
        }
        // no more splashscreens, proceed to next scene/menu
        else
        {
            SceneManager.LoadScene(menuScene);
        }
    }

    IEnumerator ResetSplashScreen()
    {
        // The image stays at alpha 0 during the wait, so the sprite swapped in before the wait is
        // not yet visible.
        yield return new WaitForSeconds(delayBetweenSplashes);
        
        // reset splash
        splash.transform.localScale = splash_originalScale;
        splashCG.alpha = 0;

        // recall to animation to next splash
        AnimateFadeIn();
    }

}
