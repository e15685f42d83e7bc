// JobPlayer: plays the game's frames with keys held or tapped, as a player at the keyboard does,
// for the job tests (the game's data readied as DadGame does, once).
using System;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.hud;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.player.states;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.Tests.Jobs
{
    internal static class JobPlayer
    {
        private const float Frame = 1f / 60f;

        public static void Load()
        {
            LevelTestGame.Load();
            Leave();
        }

        /// <summary>A fresh game as the title's New Game starts it: new flags and a fresh dad (other tests may have hurt him), and the world from the seed.</summary>
        public static void NewGame(string _seed)
        {
            Load();
            Flags.Init();
            Flags.SetString(FlagType.Seed, _seed);
            DadStats.Init();
            LevelGeneration.InitGame(_seed);
        }

        /// <summary>Puts the mouse off the screen, where hovering picks no menu entry over the keys.</summary>
        public static void MouseAway()
        {
            Dad.input.Input.Mouse.SetState(new MouseState(-1000, -1000, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            Hold(Frame);
        }

        /// <summary>Clicks the left button at the screen point, a frame down and a few frames up.</summary>
        public static void Click(Microsoft.Xna.Framework.Vector2 _point)
        {
            Dad.input.Input.Mouse.SetState(new MouseState((int)_point.X, (int)_point.Y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            Hold(Frame);
            Dad.input.Input.Mouse.SetState(new MouseState((int)_point.X, (int)_point.Y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            Hold(Frame);
            Hold(0.1f);
        }

        /// <summary>Runs the frames of the given seconds with the keys held.</summary>
        public static void Hold(float _seconds, params Keys[] _keys)
        {
            for (int i = 0; i < _seconds / Frame; i++)
            {
                Dad.input.Input.Keyboard.SetState(new KeyboardState(_keys));
                DadEngine.RunFrame(Frame, false);
            }
        }

        /// <summary>Presses the key for one frame, lets go, and lets a few frames pass.</summary>
        public static void Tap(Keys _key)
        {
            Hold(Frame, _key);
            Hold(0.25f);
        }

        /// <summary>Runs frames until the condition holds, for at most the given seconds; true if it held.</summary>
        public static bool RunUntil(Func<bool> _condition, float _seconds, params Keys[] _keys)
        {
            for (int i = 0; i < _seconds / Frame; i++)
            {
                if (_condition())
                    return true;
                Hold(Frame, _keys);
            }
            return _condition();
        }

        public static LevelScene Level { get { return SceneManager.CurrentScene as LevelScene; } }

        /// <summary>
        /// Runs frames until the scene is the current one and the fade into it has had its time
        /// (a transition another test stopped may be left behind, so the fade itself is not asked).
        /// </summary>
        public static bool Reach(Func<Scene, bool> _scene, float _seconds = 5f)
        {
            if (!RunUntil(() => _scene(SceneManager.CurrentScene), _seconds))
                return false;
            Hold(1);
            return _scene(SceneManager.CurrentScene);
        }

        /// <summary>Confirms through the conversations that hold the dad until he has his controls back.</summary>
        public static bool TalkThrough(float _seconds = 20f)
        {
            return RunUntil(() =>
            {
                if (TextSequence.CurrentActiveSequences == 0 && Level?.Player != null && !(Level.Player.CurrentState is PlayerStateCutsceneControlled))
                    return true;
                Tap(Keys.Space);
                return false;
            }, _seconds);
        }

        /// <summary>
        /// Walks right (or with the given key) until the condition holds, as a player reads the
        /// tutorial's talks on the way through: Space turns a talk's pages and closes an item's
        /// announcement, Tab closes the gear screen.
        /// </summary>
        public static bool WalkOn(Func<bool> _until, float _seconds = 30f, Keys _walk = Keys.D)
        {
            return RunUntil(() =>
            {
                if (_until())
                    return true;
                HudMenu menu = Level?.GameObjects.OfType<HudMenu>().FirstOrDefault(_m => (_m is PauseMenu || _m is ItemPickupMenu) && _m.GetMenuState() != MenuState.Closed);
                if (menu is PauseMenu)
                    Tap(Keys.Tab);
                else if (menu != null || TextSequence.CurrentActiveSequences > 0)
                    Tap(Keys.Space);
                return false;
            }, _seconds, _walk);
        }

        /// <summary>
        /// Lets a fade under way finish, then stops the cutscenes and routines left running and
        /// goes to an empty scene, so nothing one test started changes the scene under the next.
        /// </summary>
        public static void Leave()
        {
            RunUntil(() => SceneManager.CurrentTransition == null, 3);
            Sequence.StopAll();
            Coroutine.StopAll();
            // A conversation stopped half way leaves its count behind, which would keep every
            // later active conversation from showing.
            TextSequence.CurrentActiveSequences = 0;
            Pause.Set(false);
            SceneManager.GotoScene(new Scene());
            Hold(Frame);
        }
    }
}
