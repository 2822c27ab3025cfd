using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// Gamepad queries for pads 0 to 3 over XInputDotNetPure. A pad is read once per frame, on the
/// first query of that frame, so every caller in the same frame gets the same answer. The state
/// read before it is kept for GetInputTriggered. A disconnected pad or an index outside 0 to 3
/// gives no input.
/// </summary>
public static class GamePadInput
{
    private const int PadCount = 4;

    private static GamePadState[] CurrentStates = new GamePadState[PadCount];
    private static GamePadState[] PreviousStates = new GamePadState[PadCount];
    private static int[] ReadFrames = new int[] { -1, -1, -1, -1 };

    // ===== ACTIVE =====

    /// <summary>
    /// True while the button is held.
    /// </summary>
    public static bool GetInputActive(int player_, GamePadButton button_)
    {
        if (!ReadPad(player_))
        {
            return false;
        }
        return IsPressed(CurrentStates[player_], button_);
    }

    /// <summary>
    /// True while the D-pad direction is held.
    /// </summary>
    public static bool GetInputActive(int player_, DpadDirection direction_)
    {
        if (!ReadPad(player_))
        {
            return false;
        }
        return IsPressed(CurrentStates[player_], direction_);
    }

    /// <summary>
    /// Compares the trigger's value (0 to 1) with value_: Greater is value above it, Less below.
    /// </summary>
    public static bool GetInputActive(int player_, GamePadTrigger trigger_, Conditional condition_, float value_)
    {
        if (!ReadPad(player_))
        {
            return false;
        }
        return Compare(GetTriggerValue(CurrentStates[player_], trigger_), condition_, value_);
    }

    /// <summary>
    /// Compares the stick axis (-1 to 1, up and right positive) with value_: Greater is value
    /// above it, Less below.
    /// </summary>
    public static bool GetInputActive(int player_, GamePadStick stick_, Conditional condition_, float value_)
    {
        if (!ReadPad(player_))
        {
            return false;
        }
        return Compare(GetStickValue(CurrentStates[player_], stick_), condition_, value_);
    }

    // ===== TRIGGERED =====

    /// <summary>
    /// True on the frame the button goes down: held now, not held when the pad was read before.
    /// </summary>
    public static bool GetInputTriggered(int player_, GamePadButton button_)
    {
        if (!ReadPad(player_))
        {
            return false;
        }
        return IsPressed(CurrentStates[player_], button_) && !IsPressed(PreviousStates[player_], button_);
    }

    /// <summary>
    /// True on the frame the D-pad direction goes down.
    /// </summary>
    public static bool GetInputTriggered(int player_, DpadDirection direction_)
    {
        if (!ReadPad(player_))
        {
            return false;
        }
        return IsPressed(CurrentStates[player_], direction_) && !IsPressed(PreviousStates[player_], direction_);
    }

    // ===== STATE =====

    /// <summary>
    /// Reads the pad on the first query of a frame, keeping the state it had before. Returns
    /// whether the pad can give input.
    /// </summary>
    private static bool ReadPad(int player_)
    {
        if (player_ < 0 || player_ >= PadCount)
        {
            return false;
        }

        int frame = Time.frameCount;
        if (ReadFrames[player_] != frame)
        {
            GamePadState state = GamePad.GetState((PlayerIndex)player_);

            // On the first read, or when the frame count has started over, nothing already held
            // counts as newly pressed.
            if (ReadFrames[player_] < 0 || frame < ReadFrames[player_])
            {
                PreviousStates[player_] = state;
            }
            else
            {
                PreviousStates[player_] = CurrentStates[player_];
            }
            CurrentStates[player_] = state;
            ReadFrames[player_] = frame;
        }

        return CurrentStates[player_].IsConnected;
    }

    private static bool IsPressed(GamePadState state_, GamePadButton button_)
    {
        if (!state_.IsConnected)
        {
            return false;
        }

        switch (button_)
        {
            case GamePadButton.A:
                return state_.Buttons.A == ButtonState.Pressed;
            case GamePadButton.B:
                return state_.Buttons.B == ButtonState.Pressed;
            case GamePadButton.Back:
                return state_.Buttons.Back == ButtonState.Pressed;
            case GamePadButton.Guide:
                return state_.Buttons.Guide == ButtonState.Pressed;
            case GamePadButton.LeftShoulder:
                return state_.Buttons.LeftShoulder == ButtonState.Pressed;
            case GamePadButton.LeftStick:
                return state_.Buttons.LeftStick == ButtonState.Pressed;
            case GamePadButton.RightShoulder:
                return state_.Buttons.RightShoulder == ButtonState.Pressed;
            case GamePadButton.RightStick:
                return state_.Buttons.RightStick == ButtonState.Pressed;
            case GamePadButton.Start:
                return state_.Buttons.Start == ButtonState.Pressed;
            case GamePadButton.X:
                return state_.Buttons.X == ButtonState.Pressed;
            case GamePadButton.Y:
                return state_.Buttons.Y == ButtonState.Pressed;
            default:
                return false;
        }
    }

    private static bool IsPressed(GamePadState state_, DpadDirection direction_)
    {
        if (!state_.IsConnected)
        {
            return false;
        }

        switch (direction_)
        {
            case DpadDirection.Up:
                return state_.DPad.Up == ButtonState.Pressed;
            case DpadDirection.Down:
                return state_.DPad.Down == ButtonState.Pressed;
            case DpadDirection.Left:
                return state_.DPad.Left == ButtonState.Pressed;
            case DpadDirection.Right:
                return state_.DPad.Right == ButtonState.Pressed;
            default:
                return false;
        }
    }

    private static float GetTriggerValue(GamePadState state_, GamePadTrigger trigger_)
    {
        switch (trigger_)
        {
            case GamePadTrigger.Left:
                return state_.Triggers.Left;
            case GamePadTrigger.Right:
                return state_.Triggers.Right;
            default:
                return 0f;
        }
    }

    private static float GetStickValue(GamePadState state_, GamePadStick stick_)
    {
        switch (stick_)
        {
            case GamePadStick.LeftVertical:
                return state_.ThumbSticks.Left.Y;
            case GamePadStick.RightVertical:
                return state_.ThumbSticks.Right.Y;
            case GamePadStick.LeftHorizontal:
                return state_.ThumbSticks.Left.X;
            case GamePadStick.RightHorizontal:
                return state_.ThumbSticks.Right.X;
            default:
                return 0f;
        }
    }

    private static bool Compare(float input_, Conditional condition_, float value_)
    {
        switch (condition_)
        {
            case Conditional.Greater:
                return input_ > value_;
            case Conditional.Less:
                return input_ < value_;
            default:
                return false;
        }
    }
}
