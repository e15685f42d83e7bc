// Playing as the dad through the test region's scenes as a player reaches them: walking off a
// scene's right edge enters the next scene from its left, and a door sends him to the door its
// state names in another scene.
using System;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class PlayAsDadTests : IDisposable
    {
        public void Dispose()
        {
            Sequence.StopAll();
            Coroutine.StopAll();
        }

        /// <summary>Runs frames until the scene asked for is current and its fade is over.</summary>
        internal static LevelScene RunUntilLevelScene()
        {
            for (int i = 0; i < 900 && (LevelManager.CurrentLevelScene != LevelManager.TargetLevelScene || SceneManager.CurrentTransition != null); i++)
                Run(1);
            Assert.Same(LevelManager.TargetLevelScene, LevelManager.CurrentLevelScene);
            return LevelManager.CurrentLevelScene;
        }

        /// <summary>Runs frames with the keys held until a scene other than _from is asked for, then until it is entered.</summary>
        internal static LevelScene RunUntilSceneLeft(LevelScene _from, params Keys[] _held)
        {
            for (int i = 0; i < 300 && LevelManager.TargetLevelScene == _from; i++)
                Run(1, _held);
            return RunUntilLevelScene();
        }

        /// <summary>Whether the left (throw) and right (swing) mouse buttons are held in the frames Run steps, and where the mouse is.</summary>
        internal static bool ThrowHeld, MeleeHeld;
        internal static Point MousePosition;

        internal static void Run(int _frames, params Keys[] _held)
        {
            for (int i = 0; i < _frames; i++)
            {
                Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
                ButtonState left = ThrowHeld ? ButtonState.Pressed : ButtonState.Released;
                ButtonState right = MeleeHeld ? ButtonState.Pressed : ButtonState.Released;
                Dad.input.Input.Mouse.SetState(new MouseState(MousePosition.X, MousePosition.Y, 0, left, ButtonState.Released, right, ButtonState.Released, ButtonState.Released));
                DadEngine.RunFrame(1 / 60f, false);
            }
        }

        /// <summary>A new game's world, then the test region's scene of that name entered from the left.</summary>
        internal static LevelScene EnterTestRegionScene(string _sceneName, Action _newGame = null)
        {
            LevelTestGame.Load();
            ThrowHeld = MeleeHeld = false;
            MousePosition = Point.Zero;
            Flags.Init();
            _newGame?.Invoke();
            LevelGeneration.InitGame("Dad");
            LevelManager.GotoLevel(RegionEnum.TestRegion, LevelManager.LevelSceneDictionary[_sceneName].IndexInLevel);
            return RunUntilLevelScene();
        }

        [Fact]
        public void WalkingOffASceneEdgeEntersTheNextSceneAndADoorLeadsToItsTaggedDoor()
        {
            LevelScene moves = EnterTestRegionScene("Scene_TestRegion_Moves");
            moves.Player.Position = new Vector2(moves.WorldBounds.Right - 200, moves.Player.Position.Y);
            LevelScene boss = RunUntilSceneLeft(moves, Keys.D);
            Assert.Equal("Scene_TestRegion_Boss", boss.SceneData.SceneName);
            Assert.Equal(boss.FirstChunk.LeftEntryPoint.X + 64, boss.Player.Position.X, 1f);

            // The boss room's door (state "TestDoorMoves") leads back to the door tagged so.
            TagDoor door = boss.GameObjects.OfType<TagDoor>().Single();
            boss.Player.Position = new Vector2(door.Position.X, boss.Player.Position.Y);
            Run(10);
            Run(1, Keys.E);
            LevelScene back = RunUntilSceneLeft(boss);
            Assert.Equal("Scene_TestRegion_Moves", back.SceneData.SceneName);
            // (The room's other tag doors, the key door and the vault's, are further right.)
            TagDoor target = back.GameObjects.OfType<TagDoor>().Single(_d => _d.ID == "DoorToBoss");
            Assert.Equal("TestDoorMoves", target.Tag);
            Assert.Equal(target.Position.X, back.Player.Position.X, 1f);
        }
    }
}
