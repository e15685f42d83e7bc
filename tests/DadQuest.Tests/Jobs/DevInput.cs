// Frames with keys held, as a developer presses them, for the developer tools' job tests.
using System.Linq;
using Dad;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.Tests.Jobs
{
    internal static class DevInput
    {
        public const float Frame = 1f / 60f;

        public static void Run(params Keys[] _held)
        {
            Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
            DadEngine.RunFrame(Frame, false);
        }

        /// <summary>Presses the key (with the others held for a frame first) and lets it go.</summary>
        public static void Press(Keys _key, params Keys[] _with)
        {
            Run(_with);
            Run(_with.Append(_key).ToArray());
            Run();
        }

        /// <summary>Types the text a key at a time (letters, digits, space), then Enter.</summary>
        public static void TypeLine(string _text)
        {
            foreach (char c in _text)
            {
                Keys key = c == ' ' ? Keys.Space : char.IsDigit(c) ? Keys.D0 + (c - '0') : Keys.A + (char.ToUpperInvariant(c) - 'A');
                if (char.IsUpper(c))
                    Press(key, Keys.LeftShift);
                else
                    Press(key);
            }
            Press(Keys.Enter);
        }

        /// <summary>Runs frames until the current scene is a T (at most 10 s of them).</summary>
        public static T RunUntil<T>() where T : Scene
        {
            for (int i = 0; i < 600 && !(SceneManager.CurrentScene is T); i++)
                Run();
            return SceneManager.CurrentScene as T;
        }
    }
}
