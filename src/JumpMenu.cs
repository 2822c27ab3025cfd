using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ======= WHAT DOES THIS DO? =======
// Jump menu controller. Triggers the planet jumping and manages UI appearance.

public class JumpMenu : MonoBehaviour
{
    // ======= MEMBER VARIABLES =======
    [SerializeField]
    HUDController HUDController;

    Color PlayerJumpMenuColor;

    [SerializeField]
    JumpMenuSystem JumpMenuSystem;
    UIAnimations UIAnimation;

    [SerializeField]
    GameObject JumpMenuObject;

    Image JumpMenuBackground;
    Image JumpMenuBorder;

    Vector3 CenterPos = new Vector3(0.5f, 0.5f, 0f); 
    Vector3 ExitPos = new Vector3(0f, -500f, 0f);

    [SerializeField]
    float InTime = .75f;
    [SerializeField]
    Vector3 ScaleInSize = new Vector3(1f, 1f, 1f);

    [SerializeField]
    float OutTime = .25f;
    [SerializeField]
    Vector3 ScaleOutSize = new Vector3(.01f, .01f, 1f);

    [SerializeField]
    CanvasGroup AllPlanetButtons;
    public float CloseJumpMenuDelay = 1.25f;

    // ======= SPECIAL FUNCTIONS =======

    // Use this for initialization
    void Start()
    {
        UIAnimation = GetComponent<UIAnimations>();
        // The background takes this player's HUD colour, so each player's jump menu matches their
        // HUD.
        PlayerJumpMenuColor = HUDController.PlayerColor;

        JumpMenuBackground = GetComponent<Image>();
        // Needs a child named "BordersImage" with an Image, or GetComponent is called on a null
        // Transform.
        JumpMenuBorder = transform.Find("BordersImage").GetComponent<Image>();

        SetJumpMenuColor(PlayerJumpMenuColor);
    }

    void SetJumpMenuColor(Color color_)
    {
        JumpMenuBackground.color = color_;
    }

    /// <summary>
    /// planetIndex_ goes unchanged to StartJump for the player at HUDController.PlayerIndex. The
    /// menu is closed CloseJumpMenuDelay seconds later (1.25 by default).
    /// </summary>
    public void JumpToPlanet(int planetIndex_)
    {
		// Trigger jump
		PlayerData.Players[HUDController.PlayerIndex].GetComponent<PlanetJumping>().StartJump(planetIndex_);
        StartCoroutine(FadeOutAllPlanetButtons());

        HUDController.UpdateJumpText("Blast Off!");

        StartCoroutine(DelayBeforeClosingJumpMenu(CloseJumpMenuDelay));
    }

    IEnumerator FadeOutAllPlanetButtons()
    {
        AllPlanetButtons.GetComponent<CanvasRenderer>().SetAlpha(1f);

		// Each frame lowers alpha by deltaTime/0.75. With a deltaTime of 0.016 that is about 0.021
		// per frame, so about 47 frames (0.75 s) reach zero.
		while(AllPlanetButtons.alpha > 0f)
		{
			AllPlanetButtons.alpha -= Time.deltaTime/0.75f;
			yield return null;
		}
    }

    IEnumerator DelayBeforeClosingJumpMenu(float delay_)
    {
        yield return new WaitForSeconds(delay_);

        JumpMenuSystem.ToggleJumpMenu();
    }

    /// <summary>
    /// Puts every planet button back to its original scale and deactivated state, then reactivates
    /// the default button, so the next opening starts from the same layout.
    /// </summary>
    public void ResetJumpMenu()
    {
        // set the canvas renderer alpha and the group alpha back to normal
        AllPlanetButtons.GetComponent<CanvasRenderer>().SetAlpha(1f);
        AllPlanetButtons.GetComponent<CanvasGroup>().alpha = 0.5f;

        // grab all the planet buttons
        PlanetButton[] planetButtons = AllPlanetButtons.GetComponentsInChildren<PlanetButton>();

        // loop through each button
        foreach (PlanetButton planetButton in planetButtons)
        {
            // reset the planet buttons back to their original position
            planetButton.OnDeactivate();
            planetButton.transform.localScale = planetButton.Button_OriginalScale;
            // and to the inactive alpha, since the fade stops when the menu is hidden
            planetButton.GetComponent<CanvasGroup>().alpha = 0.5f;

            // reset the button cursor scale back to original
            planetButton.gameObject.transform.Find("SelectedCursor").gameObject.transform.localScale = planetButton.SelectedCursorOriginalScale;
        }

        // set the default active button back to default - Blast Off!
        MenuCanvas canvas = GetComponent<MenuCanvas>(); // get menu canvas script to set PlanetButtonToActivate
        // Needs a MenuCanvas on this same object.
        canvas.DefaultPlanetButtonToActivate.GetComponent<PlanetButton>().OnActivate();
    }

    public void SCPlanetsIn() // scale in all the planets
    {
        StartCoroutine(AnimatePlanetsIn());
    }

    IEnumerator AnimatePlanetsIn()
    {
        // The alpha is set to 1 inside the loop, so the loop ends on the check after the first
        // yield.
        while (AllPlanetButtons.alpha < 1)
        {
            AllPlanetButtons.alpha = 1;
            yield return null;
        }
    }
	
}
