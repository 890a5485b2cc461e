// Stand-in for XNA Framework 3.1 (not the real XNA): the keyboard of the game's window, and two pads
// read from keys that no keyboard menu uses, as no pad is plugged in here:
// pad One: START F1, A Space, B Escape; pad Two: START F2, A Z. Pads Three and Four are not connected.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>The keys No End and its pads use, with XNA's names and values.</summary>
    public enum Keys
    {
        None = 0,
        Enter = 13,
        Escape = 27,
        Space = 32,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        Z = 90,
        F1 = 112,
        F2 = 113,
    }

    public enum ButtonState { Released, Pressed }

    public struct KeyboardState
    {
        readonly Keys[] pressed;

        internal KeyboardState(Keys[] pressed)
        {
            this.pressed = pressed;
        }

        public Keys[] GetPressedKeys() { return pressed ?? new Keys[0]; }

        public bool IsKeyDown(Keys key) { return GetPressedKeys().Contains(key); }
    }

    public static class Keyboard
    {
        static readonly HashSet<Keys> down = new HashSet<Keys>();

        public static KeyboardState GetState() { return new KeyboardState(down.ToArray()); }

        /// <summary>Fed by the window (and by tests): a key goes down or up.</summary>
        internal static void SetKey(Keys key, bool isDown)
        {
            if (isDown) down.Add(key);
            else down.Remove(key);
        }
    }

    public struct MouseState
    {
        public int X { get { return 0; } }
        public int Y { get { return 0; } }
    }

    public static class Mouse
    {
        public static MouseState GetState() { return new MouseState(); }
    }

    public struct GamePadButtons
    {
        internal ButtonState a, b, start;

        public ButtonState A { get { return a; } }
        public ButtonState B { get { return b; } }
        public ButtonState Start { get { return start; } }
        public ButtonState X { get { return ButtonState.Released; } }
        public ButtonState Y { get { return ButtonState.Released; } }
        public ButtonState Back { get { return ButtonState.Released; } }
        public ButtonState BigButton { get { return ButtonState.Released; } }
        public ButtonState LeftShoulder { get { return ButtonState.Released; } }
        public ButtonState LeftStick { get { return ButtonState.Released; } }
        public ButtonState RightShoulder { get { return ButtonState.Released; } }
        public ButtonState RightStick { get { return ButtonState.Released; } }
    }

    public struct GamePadDPad
    {
        public ButtonState Up { get { return ButtonState.Released; } }
        public ButtonState Down { get { return ButtonState.Released; } }
        public ButtonState Left { get { return ButtonState.Released; } }
        public ButtonState Right { get { return ButtonState.Released; } }
    }

    public struct GamePadTriggers
    {
        public float Left { get { return 0; } }
        public float Right { get { return 0; } }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get { return Vector2.Zero; } }
        public Vector2 Right { get { return Vector2.Zero; } }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; internal set; }
        public GamePadButtons Buttons { get; internal set; }
        public GamePadDPad DPad { get { return new GamePadDPad(); } }
        public GamePadTriggers Triggers { get { return new GamePadTriggers(); } }
        public GamePadThumbSticks ThumbSticks { get { return new GamePadThumbSticks(); } }
    }

    public static class GamePad
    {
        // START, A and B of pads One and Two
        static readonly Keys[][] buttons = { new[] { Keys.F1, Keys.Space, Keys.Escape }, new[] { Keys.F2, Keys.Z, Keys.None } };

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if ((int)playerIndex >= buttons.Length) return new GamePadState();
            KeyboardState keys = Keyboard.GetState();
            Keys[] pad = buttons[(int)playerIndex];
            GamePadButtons state = new GamePadButtons { start = Read(keys, pad[0]), a = Read(keys, pad[1]), b = Read(keys, pad[2]) };
            return new GamePadState { IsConnected = true, Buttons = state };
        }

        /// <summary>No motor here: only says whether the pad is there.</summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return (int)playerIndex < buttons.Length;
        }

        static ButtonState Read(KeyboardState keys, Keys key)
        {
            return key != Keys.None && keys.IsKeyDown(key) ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
