// JobWorld: a new game on the tests' one engine (content and data as the game loads them), moved
// to a tagged place the way the debug terminal's goto moves it, then stepped frame by frame with
// chosen keys and mouse buttons held, as a player plays it.
using System;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.Tests.Jobs
{
    internal static class JobWorld
    {
        public const float Frame = 1f / 60f;

        /// <summary>Where the mouse is (screen pixels) and whether its left button is down in the frames Run steps.</summary>
        public static Point Mouse;
        public static bool MouseLeft;

        /// <summary>A new game from the seed "Dad", the dad carrying the child and holding _gravel.</summary>
        public static void NewGame(int _gravel)
        {
            LevelTestGame.Load();
            Sequence.StopAll();
            Coroutine.StopAll();
            // A conversation another test stopped midway still counts as running.
            TextSequence.CurrentActiveSequences = 0;
            Mouse = Point.Zero;
            MouseLeft = false;
            Flags.Init();
            DadStats.Init();
            ChildStats.Init();
            LevelGeneration.InitGame("Dad");
            Flags.SetBool(FlagType.PlayerHasChild, true);
            DadStats.Dad.Gravel = _gravel;
        }

        /// <summary>Goes to the tagged object's scene of the region, the dad standing at the tag.</summary>
        public static LevelScene Goto(RegionEnum _region, string _tag)
        {
            LevelManager.GotoLevelRegionTransitionWithTag(_region, _tag, TransitionEffect.FadeToBlack, 0.1f);
            return RunUntil<LevelScene>();
        }

        public static void Run(int _frames, params Keys[] _held)
        {
            for (int i = 0; i < _frames; i++)
            {
                Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
                ButtonState left = MouseLeft ? ButtonState.Pressed : ButtonState.Released;
                Dad.input.Input.Mouse.SetState(new MouseState(Mouse.X, Mouse.Y, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
                DadEngine.RunFrame(Frame, false);
            }
        }

        /// <summary>The dad stands still where the object stands (at his own height).</summary>
        public static void StandAt(LevelScene _level, GameObject _object)
        {
            _level.Player.Position = new Vector2(_object.Position.X, _level.Player.Position.Y);
            _level.Player.Physics.Velocity = Vector2.Zero;
            Run(5);
        }

        /// <summary>One press of the key (a frame down, a frame up), then _after frames.</summary>
        public static void Press(Keys _key, int _after = 10)
        {
            Run(1, _key);
            Run(1 + _after);
        }

        /// <summary>
        /// Space turns a talk's pages until its choices show; they stay, waiting for a press of
        /// their own, rather than take the press that closed the last page.
        /// </summary>
        public static void PageToChoices()
        {
            for (int i = 0; i < 60 && !SceneManager.CurrentScene.GameObjects.OfType<ChoiceBox>().Any(); i++)
                Press(Keys.Space, 20);
            Run(30);
            Xunit.Assert.True(SceneManager.CurrentScene.GameObjects.OfType<ChoiceBox>().Any(), "the choices wait");
        }

        /// <summary>Space turns pages until no talk is open.</summary>
        public static void PageToEnd()
        {
            for (int i = 0; i < 60 && TextSequence.CurrentActiveSequences > 0; i++)
                Press(Keys.Space, 20);
        }

        /// <summary>A click of the left button at the screen point.</summary>
        public static void Click(Vector2 _at)
        {
            Mouse = _at.ToPoint();
            Run(1);
            MouseLeft = true;
            Run(1);
            MouseLeft = false;
            Run(1);
        }

        /// <summary>
        /// Runs until a scene of the type is current (for a level, the one asked for) and the
        /// game is not paused by its fade; fails after _maxFrames. (Another test's stopped fade can
        /// stay on SceneManager's list, so CurrentTransition is not waited for.)
        /// </summary>
        public static T RunUntil<T>(int _maxFrames = 900) where T : Scene
        {
            for (int i = 0; i < _maxFrames; i++)
            {
                if (SceneManager.CurrentScene is T && !Pause.Paused && !(SceneManager.CurrentScene is LevelScene && LevelManager.CurrentLevelScene != LevelManager.TargetLevelScene))
                    return (T)SceneManager.CurrentScene;
                Run(1);
            }
            throw new Xunit.Sdk.XunitException("never reached " + typeof(T).Name + ", still " + SceneManager.CurrentScene?.GetType().Name);
        }

        /// <summary>Runs until the condition holds; fails after _maxFrames.</summary>
        public static void RunUntil(Func<bool> _condition, string _what, int _maxFrames = 900)
        {
            for (int i = 0; i < _maxFrames && !_condition(); i++)
                Run(1);
            if (!_condition())
                throw new Xunit.Sdk.XunitException("never happened: " + _what);
        }

        /// <summary>Stops what a test left running so it cannot run on into the next.</summary>
        public static void End()
        {
            Sequence.StopAll();
            Coroutine.StopAll();
            TextSequence.CurrentActiveSequences = 0;
            MouseLeft = false;
            SceneManager.GotoScene(new Scene());
            Run(1);
        }
    }
}
