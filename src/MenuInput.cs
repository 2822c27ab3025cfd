using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gamepad input for a player's menus. Sits beside JumpMenuSystem on the player's HUD and reads the
/// pad of the HUDController's PlayerIndex (on this object or a parent). Each frame it calls the
/// subscribers of every action whose input starts that frame: a move when the left or right
/// stick passes the dead zone or the D-pad is pressed in that direction, Select on A, Cancel and
/// JumpMenu on B, Pause on Start. While the game is paused it takes no input.
/// </summary>
public class MenuInput : MonoBehaviour
{
    [SerializeField]
    private float StickDeadZone = 0.1f; // matches the 0.1 the move handlers check

    private HUDController HUDController;

    // Runtime only, so a copy made by Instantiate starts with no subscribers.
    [System.NonSerialized]
    private Dictionary<MenuInputActions, MethodDelegate> Subscribers;

    // Whether each move direction was held on the last frame, so a held stick moves only once.
    private bool UpHeld;
    private bool DownHeld;
    private bool LeftHeld;
    private bool RightHeld;

    /// <summary>
    /// Adds methodToCall_ to the methods called when the action's input starts.
    /// </summary>
    internal void Subscribe(MenuInputActions action_, MethodDelegate methodToCall_)
    {
        if (Subscribers == null)
        {
            Subscribers = new Dictionary<MenuInputActions, MethodDelegate>();
        }

        MethodDelegate existing;
        Subscribers.TryGetValue(action_, out existing);
        Subscribers[action_] = existing + methodToCall_;
    }

    void Update()
    {
        // The game's menus stay as they are while it is paused.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (HUDController == null)
        {
            HUDController = GetComponentInParent<HUDController>();
            if (HUDController == null)
            {
                return;
            }
        }

        // Read every frame, since the index is set on the HUD when its player joins.
        int player = HUDController.PlayerIndex;

        bool up = IsMoveStarted(ref UpHeld, GamePadInput.GetInputActive(player, GamePadStick.LeftVertical, Conditional.Greater, StickDeadZone)
            || GamePadInput.GetInputActive(player, GamePadStick.RightVertical, Conditional.Greater, StickDeadZone)
            || GamePadInput.GetInputActive(player, DpadDirection.Up));
        bool down = IsMoveStarted(ref DownHeld, GamePadInput.GetInputActive(player, GamePadStick.LeftVertical, Conditional.Less, -StickDeadZone)
            || GamePadInput.GetInputActive(player, GamePadStick.RightVertical, Conditional.Less, -StickDeadZone)
            || GamePadInput.GetInputActive(player, DpadDirection.Down));
        bool left = IsMoveStarted(ref LeftHeld, GamePadInput.GetInputActive(player, GamePadStick.LeftHorizontal, Conditional.Less, -StickDeadZone)
            || GamePadInput.GetInputActive(player, GamePadStick.RightHorizontal, Conditional.Less, -StickDeadZone)
            || GamePadInput.GetInputActive(player, DpadDirection.Left));
        bool right = IsMoveStarted(ref RightHeld, GamePadInput.GetInputActive(player, GamePadStick.LeftHorizontal, Conditional.Greater, StickDeadZone)
            || GamePadInput.GetInputActive(player, GamePadStick.RightHorizontal, Conditional.Greater, StickDeadZone)
            || GamePadInput.GetInputActive(player, DpadDirection.Right));

        bool a = GamePadInput.GetInputTriggered(player, GamePadButton.A);
        bool b = GamePadInput.GetInputTriggered(player, GamePadButton.B);
        bool start = GamePadInput.GetInputTriggered(player, GamePadButton.Start);

        // Called in MenuInputActions order; B starts both Cancel and JumpMenu.
        CallIf(up, MenuInputActions.MoveUp);
        CallIf(down, MenuInputActions.MoveDown);
        CallIf(left, MenuInputActions.MoveLeft);
        CallIf(right, MenuInputActions.MoveRight);
        CallIf(a, MenuInputActions.Select);
        CallIf(b, MenuInputActions.Cancel);
        CallIf(start, MenuInputActions.Pause);
        CallIf(b, MenuInputActions.JumpMenu);
    }

    private bool IsMoveStarted(ref bool wasHeld_, bool isHeld_)
    {
        bool started = isHeld_ && !wasHeld_;
        wasHeld_ = isHeld_;
        return started;
    }

    private void CallIf(bool started_, MenuInputActions action_)
    {
        MethodDelegate methods;
        if (started_ && Subscribers != null && Subscribers.TryGetValue(action_, out methods) && methods != null)
        {
            methods();
        }
    }
}
