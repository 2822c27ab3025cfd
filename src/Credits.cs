/*
 * Scrolls a credits panel from below the screen to above it when the credits button is selected,
 * and sends it back down when the back button is selected. Each roll or reset first cancels
 * running tweens on the group so moves never overlap, and both ignore time scale, so they still
 * play when time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour {
    [SerializeField] private MenuObject creditsButton;
    [SerializeField] private MenuObject backButton;
    [SerializeField] private GameObject creditsGroup;
    private RectTransform rt;
    private Vector3 creditsGroup_originalPos;
    [SerializeField] private Image fadeOverlay;

    public float time = 15f;

    private Vector3 topPos;
    private Vector3 botPos;
    [Range(0, 1)]
    public float fadeAlpha = 0.75f;

    public float fadeTime = 0.25f;

    public float extraOffset = 300;

    void Awake()
    {
        rt = creditsGroup.GetComponent<RectTransform>();
        // Positions are fixed in Awake from the screen height; for example, a height of 1080 with
        // offset 300 gives 1380 and -1380.
        topPos = new Vector3( 0 , Screen.height + extraOffset , 0); 
        botPos = new Vector3(0,-Screen.height - extraOffset,0);

    }

    void Start()
    {
        creditsButton.Subscribe( MenuObject.ActivationState.Selected , RollCredits);
        backButton.Subscribe(MenuObject.ActivationState.Selected, ResetCredits);
        ResetCredits();
    }

    public void RollCredits()
    {
        if (fadeOverlay != null)
        {
            fadeOverlay.CrossFadeAlpha( fadeAlpha, fadeTime, true );
        }
        
        LeanTween.cancel(creditsGroup);
        
        rt.localPosition = botPos;
        LeanTween.move(rt, topPos, time).setIgnoreTimeScale(true);
    }

    public void ResetCredits()
    {
        if (fadeOverlay != null)
        {
            fadeOverlay.CrossFadeAlpha(0, 0, true);
        }
        LeanTween.cancel(creditsGroup);
        LeanTween.move(rt, botPos , 0.1f).setIgnoreTimeScale(true);
        }
    }
