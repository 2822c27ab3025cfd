/*
 * Walks one player through a fixed sequence of control prompts on that player's HUD. Update marks
 * each objective as met as soon as the matching input appears, and the flags are never cleared.
 * NextMessage picks the first unmet objective in enum order and starts its coroutine. That
 * coroutine shows the prompt, waits frame by frame until the flag or Disabled is set, shrinks the
 * text and calls NextMessage again, so one prompt chain runs at a time. Objectives met before
 * their turn are skipped, and the chain ends with the timed interact and closing messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TutorialLogic : MonoBehaviour
{
    /// <summary>
    /// Static, so it applies to every player's tutorial; checked when choosing a prompt and on
    /// every frame while a prompt waits.
    /// </summary>
    public static bool Disabled = false;

    private enum TUTORIAL_OBJECTIVES
    {
        START,
        MOVEMENT,
        JUMP,
        LOOK,
        ZOOM,
        SHOOT,
        SWITCH,
        PLANET_TRANS,
        INTERACT,
        PAUSE,
        END
    }


    private Player player;

    private PlayerInput PlayerInput;

    private TutorialText TutorialText;
    private Text TutorialDisplayText;

    /// <summary>
    /// Completion flag for each objective from MOVEMENT through PAUSE.
    /// </summary>
    private Dictionary<TUTORIAL_OBJECTIVES, bool> Objectives;

	// Use this for initialization
	void Start ()
    {
        player = GetComponent<Player>();
        PlayerInput = GetComponent<PlayerInput>();
        // Needs PlayerHud.HudObject already set, which AddPlayer does right after instantiating
        // the player, before this Start runs.
        TutorialText = GetComponent<PlayerHud>().HudObject.GetComponentInChildren<TutorialText>();
        TutorialDisplayText = TutorialText.GetComponentInChildren<Text>();

        // Setup Objectives
        Objectives = new Dictionary<TUTORIAL_OBJECTIVES, bool>();
        // Starts at 1 and stops before END, so START and END get no entry, leaving nine
        // objectives.
        for (int i = 1; i < (int)TUTORIAL_OBJECTIVES.END; i++)
        {
            Objectives.Add((TUTORIAL_OBJECTIVES)i, false);
        }

        StartCoroutine(WaitAtStart());
    }

    IEnumerator WaitAtStart()
    {
        // The first prompt appears five seconds after Start.
        yield return new WaitForSeconds(5.0f);
        NextMessage();
    }

	// Update is called once per frame
	void Update ()
    {
	    if (PlayerInput.Movement != Vector3.zero) Objectives[TUTORIAL_OBJECTIVES.MOVEMENT] = true;
        if (PlayerInput.Jump) Objectives[TUTORIAL_OBJECTIVES.JUMP] = true;
        if (PlayerInput.Look != Vector2.zero) Objectives[TUTORIAL_OBJECTIVES.LOOK] = true;
        if (PlayerInput.ChangeCamZoomState) Objectives[TUTORIAL_OBJECTIVES.ZOOM] = true;
        if (PlayerInput.Shoot) Objectives[TUTORIAL_OBJECTIVES.SHOOT] = true;
        // Weapon switch and planet travel are read from the gamepad by this player's index rather
        // than from PlayerInput.
        if (GamePadInput.GetInputTriggered(player.PlayerIndex, GamePadButton.Y)) Objectives[TUTORIAL_OBJECTIVES.SWITCH] = true;
        if (GamePadInput.GetInputTriggered(player.PlayerIndex, GamePadButton.B)) Objectives[TUTORIAL_OBJECTIVES.PLANET_TRANS] = true;
    }

    private void NextMessage()
    {
        if (Disabled) return;

        // INTERACT and PAUSE are never flagged by Update, so once the first seven are met the loop
        // reaches INTERACT; PAUSE has no case and is never shown.
        for (int i = 1; i < (int)TUTORIAL_OBJECTIVES.END; i++)
        {
            if (!Objectives[(TUTORIAL_OBJECTIVES)i])
            {
                switch ((TUTORIAL_OBJECTIVES)i)
                {
                    case TUTORIAL_OBJECTIVES.MOVEMENT:
                        StartCoroutine(UntilMovement());
                        // Returns after starting one coroutine so only one prompt is active; that
                        // coroutine calls NextMessage again when done.
                        return;
                    case TUTORIAL_OBJECTIVES.JUMP:
                        StartCoroutine(UntilJump());
                        return;
                    case TUTORIAL_OBJECTIVES.LOOK:
                        StartCoroutine(UntilLook());
                        return;
                    case TUTORIAL_OBJECTIVES.ZOOM:
                        StartCoroutine(UntilZoom());
                        return;
                    case TUTORIAL_OBJECTIVES.SHOOT:
                        StartCoroutine(UntilShoot());
                        return;
                    case TUTORIAL_OBJECTIVES.SWITCH:
                        StartCoroutine(UntilWeaponSwitch());
                        return;
                    case TUTORIAL_OBJECTIVES.PLANET_TRANS:
                        StartCoroutine(UntilPlanetTrans());
                        return;
                    case TUTORIAL_OBJECTIVES.INTERACT:
                        StartCoroutine(ShowInteract());
                        return;
                }
            }
        }
    }

    IEnumerator UntilMovement()
    {
        // One-second gap after the previous prompt started shrinking.
        yield return new WaitForSeconds(1.0f);
        bool Complete = false;

        TutorialDisplayText.text = "Use the left stick to move";
        TutorialText.Play();

        while (!Complete)
        {
            // Setting Disabled also ends the wait; NextMessage then returns at once, so the chain
            // stops after this text shrinks.
            Complete = Disabled;

            if (Objectives[TUTORIAL_OBJECTIVES.MOVEMENT])
            {
                Complete = true;
            }

            // Waits one frame between checks, so a flag set by Update on a later frame ends the
            // loop.
            yield return null;
        }

        TutorialText.Resume();

        NextMessage();
    }

    /// <summary>
    /// Same pattern as UntilMovement for the jump flag; the coroutines that follow differ only in
    /// their text and flag.
    /// </summary>
    IEnumerator UntilJump()
    {
        yield return new WaitForSeconds(1.0f);
        bool Complete = false;

        TutorialDisplayText.text = "Press A to jump";
        TutorialText.Play();

        while (!Complete)
        {
            Complete = Disabled;

            if (Objectives[TUTORIAL_OBJECTIVES.JUMP])
            {
                Complete = true;
            }

            yield return null;
        }

        TutorialText.Resume();

        NextMessage();
    }

    IEnumerator UntilLook()
    {
        yield return new WaitForSeconds(1.0f);
        bool Complete = false;

        TutorialDisplayText.text = "Use the right stick to look around";
        TutorialText.Play();

        while (!Complete)
        {
            Complete = Disabled;

            if (Objectives[TUTORIAL_OBJECTIVES.LOOK])
            {
                Complete = true;
            }

            yield return null;
        }

        TutorialText.Resume();

        NextMessage();
    }

    IEnumerator UntilZoom()
    {
        yield return new WaitForSeconds(1.0f);
        bool Complete = false;

        TutorialDisplayText.text = "Press the right stick in to zoom out";
        TutorialText.Play();

        while (!Complete)
        {
            Complete = Disabled;

            if (Objectives[TUTORIAL_OBJECTIVES.ZOOM])
            {
                Complete = true;
            }

            yield return null;
        }

        TutorialText.Resume();

        NextMessage();
    }

    IEnumerator UntilShoot()
    {
        yield return new WaitForSeconds(1.0f);
        bool Complete = false;

        TutorialDisplayText.text = "Use the right trigger to shoot your weapon";
        TutorialText.Play();

        while (!Complete)
        {
            Complete = Disabled;

            if (Objectives[TUTORIAL_OBJECTIVES.SHOOT])
            {
                Complete = true;
            }

            yield return null;
        }

        TutorialText.Resume();

        NextMessage();
    }

    IEnumerator UntilWeaponSwitch()
    {
        yield return new WaitForSeconds(1.0f);
        bool Complete = false;

        TutorialDisplayText.text = "Press the Y button to switch your weapon";
        TutorialText.Play();

        while (!Complete)
        {
            Complete = Disabled;

            if (Objectives[TUTORIAL_OBJECTIVES.SWITCH])
            {
                Complete = true;
            }

            yield return null;
        }

        TutorialText.Resume();

        NextMessage();
    }

    IEnumerator UntilPlanetTrans()
    {
        yield return new WaitForSeconds(1.0f);
        bool Complete = false;

        TutorialDisplayText.text = "Press the B button to travel to another planet";
        TutorialText.Play();

        while (!Complete)
        {
            Complete = Disabled;

            if (Objectives[TUTORIAL_OBJECTIVES.PLANET_TRANS])
            {
                Complete = true;
            }

            yield return null;
        }

        TutorialText.Resume();

        NextMessage();
    }

    /// <summary>
    /// Last step: shows two messages for five seconds each and does not call NextMessage, so
    /// nothing follows; it does not check Disabled.
    /// </summary>
    IEnumerator ShowInteract()
    {   
        TutorialDisplayText.text = "Press X on dead players to revive them";
        TutorialText.Play();
        yield return new WaitForSeconds(5.0f);
        TutorialText.Resume();
        yield return new WaitForSeconds(1.0f);

        TutorialDisplayText.text = "Have fun and happy hunting!";
        TutorialText.Play();
        yield return new WaitForSeconds(5.0f);
        TutorialText.Resume();
    }
}
