/*
 * Drives one player's jump menu: opening and closing it, moving a highlight between planet
 * buttons, and granting or revoking access. Start takes the player index from the HUDController on
 * this object and looks up that player's input, jumping and HUD components, then registers
 * handlers with MenuInput and with PlayerData changes. Opening blocks player input, scales the
 * menu in and locks navigation for 0.5 s before activating the default button. Closing scales the
 * menu out, and PlayGame, run when that animation completes, restores input and hides it.
 * PlayerCanAccessJumpMenu, set from shield and health changes, gates every toggle.
 */
using UnityEngine;
using System.Collections;

// ======= WHAT DOES THIS DO? =======
// Jump menu system stuff goes here.

public class JumpMenuSystem : MonoBehaviour
{
    PlanetJumping s_PlanetJumping;

    PlayerInput s_PlayerInput;
    HUDController s_HUDController;
    int PlayerIndex;

    /// <summary>
    /// Reads and writes the player's PlayerInput.AllowInput directly, and this class keeps no copy
    /// of its own.
    /// </summary>
    public bool AllowPlayerInput
    {
        get { return s_PlayerInput.AllowInput; }
        set { s_PlayerInput.AllowInput = value; }
    } // allows the player to move around or shoot

    [SerializeField]
    GameObject JumpMenu;

    [SerializeField]
    JumpMenu JumpMenuScript;

    [SerializeField]
    bool AllowUnpause = true; // turns ability to exit jump menu on or off

    bool GameIsPaused = false; // currently not used

    private UIAnimations UIAnimation;

    private MenuInput MenuInput; // holds all the actions for input into the menu system
    /// <summary>
    /// Navigation follows this button's Up, Down, Left and Right links, and null makes every move
    /// and select handler do nothing.
    /// </summary>
    private PlanetButton ActiveObject; // the button object thats active

    private bool PlayerCanAccessJumpMenu;
    /// <summary>
    /// Cleared while the menu opens and set again by CallAfterTime after 0.5 s, so stick or d-pad
    /// input during the scale-in cannot move the highlight.
    /// </summary>
    bool CanSwitchActiveObject = true;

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


    // ===== SPECIAL FUNCTIONS =====

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Needs the HUDController on this same object, whose PlayerIndex picks the entry of
        // PlayerData.Players used by the lookups below.
        PlayerIndex = GetComponent<HUDController>().PlayerIndex;

        // =====||=====
        s_PlayerInput = PlayerData.Players[PlayerIndex].GetComponent<PlayerInput>();
        s_PlanetJumping = PlayerData.Players[PlayerIndex].GetComponent<PlanetJumping>();
        s_HUDController = PlayerData.Players[PlayerIndex].GetComponent<PlayerHud>().HudObject.GetComponent<HUDController>();
        // =====||=====

        if (JumpMenu != null)
        {
            // Starting at ScaleOutSize makes the first open grow from nearly zero, the same size a
            // close leaves behind.
            JumpMenu.transform.localScale = ScaleOutSize;
            JumpMenu.SetActive(false);
        }

        PlayerCanAccessJumpMenu = true;

        UIAnimation = gameObject.GetComponent<UIAnimations>();

        MenuInput = gameObject.GetComponent<MenuInput>();
        MenuInput.Subscribe(MenuInputActions.MoveUp, MoveUp);
        MenuInput.Subscribe(MenuInputActions.MoveDown, MoveDown);
        MenuInput.Subscribe(MenuInputActions.MoveLeft, MoveLeft);
        MenuInput.Subscribe(MenuInputActions.MoveRight, MoveRight);
        MenuInput.Subscribe(MenuInputActions.Select, OnSelect);
        MenuInput.Subscribe(MenuInputActions.JumpMenu, AttemptJump);

        // Shield changes can grant or revoke access, while health changes only revoke it at zero.
        PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.Values.Shield, DisableJumpMenuAccess);
        PlayerData.SubscribeToChanges(PlayerIndex, PlayerData.Values.Health, TurnOffJumpMenuAccess);
    }

    private void AttemptJump()
    {
        // The JumpMenu action also needs a B press registered as triggered for this player, and
        // MenuSystem.AllowPlayerInput must be true.
        if (GamePadInput.GetInputTriggered(PlayerIndex, GamePadButton.B))
        {
            if (MenuSystem.AllowPlayerInput)
            {
                ToggleJumpMenu();
            }
        }
    }

    // =====EVENT FUNCTION=====
    private void MoveUp()
    {
        // Either stick past 0.1 or the d-pad counts, so a stick at 0.05 is ignored.
        if (GamePadInput.GetInputActive(PlayerIndex, GamePadStick.LeftVertical, Conditional.Greater, 0.1f) // left stick axis
            || GamePadInput.GetInputActive(PlayerIndex, GamePadStick.RightVertical, Conditional.Greater, 0.1f)
            || GamePadInput.GetInputActive(PlayerIndex, DpadDirection.Up)) // DPad Direction
        {
            // Nothing happens with no active button, no neighbour above, or during the opening
            // lock. The other three directions follow the same pattern.
            if (ActiveObject == null || ActiveObject.UpObject == null || !CanSwitchActiveObject)
            {
                return;
            }

            ActiveObject.OnDeactivate();
            ActiveObject = ActiveObject.UpObject;
            ActiveObject.OnActivate();
            AkSoundEngine.PostEvent("Play_MenuBlip_05", GlobalEmitter.emitter);
        }
    }
    // =====EVENT FUNCTION=====
    private void MoveDown()
    {
        if (GamePadInput.GetInputActive(PlayerIndex, GamePadStick.LeftVertical, Conditional.Less, -0.1f) // left stick axis
            || GamePadInput.GetInputActive(PlayerIndex, GamePadStick.RightVertical, Conditional.Less, -0.1f)
            || GamePadInput.GetInputActive(PlayerIndex, DpadDirection.Down)) // DPad Direction
        {
            if (ActiveObject == null || ActiveObject.DownObject == null || !CanSwitchActiveObject)
            {
                return;
            }

            ActiveObject.OnDeactivate();
            ActiveObject = ActiveObject.DownObject;
            ActiveObject.OnActivate();
            AkSoundEngine.PostEvent("Play_MenuBlip_05", GlobalEmitter.emitter);
        }
    }
    // =====EVENT FUNCTION=====
    private void MoveLeft()
    {
        if (GamePadInput.GetInputActive(PlayerIndex, GamePadStick.LeftHorizontal, Conditional.Less, -0.1f) // left stick axis
            || GamePadInput.GetInputActive(PlayerIndex, GamePadStick.RightHorizontal, Conditional.Less, -0.1f)
            || GamePadInput.GetInputActive(PlayerIndex, DpadDirection.Left)) // DPad Direction
        {
            if (ActiveObject == null || ActiveObject.LeftObject == null || !CanSwitchActiveObject)
            {
                return;
            }

            ActiveObject.OnDeactivate();
            ActiveObject = ActiveObject.LeftObject;
            ActiveObject.OnActivate();
            AkSoundEngine.PostEvent("Play_MenuBlip_05", GlobalEmitter.emitter);
        }
    }
    // =====EVENT FUNCTION=====
    private void MoveRight()
    {
        if (GamePadInput.GetInputActive(PlayerIndex, GamePadStick.LeftHorizontal, Conditional.Greater, 0.1f) // left stick axis
            || GamePadInput.GetInputActive(PlayerIndex, GamePadStick.RightHorizontal, Conditional.Greater, 0.1f)
            || GamePadInput.GetInputActive(PlayerIndex, DpadDirection.Right)) // DPad Direction
        {
            if (ActiveObject == null || ActiveObject.RightObject == null || !CanSwitchActiveObject)
            {
                return;
            }
            ActiveObject.OnDeactivate();
            ActiveObject = ActiveObject.RightObject;
            ActiveObject.OnActivate();
            AkSoundEngine.PostEvent("Play_MenuBlip_05", GlobalEmitter.emitter);
        }
    }
    // =====EVENT FUNCTION=====
    private void OnSelect()
    {
        if (GamePadInput.GetInputActive(PlayerIndex, GamePadButton.A)) // A Button
        {
            if (ActiveObject == null)
            {
                return;
            }
            ActiveObject.OnSelected();

            switch (ActiveObject.Action)
            {
                // Previous is accepted, but this method does nothing for it beyond the OnSelected
                // call above.
                case PlanetButtonActions.Previous:
                    break;
                // Jump to planet
                case PlanetButtonActions.JumpToPlanet:
                    // Input is restored before the toggle, which closes the open menu, and
                    // PlayGame sets it again when the scale-out ends.
                    AllowPlayerInput = true;
                    ToggleJumpMenu(); // jump menu script can access planet jumping to set jump destination
                    break;

                default:
                    Debug.LogError("MenuObjectActions is not a defined enum, please choose a new option.");
                    break;
            }
        }

    }

    public void GoToPrevious()
    {
        ToggleJumpMenu();
    }

    public void ToggleJumpMenu()
    { 
        // A hidden menu opens unless the player is jumping, and a visible menu closes. A missing
        // menu or revoked access plays the invalid-action sound and the cannot-jump HUD animation.
        // A hidden menu during a jump matches neither inner branch, so the press does nothing.
        if (JumpMenu != null && PlayerCanAccessJumpMenu)
        {
            // for pausing the menu, or when the button is Blast Off!
            if (!JumpMenu.activeSelf && !s_PlanetJumping.IsJumping)
            {
                AllowPlayerInput = false;
                ActivateJumpMenu();

                // make sure player can't spam button to glitch the system
                CanSwitchActiveObject = false;

                // reset ActiveObject to make sure the game knows where
                // the Blast Off! planet button is
                ActiveObject = JumpMenu.GetComponent<MenuCanvas>().DefaultPlanetButtonToActivate;

                // wait for time set in the Jump Menu transition before activating the now visible
                // Blast Off! or default button
                StartCoroutine(CallAfterTime(0.5f, ActiveObject.OnActivate));

                AkSoundEngine.PostEvent("Play_PlanetOverlay_Loop", PlayerData.Players[PlayerIndex].gameObject);
            }
            else if (JumpMenu.activeSelf)
            {
                // ActiveObject points at the default button again before closing, and
                // ResetJumpMenu deactivates every button regardless.
                ActiveObject = JumpMenu.GetComponent<MenuCanvas>().DefaultPlanetButtonToActivate;

                DisableJumpMenu();

                AkSoundEngine.PostEvent("Stop_PlanetOverlay_Loop", PlayerData.Players[PlayerIndex].gameObject);
            }
               
        }
        else
        {
            AkSoundEngine.PostEvent("Play_InvalidAction", GlobalEmitter.emitter);
            s_HUDController.AnimateHUD_CannotJump();
        }
    }

    /// <summary>
    /// Navigation is re-enabled before the delegate runs, so the button it activates can be moved
    /// away from right away.
    /// </summary>
    IEnumerator CallAfterTime(float delay, MethodDelegate functionToCall)
    {
        yield return new WaitForSeconds(delay);
        
        CanSwitchActiveObject = true;

        functionToCall();
    }

    public void ActivateJumpMenu()
    {
        // The menu object is activated first so the scale-in from ScaleOutSize to ScaleInSize over
        // 0.25 s can be seen.
        JumpMenu.SetActive(true);
        UIAnimation.ScaleTo(JumpMenu, ScaleInSize, 0.25f, 0f, EaseTypes.easeInOutBounce.ToString(), "none"); // open jump menu

        JumpMenuScript.SCPlanetsIn();
    }

    public void DisableJumpMenu()
    {
        // Names PlayGame with this object as its completion target, so hiding the menu and
        // restoring input wait for the 0.25 s scale-out to finish.
        UIAnimation.ScaleToOnComplete(JumpMenu, ScaleOutSize, 0.25f, "PlayGame", this.gameObject, "void", EaseTypes.easeInOutBounce.ToString(), LoopTypes.none.ToString());

        // The buttons are reset at once, while the menu is still shrinking.
        JumpMenuScript.ResetJumpMenu();        
    }



    public void PlayGame()
    {
        // With AllowUnpause off, the menu stays active at its shrunk scale and player input stays
        // blocked.
        if(!AllowUnpause)
        {
            return;
        }

        // Clearing ActiveObject makes the move and select handlers ignore input until the next
        // open sets it again.
        ActiveObject.OnDeactivate();
        ActiveObject = null;

        AllowPlayerInput = true;
        JumpMenu.SetActive(false);
    }

    private void DisableJumpMenuAccess(float currentValue_, float oldValue_)
    {
        // Only a shield of exactly 100 grants access, so a shield of 99.5 revokes it.
        if (currentValue_ == 100f)
        {
            PlayerCanAccessJumpMenu = true;
        }
        else
        {
			// The menu is closed before the flag is cleared, because ToggleJumpMenu checks the
			// flag and would otherwise take the invalid-action branch and leave the menu open.
			if(JumpMenu.activeSelf == true)
			{
				ToggleJumpMenu();
			}
            PlayerCanAccessJumpMenu = false;
        }
    }

    private void TurnOffJumpMenuAccess(float currentValue_, float oldValue_)
    {
        // Health at exactly 0 revokes access, and any other value leaves the flag as it was, so
        // only a full shield grants access back.
        if (currentValue_ == 0)
        {
            PlayerCanAccessJumpMenu = false;
        }
    }
}
