// Plain stand-in for the XInput gamepad device (XInputDotNetPure): pads stay unplugged until the host plugs in a virtual one.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four,
    }

    // Released is the zero value, so a default state holds no pressed button.
    public enum ButtonState
    {
        Pressed = 1,
        Released = 0,
    }

    public struct GamePadButtons
    {
        public ButtonState Start, Back, LeftStick, RightStick, LeftShoulder, RightShoulder, Guide, A, B, X, Y;

        public GamePadButtons(ButtonState start, ButtonState back, ButtonState leftStick, ButtonState rightStick, ButtonState leftShoulder, ButtonState rightShoulder, ButtonState guide, ButtonState a, ButtonState b, ButtonState x, ButtonState y)
        {
            Start = start;
            Back = back;
            LeftStick = leftStick;
            RightStick = rightStick;
            LeftShoulder = leftShoulder;
            RightShoulder = rightShoulder;
            Guide = guide;
            A = a;
            B = b;
            X = x;
            Y = y;
        }
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;

        public GamePadDPad(ButtonState up, ButtonState down, ButtonState left, ButtonState right)
        {
            Up = up;
            Down = down;
            Left = left;
            Right = right;
        }
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            public float X, Y;

            public StickValue(float x, float y)
            {
                X = x;
                Y = y;
            }
        }

        public StickValue Left, Right;

        public GamePadThumbSticks(StickValue left, StickValue right)
        {
            Left = left;
            Right = right;
        }
    }

    public struct GamePadTriggers
    {
        public float Left, Right;

        public GamePadTriggers(float left, float right)
        {
            Left = left;
            Right = right;
        }
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;

        public GamePadState(bool isConnected, GamePadButtons buttons, GamePadDPad dPad, GamePadThumbSticks thumbSticks, GamePadTriggers triggers)
        {
            IsConnected = isConnected;
            Buttons = buttons;
            DPad = dPad;
            ThumbSticks = thumbSticks;
            Triggers = triggers;
        }
    }

    public static class GamePad
    {
        private static readonly Dictionary<PlayerIndex, GamePadState> States = new Dictionary<PlayerIndex, GamePadState>();

        /// <summary>
        /// This returns the last state given to SetState for that index, or a default one
        /// (unconnected, every button released), instead of polling the hardware as XInputDotNet
        /// does.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return States.TryGetValue(playerIndex, out GamePadState state) ? state : default;
        }

        /// <summary>
        /// The empty body means no pad ever vibrates and the motor speeds are not stored anywhere.
        /// XInputDotNet drives the pad's motors.
        /// </summary>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
        }

        // Host: plugs in a virtual pad (if not yet) and gives it this state; it reads as connected.
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            state.IsConnected = true;
            States[playerIndex] = state;
        }
    }
}
