/*
 * Turns keyboard and XInput gamepad state into the Movement, Look, Shoot, Jump, Interact and
 * ChangeCamZoomState values of InputBase once per frame, and drives controller rumble. Update
 * first snapshots this frame's and last frame's pad state and returns early until PlayerIndexSet
 * is true. It then runs a block of cheat shortcuts, each bound to a keypad key or to the left
 * trigger held with a d-pad or button press. After that, one of four branches fills the inputs:
 * random input, full input, look-only, or everything reset. VibrateController stores a strength
 * and a duration, and UpdateVibration counts the duration down each unpaused frame and sends the
 * strength to the pad.
 */
using System;
using UnityEngine;
using XInputDotNetPure;
using Random = UnityEngine.Random;

public class PlayerInput : InputBase
{
    [SerializeField]
    public bool AllowMouseInput = true; // Allow or disallow input from the mouse
    [SerializeField]
    private bool InvertLook;

    [SerializeField]
    public Vector2 MouseSensitivity = Vector2.one;

    // A whole crap ton of keys (could use a tutorial for this)
    [SerializeField]
    private KeyCode MoveForwardKey = KeyCode.W;
    [SerializeField]
    private KeyCode MoveBackwardKey = KeyCode.S;
    [SerializeField]
    private KeyCode MoveLeftKey = KeyCode.A;
    [SerializeField]
    private KeyCode MoveRightKey = KeyCode.D;
    [SerializeField]
    private KeyCode LookLeftKey = KeyCode.RightArrow;
    [SerializeField]
    private KeyCode LookRightKey = KeyCode.LeftArrow;
    [SerializeField]
    private KeyCode ShootKey = KeyCode.F;
    [SerializeField]
    private KeyCode JumpKey = KeyCode.Space;
    [SerializeField]
    private KeyCode InteractKey = KeyCode.E;
    [SerializeField]
    private KeyCode ChangeCamZoomStateKey = KeyCode.C;

    [HideInInspector]
    public bool JumpMenu;

    /// <summary>
    /// Seconds since random input last picked new values. Starting at 3 makes the first random
    /// frame pick at once, because the refresh happens when this reaches 3.
    /// </summary>
    private float LastInputUpdate = 3f;

    private Player Player;

    public bool AllowInput = true; // Allow or disallow all input
    public bool AllowOnlyLook = true; // Allow or disallow this player object to make it's camera look around
    /// <summary>
    /// Static, so every PlayerInput shares one array, and each instance's Start replaces it with
    /// four true entries.
    /// </summary>
    private static bool[] GamePadIsAvailable = { true, true, true, true };
    public bool PlayerIndexSet = false;
    public PlayerIndex PlayerIndex;
    /// <summary>
    /// This frame's and the previous frame's pad snapshots. Comparing the two gives
    /// press-this-frame detection, as UpdateChangeCamZoomStateInput does for the right stick.
    /// </summary>
    private GamePadState State;
    private GamePadState StateLastFrame;

    private AnimationCurve VibrationDropoffCurve = AnimationCurve.Linear(0, 0, 1, 1);
    /// <summary>
    /// Each motor has a strength in 0..1 and seconds left. VibrateController sets them and
    /// UpdateVibration counts them down.
    /// </summary>
    private float VibrationLeftIntensity;
    private float VibrationLeftTime;
    private float VibrationRightIntensity;
    private float VibrationRightTime;
    /// <summary>
    /// Toggled by the keypad Enter cheat. While it is true, Update feeds random values instead of
    /// real input.
    /// </summary>
    private bool RandomInput;
    /// <summary>
    /// The weapon the god-mode cheat equips when it is turned on.
    /// </summary>
    public GameObject CheatWeapon;
    private string Status;
    private bool ShowPosition;


    void Start()
    {
        // Update reads Player.PlayerIndex for every cheat shortcut, so this object needs a Player
        // component.
        Player = GetComponent<Player>();

        AllowInput = true;
        // The field starts as true but is cleared here, so full input is live from the first frame
        // unless something else sets it again.
        AllowOnlyLook = false;
        GamePadIsAvailable = new[] { true, true, true, true };

    }

    private void Update()
    {

        // State is read before the PlayerIndexSet check so StateLastFrame stays exactly one frame
        // behind. Until the index is set, the pad at the default index is polled but ignored.
        StateLastFrame = State;
        State = GamePad.GetState(PlayerIndex);
        if (!PlayerIndexSet) { return; }

        // Rumble is zeroed while the game is paused, and UpdateVibration further down waits for
        // the game to resume, which starts what is left of the rumble again.
        if (Time.timeScale == 0)
        {
            GamePad.SetVibration(PlayerIndex, 0f, 0f);
        }




        ///////////////////////////////////////////////////////////////////
        //          CHEEEEAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAATS           ///
        ///////////////////////////////////////////////////////////////////

        // keypad 0 - god mode / cheat weapon
        if (Input.GetKeyDown(KeyCode.Keypad0) || (GamePadInput.GetInputActive(Player.PlayerIndex, GamePadTrigger.Left, Conditional.Greater, 0.1f) && GamePadInput.GetInputTriggered(Player.PlayerIndex, DpadDirection.Down)))
        {
            // Keypad 0, or left trigger above 0.1 with d-pad down, toggles god mode. Turning it
            // off restores the UpgradeManager's starting weapon and turning it on equips
            // CheatWeapon. The weapon name stored in PlayerData changes to match.
            if (transform.root.GetComponent<Health>().GodMode)
            {
                transform.root.GetComponent<Health>().GodMode = false;
                GameObject StartingWeapon = GameObject.Find("UpgradeManager").GetComponent<UpgradeManager>().StartingWeapon;
                transform.root.FindChild("GunRotator").FindChild("GunObject").GetComponent<WeaponV2>().ChangeWeapon(StartingWeapon);
                PlayerData.SetInfo(Player.PlayerIndex, PlayerData.StringValues.WeaponName, "Pistol");
                AkSoundEngine.PostEvent("Play_MenuBlip_08", GlobalEmitter.emitter);
            }
            else
            {
                transform.root.GetComponent<Health>().GodMode = true;
                transform.root.FindChild("GunRotator").FindChild("GunObject").GetComponent<WeaponV2>().ChangeWeapon(CheatWeapon);
                PlayerData.SetInfo(Player.PlayerIndex, PlayerData.StringValues.WeaponName, "God mode");
                AkSoundEngine.PostEvent("Play_MenuBlip_08", GlobalEmitter.emitter);
            }

        }
        // keypad 1 - kill enemies on current planet
        if (Input.GetKeyDown(KeyCode.Keypad1) || (GamePadInput.GetInputActive(Player.PlayerIndex, GamePadTrigger.Left, Conditional.Greater, 0.1f) && GamePadInput.GetInputTriggered(Player.PlayerIndex, DpadDirection.Left)))
        {
            // If this player's current planet is already cleared, every uncleared planet is
            // cleared instead; otherwise only the current one is. planetsCleared is indexed by
            // PlanetID and must line up with planetObjects.
            if(PlanetData.planetsCleared[transform.root.GetComponent<RespectPlanet>().Planet.GetComponent<PopulatePlanet>().PlanetID])
            {
                for (int i = 0; i < PlanetData.planetsCleared.Count; i++)
                {
                    if(!PlanetData.planetsCleared[i])
                    {
                        PlanetData.planetObjects[i].GetComponent<PopulatePlanet>().ClearEnemies();
                    }
                }
            }
            else
            {
                transform.root.GetComponent<RespectPlanet>().Planet.GetComponent<PopulatePlanet>().ClearEnemies();
            }
        }
        // keypad 2 - revive players
        if (Input.GetKeyDown(KeyCode.Keypad2) || (GamePadInput.GetInputActive(Player.PlayerIndex, GamePadTrigger.Left, Conditional.Greater, 0.1f) && GamePadInput.GetInputTriggered(Player.PlayerIndex, DpadDirection.Up)))
        {
            // A living player revives every dead player among the four slots, while a dead player
            // revives only itself. Empty slots are skipped.
            if (!transform.root.GetComponent<Health>().IsDead)
            {
                for (int i = 0; i < 4; i++)
                {
                    if(PlayerData.Players[i]!=null)
                    {
                        if(PlayerData.PlayerDead[i])
                        {
                            PlayerData.Players[i].transform.root.GetComponent<Health>().Revive();
                        }
                    }
                }
            }
            else
            {
                transform.root.GetComponent<Health>().Revive();
            }
        }
        // keypad plus or minus - +- loot
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            // Plus adds 100 loot and minus takes 100. On the pad only adding is mapped, as left
            // trigger with d-pad right. The else chain lets only one of these three apply per
            // frame.
            PlayerData.IncreaseInfo(Player.PlayerIndex, PlayerData.Values.Loot, 100);
        }
        else if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            PlayerData.IncreaseInfo(Player.PlayerIndex, PlayerData.Values.Loot, -100);
        }
        else if(GamePadInput.GetInputActive(Player.PlayerIndex, GamePadTrigger.Left, Conditional.Greater, 0.1f) && GamePadInput.GetInputTriggered(Player.PlayerIndex, DpadDirection.Right))
        {
            PlayerData.IncreaseInfo(Player.PlayerIndex, PlayerData.Values.Loot, 100);
        }
        // keypad 3 - kill players (not perma)
        if (Input.GetKeyDown(KeyCode.Keypad3) || (GamePadInput.GetInputActive(Player.PlayerIndex, GamePadTrigger.Left, Conditional.Greater, 0.1f) && GamePadInput.GetInputTriggered(Player.PlayerIndex, GamePadButton.Back)))
        {
            // This mirrors the revive cheat: a dead player deals 9999 damage to every living
            // player, and a living player deals it only to itself.
            if (transform.root.GetComponent<Health>().IsDead)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (PlayerData.Players[i] != null)
                    {
                        if(!PlayerData.PlayerDead[i])
                        PlayerData.Players[i].transform.root.GetComponent<Health>().DecreaseHealth(9999f);
                    }
                }
            }
            else
            {
                transform.root.GetComponent<Health>().DecreaseHealth(9999f);
            }
        }
        // keypad enter - random input
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || (GamePadInput.GetInputActive(Player.PlayerIndex, GamePadTrigger.Left, Conditional.Greater, 0.1f) && GamePadInput.GetInputTriggered(Player.PlayerIndex, GamePadButton.LeftStick)))
        {
            RandomInput = !RandomInput;
        }


        // Both exits of this branch return, so the vibration update at the end of Update does not
        // run while random input is on.
        if (RandomInput)
        {
            // Jump is re-rolled every frame with about a 0.1% chance. The other values are only
            // re-rolled once every 3 seconds.
            Jump = Random.value > 0.999f;
            LastInputUpdate += Time.deltaTime;

            if (LastInputUpdate < 3f)
                return;

            Movement = Random.onUnitSphere;
            Look = Random.onUnitSphere;
            // Shoot and Interact are each a coin flip, because the int overload of Random.Range(0,
            // 2) excludes the upper bound and returns only 0 or 1.
            Shoot = Convert.ToBoolean(Random.Range(0, 2));
            LastInputUpdate = 0;
            Interact = Convert.ToBoolean(Random.Range(0, 2));
            return;
        }
        else if (AllowInput && !AllowOnlyLook && MenuSystem.AllowPlayerInput)
        {
            UpdateMovementInput();
            UpdateLookInput();
            UpdateShootInput();
            UpdateJumpInput();
            UpdateInteractInput();
            UpdateChangeCamZoomStateInput();
        }
        // If we are only allowing looking, just update that
        else if (AllowOnlyLook)
        {
            // Clearing first keeps a held move, shoot or jump from staying set once input drops to
            // look-only.
            this.ResetAll();
            UpdateLookInput();
            UpdateChangeCamZoomStateInput();
        }
        else
        {
            this.ResetAll();
        }

        // This is skipped while paused, so the remaining rumble time is not spent during the
        // pause.
        if (State.IsConnected && PlayerIndexSet && Time.timeScale != 0)
        {
            UpdateVibration();
        }
    }

    /// <summary>
    /// Clears every action value except Look. The look-only branch refreshes Look itself, and the
    /// fully blocked branch leaves Look at its last value.
    /// </summary>
    private void ResetAll()
    {
        Movement = Vector2.zero;
        Shoot = false;
        Jump = false;
        Interact = false;
        ChangeCamZoomState = false;
    }

    /// <summary>
    /// Adds the left stick to the movement keys on each axis and clamps each axis to -1..1. Each
    /// key counts as 0 or 1, so opposite keys cancel out. For example, stick x 0.6 plus the right
    /// key gives 1.6, which clamps to 1, and a diagonal key pair gives (1, 1), which is not
    /// normalized.
    /// </summary>
    private void UpdateMovementInput()
    {
        // Controller input
        Vector2 ControllerMove = Vector2.zero;

        // Only check if the controller is connected
        if (State.IsConnected && PlayerIndexSet)
        {
            ControllerMove = new Vector2(State.ThumbSticks.Left.X, State.ThumbSticks.Left.Y);
        }

        // Keyboard input
        float x = Convert.ToSingle(Input.GetKey(MoveRightKey)) - Convert.ToSingle(Input.GetKey(MoveLeftKey));
        float y = Convert.ToSingle(Input.GetKey(MoveForwardKey)) - Convert.ToSingle(Input.GetKey(MoveBackwardKey));
        Vector2 KeyboardMove = new Vector2(x, y);


        // Combine them
        Movement = new Vector2(Mathf.Clamp(ControllerMove.x + KeyboardMove.x, -1f, 1f), Mathf.Clamp(ControllerMove.y + KeyboardMove.y, -1f, 1f));

    }

    /// <summary>
    /// Uses the same sum-and-clamp as movement, with the right stick and the look keys as sources;
    /// the keys only feed x.
    /// </summary>
    private void UpdateLookInput()
    {

        // Controller input
        Vector2 ControllerLook = Vector2.zero;

        // Only check if the controller is connected
        if (State.IsConnected && PlayerIndexSet)
        {
            ControllerLook = new Vector2(State.ThumbSticks.Right.X, State.ThumbSticks.Right.Y);
        }

        // Mouse input
        Vector2 MouseLook = Vector2.zero;
        if (AllowMouseInput)
        {
            MouseLook = Vector2.zero;
        }

        // Keyboard input
        float x = Convert.ToSingle(Input.GetKey(LookLeftKey)) - Convert.ToSingle(Input.GetKey(LookRightKey));
        Vector2 KeyboardLook = new Vector2(x, 0f);

        // Combine them
        Look = new Vector2(Mathf.Clamp(ControllerLook.x + MouseLook.x + KeyboardLook.x, -1f, 1f), Mathf.Clamp(ControllerLook.y + MouseLook.y, -1f, 1f));

        // Mirror Y axis
        if (InvertLook)
        {
            // Inversion is applied after clamping, so y stays within -1..1.
            Look.y *= -1;
        }

    }

    /// <summary>
    /// The right trigger's analog value and the key's 0 or 1 are summed, clamped to 0..1, then
    /// converted to bool, which is true for any nonzero value. Even a slight pull such as 0.05
    /// therefore counts as shooting.
    /// </summary>
    private void UpdateShootInput()
    {

        // Controller input
        float ControllerShootInput = 0;

        // Only check if the controller is connected
        if (State.IsConnected && PlayerIndexSet)
        {
            ControllerShootInput = State.Triggers.Right;
        }

        // Mouse input
        float MouseShootInput = 0;

        // Keyboard input
        float KeyboardShootInput = Convert.ToSingle(Input.GetKey(ShootKey));

        // Combine them
        Shoot = Convert.ToBoolean(Mathf.Clamp(ControllerShootInput + MouseShootInput + KeyboardShootInput, 0, 1));

    }

    private void UpdateChangeCamZoomStateInput()
    {
        // We set this as whether the key was pressed this frame, and NOT whether the key is being held down
        // So, we track the previous status of the buttons and compare
        // For this reason, too, we need to run as an equals statement

        // Controller input
        bool ControllerRightStickDown = false;

        // Only check if the controller is connected
        if (State.IsConnected && PlayerIndexSet)
        {
            ControllerRightStickDown = (State.Buttons.RightStick == ButtonState.Pressed) && (StateLastFrame.Buttons.RightStick == ButtonState.Released);
        }

        // Keyboard input - this always features an Input.GetKeyDown
        bool KeyboardCKeyDown = Input.GetKeyDown(ChangeCamZoomStateKey);

        // Combine them
        ChangeCamZoomState = ControllerRightStickDown || KeyboardCKeyDown;
    }

    /// <summary>
    /// Jump is held state, not a single press: it stays true on every frame that A or the jump key
    /// is down.
    /// </summary>
    private void UpdateJumpInput()
    {
        // I know its not called jump, but ye

        // Controller input
        bool ControllerJump = false;

        // Only check if the controller is connected
        if (State.IsConnected && PlayerIndexSet)
        {
            ControllerJump = State.Buttons.A == ButtonState.Pressed;
        }

        // Keyboard input
        bool KeyboardJumpInput = Input.GetKey(JumpKey);


        // Combine them
        this.Jump = ControllerJump || KeyboardJumpInput;

    }

    /// <summary>
    /// Interact is also held state, true on every frame that X or the interact key is down.
    /// </summary>
    private void UpdateInteractInput()
    {
        // Controller input
        bool ControllerInteract = false;

        // Only check if the controller is connected
        if (State.IsConnected && PlayerIndexSet)
        {
            ControllerInteract = State.Buttons.X == ButtonState.Pressed;
        }

        // Keyboard input 
        bool KeyboardInteract = Input.GetKey(InteractKey);

        // Combine them
        Interact = ControllerInteract || KeyboardInteract;

    }

    private void UpdateVibration()
    {

        // Both timers keep counting down after reaching zero. Once a timer is at or below zero,
        // its strength is zeroed and that motor is sent 0 below. For example,
        // VibrateController(0.5f, 0.2f) at 60 fps rumbles for about 12 frames.
        VibrationLeftTime -= Time.deltaTime;
        VibrationRightTime -= Time.deltaTime;

        if (VibrationLeftTime <= 0)
        {
            VibrationLeftIntensity = 0;
        }

        if (VibrationRightTime <= 0)
        {
            VibrationRightIntensity = 0;
        }

        GamePad.SetVibration(PlayerIndex, VibrationLeftIntensity, VibrationRightIntensity);

    }

    /// <summary>
    /// Sets both motors to the same clamped strength for duration seconds, replacing any rumble
    /// still running rather than adding to it. A duration of zero or less is cleared on the next
    /// UpdateVibration.
    /// </summary>
    public void VibrateController(float intensity, float duration)
    {
        // Clamp the intensity

        intensity = Mathf.Clamp01(intensity);

        VibrationLeftIntensity = intensity;
        VibrationRightIntensity = intensity;

        VibrationLeftTime = duration;
        VibrationRightTime = duration;
    }

    /// <summary>
    /// Per-motor variant, in which both sides still share one duration.
    /// </summary>
    public void VibrateController(float leftIntensity, float rightIntensity, float duration)
    {
        // Clamp the intensity

        leftIntensity = Mathf.Clamp01(leftIntensity);
        rightIntensity = Mathf.Clamp01(rightIntensity);

        VibrationLeftIntensity = leftIntensity;
        VibrationRightIntensity = rightIntensity;

        VibrationLeftTime = duration;
        VibrationRightTime = duration;
    }

    private void OnApplicationQuit()
    {
        // Stops rumble on quit so the pad is not left running at the last strength sent.
        GamePad.SetVibration(PlayerIndex, 0f, 0f);
    }
}
