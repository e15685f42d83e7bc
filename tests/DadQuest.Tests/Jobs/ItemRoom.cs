// The test region's item room (Content: TestChunk_0), entered as a new game reaches it (Ctrl+8, then
// Ctrl+Right to it, or goto TestRegion ItemRoom) and driven frame by frame with chosen keys held,
// for the NPC, item, toy, level-up and pause tests.
using Dad;
using DadQuest.src;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.Tests.Jobs
{
    internal static class ItemRoom
    {
        public const float Frame = 1f / 60f;

        /// <summary>Whether the left mouse button (throw, click) is held in the frames Run steps.</summary>
        public static bool ThrowHeld;
        /// <summary>Where the mouse is, in screen pixels, in the frames Run steps.</summary>
        public static Point MousePosition;

        /// <summary>
        /// A new game's data, then the room, run until it is current and its fade is over; with
        /// _child the dad comes in carrying a child.
        /// </summary>
        public static LevelScene Enter(bool _child = false)
        {
            LevelTestGame.Load();
            // Nothing left running by earlier tests (a talk still counted as active blocks new ones).
            Leave();
            Flags.Init();
            LevelGeneration.InitGame("Items");
            Flags.SetBool(FlagType.PlayerHasChild, _child);
            LevelManager.GotoLevel(RegionEnum.TestRegion, LevelManager.LevelSceneDictionary["Scene_TestRegion_Items"].IndexInLevel);
            for (int i = 0; i < 600 && (LevelManager.CurrentLevelScene != LevelManager.TargetLevelScene || SceneManager.CurrentTransition != null); i++)
                Run(1);
            Run(30);
            return LevelManager.CurrentLevelScene;
        }

        /// <summary>Puts the dad where the room's object with this ID stands.</summary>
        public static void StandAt(LevelScene _level, string _id)
        {
            JobWorld.StandAt(_level, _level.FindGameObjectWithID(_id));
        }

        public static void Run(int _frames, params Keys[] _held)
        {
            for (int i = 0; i < _frames; i++)
            {
                Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
                ButtonState left = ThrowHeld ? ButtonState.Pressed : ButtonState.Released;
                Dad.input.Input.Mouse.SetState(new MouseState(MousePosition.X, MousePosition.Y, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
                DadEngine.RunFrame(Frame, false);
                // As DadGame.Update does after the engine's frame.
                Inventory.Update();
                ToyManager.Update();
            }
        }

        /// <summary>Holds the key for a frame, lets go, and runs the frames after.</summary>
        public static void Press(Keys _key, int _framesAfter = 20)
        {
            Run(1, _key);
            Run(_framesAfter);
        }

        /// <summary>Clicks the left mouse button at the given screen pixel.</summary>
        public static void Click(int _x, int _y, int _framesAfter = 20)
        {
            MousePosition = new Point(_x, _y);
            Run(1);
            ThrowHeld = true;
            Run(1);
            ThrowHeld = false;
            Run(_framesAfter);
        }

        /// <summary>
        /// Throws the child, from 48 px left of the object with this ID, aimed at it, and waits until
        /// the child is back in the dad's hands. (The tests' screen is 64 px wide, and the level
        /// wakes only enemies within a screen's width of the camera.)
        /// </summary>
        public static void ThrowAt(LevelScene _level, string _id)
        {
            Run(2, Keys.D);
            DQGameObject target = _level.FindGameObjectWithID(_id);
            _level.Player.Position = new Vector2(target.Position.X - 48, _level.Player.Position.Y);
            Run(60);
            // Aimed as a player aims: the mouse moved onto the target.
            MousePosition = _level.MainCamera.WorldToScreen(target.Position).ToPoint();
            Run(2);
            ThrowHeld = true;
            Run(10);
            ThrowHeld = false;
            Run(1);
            for (int i = 0; i < 600 && !_level.Player.HoldingChild; i++)
                Run(1);
        }

        /// <summary>Stops what the room left running (cutscenes, talk, toys) and leaves it, so later tests start clean.</summary>
        public static void Leave()
        {
            Sequence.StopAll();
            Coroutine.StopAll();
            TextSequence.CurrentActiveSequences = 0;
            Pause.Set(false);
            ThrowHeld = false;
            MousePosition = Point.Zero;
            // No toy is left equipped for tests that hit enemies in scenes of their own, and the
            // dad and child are as the game starts them.
            Inventory.Init();
            ToyManager.Init();
            DadStats.Init();
            ChildStats.Init();
            // Out of the level, so later tests wait for the level they go to; the mouse back at
            // the corner and still, so it aims nothing in the next test.
            SceneManager.GotoScene(new Scene());
            Run(2);
        }
    }
}
