using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Dad.input
{
    /// <summary>
    /// The keyboard, mouse and game pads, read once a frame, and named checks the game registers
    /// (such as "JumpPressed") that it can ask for by name.
    /// </summary>
    public static class Input
    {
        private static readonly GamePadInput[] s_gamePads =
        {
            new GamePadInput(PlayerIndex.One),
            new GamePadInput(PlayerIndex.Two),
            new GamePadInput(PlayerIndex.Three),
            new GamePadInput(PlayerIndex.Four),
        };
        private static readonly Dictionary<string, Func<bool>> s_specialInputs = new Dictionary<string, Func<bool>>();

        public static KeyboardInput Keyboard { get; } = new KeyboardInput();
        public static MouseInput Mouse { get; } = new MouseInput();

        public static GamePadInput GamePad(PlayerIndex _index)
        {
            return s_gamePads[(int)_index];
        }

        /// <summary>Registers (or replaces) the check asked for under the given name.</summary>
        public static void RegisterSpecialInput(string _name, Func<bool> _check)
        {
            s_specialInputs[_name] = _check;
        }

        /// <summary>Runs the check registered under the name; the name must have been registered.</summary>
        public static bool GetSpecialInput(string _name)
        {
            return s_specialInputs[_name]();
        }

        /// <summary>
        /// Reads the keyboard, mouse and game pads once for this frame. When false (an inactive
        /// window, or tests) no device is read: nothing is held this frame, the mouse stays where
        /// it was, and only a state given to Keyboard.SetState or Mouse.SetState counts.
        /// </summary>
        internal static void Update(bool _windowActive)
        {
            Keyboard.Update(_windowActive);
            Mouse.Update(_windowActive);
            foreach (GamePadInput gamePad in s_gamePads)
                gamePad.Update(_windowActive);
        }
    }
}
