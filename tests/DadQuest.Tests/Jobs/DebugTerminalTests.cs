// Job 23: Ctrl+T in a level opens the debug terminal; a typed line runs on Enter, and every
// command its parser offers does its work; Up and Down recall earlier lines; goto reaches a
// tagged place and edit opens the level editor on the current chunk.
using System;
using System.IO;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.debug;
using DadQuest.src.inventory;
using DadQuest.src.leveleditor;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.src.scenes;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static DadQuest.src.debug.DebugParser;

namespace DadQuest.Tests.Jobs
{
    public class DebugTerminalTests
    {
        /// <summary>
        /// A double space would leave an empty token between the words.
        /// </summary>
        private static CommandResult Run(string _line)
        {
            // Split as the terminal splits what it is given.
            return ExecuteCommand(_line.Split(' '));
        }

        /// <summary>
        /// The loop runs frames, up to 600 of them, until the manager has a level at the wanted
        /// scene index and no scene transition is running. If the cap is reached, it returns
        /// whatever level is current.
        /// </summary>
        private static LevelScene RunUntilLevel(int _sceneIndex)
        {
            for (int i = 0; i < 600 && (LevelManager.CurrentLevelScene == null || LevelManager.SceneIndex != _sceneIndex || SceneManager.CurrentTransition != null); i++)
                DevInput.Run();
            return LevelManager.CurrentLevelScene;
        }

        [Fact]
        public void EveryCommandDoesItsWork()
        {
            LevelTestGame.Load();
            Flags.Init();
            LevelGeneration.InitGame("Dad");
            DadStats.Init();
            ChildStats.Reset(PlayerManager.GetChildClass(ChildClassEnum.Child_Male));
            LevelManager.GotoLevel(RegionEnum.Tutorial, 1);
            LevelScene level = RunUntilLevel(1);
            // The window size and the cursor setting are recorded so that finally can put them
            // back.
            int width = Screen.Width, height = Screen.Height;
            bool cursor = DadGame.CursorVisible;
            try
            {
                int gravel = DadStats.Dad.Gravel;
                // Opened, closed and opened again: Ctrl+T types nothing into the field.
                for (int i = 0; i < 3; i++)
                    DevInput.Press(Keys.T, Keys.LeftControl);
                Assert.True(Pause.Paused);
                DevInput.TypeLine("addGravel 5");
                Assert.Equal(gravel + 5, DadStats.Dad.Gravel);
                // Up recalls older lines, Down newer ones.
                DevInput.TypeLine("bogus");
                TextField field = level.FindAllComponents(typeof(TextField)).OfType<TextField>().Single(_f => _f.InFocus);
                // Up, Up, Down read the text after each key: first the newest line, then the older
                // one, then the newer one again.
                string[] recalled = new[] { Keys.Up, Keys.Up, Keys.Down }.Select(_k => { DevInput.Press(_k); return field.Text; }).ToArray();
                Assert.Equal(new[] { "bogus", "addGravel 5", "bogus" }, recalled);
                // Enter runs the recalled "bogus" line, which only returns a failure.
                DevInput.Press(Keys.Enter);

                // These lines go straight to the parser, skipping the terminal's field. Adding -2
                // after the earlier +5 leaves gravel up by 3.
                Assert.Equal(CommandResult.SUCCESS, Run("addGravel -2"));
                Assert.Equal(gravel + 3, DadStats.Dad.Gravel);
                Assert.Equal(CommandResult.FAILURE, Run("addGravel lots"));
                Assert.Equal(CommandResult.FAILURE, Run("bogus"));

                Assert.Equal(CommandResult.SUCCESS, Run("setBool HasDadGear true"));
                Assert.True(Flags.GetBool(FlagType.HasDadGear));
                // An unparsable bool throws rather than returning FAILURE.
                Assert.Throws<FormatException>(() => Run("setBool HasDadGear maybe"));
                Assert.Equal(CommandResult.SUCCESS, Run("setInt TowersCompleted 2"));
                Assert.Equal(2, Flags.GetInt(FlagType.TowersCompleted));

                Assert.Equal(CommandResult.SUCCESS, Run("framerate 1"));
                Assert.Equal(TimeSpan.FromSeconds(1), DadEngine.Instance.TargetElapsedTime);
                // The frame rate goes back to 60, so later frames in the test run at the normal
                // rate.
                Run("framerate 60");

                Assert.Equal(CommandResult.SUCCESS, Run("addChild"));
                Assert.NotNull(level.Player.Child);
                ChildStats.Child.AddExp(2);
                Assert.Equal(CommandResult.SUCCESS, Run("reset child"));
                Assert.Equal(0, ChildStats.Child.Exp);
                foreach (string target in new[] { "PlayerChild", "EnemyEggman", "EnemyEggChef", "EnemyBounceRoller", "BadEgg", "BadEggChild", "ArmorPig" })
                    Assert.Equal(CommandResult.SUCCESS, Run("reload " + target));

                Assert.Equal(CommandResult.SUCCESS, Run("cursor"));
                Assert.Equal(!cursor, DadGame.CursorVisible);
                // The save file is deleted first, so its presence afterwards proves that save
                // wrote it.
                File.Delete("DadSave.JSON");
                Assert.Equal(CommandResult.SUCCESS, Run("save"));
                Assert.True(File.Exists("DadSave.JSON"));

                Assert.Equal(CommandResult.SUCCESS, Run("add badge Badge_Forest"));
                Assert.NotNull(Inventory.HasBadge(BadgeEnum.Badge_Forest));
                Assert.Equal(CommandResult.SUCCESS, Run("add heirloom Heirloom_Sandwich"));
                Assert.NotNull(Inventory.HasHeirloom(HeirloomEnum.Heirloom_Sandwich));
                Assert.Equal(CommandResult.SUCCESS, Run("add toy Toy_Boomerang"));
                Assert.True(Inventory.HasToyInBag(ToyEnum.Toy_Boomerang));
                Assert.Equal(CommandResult.FAILURE, Run("add toy Toy_Nothing"));
                Assert.Equal(CommandResult.SUCCESS, Run("add toybag"));
                Assert.True(Flags.GetBool(FlagType.ToyBagUnlocked));
                // Unlocking the toy bag also sets one equip slot.
                Assert.Equal(1, Flags.GetInt(FlagType.NumToyEquipSlots));

                DadStats.Dad.Health = 1;
                Assert.Equal(CommandResult.SUCCESS, Run("heal"));
                Assert.Equal(DadStats.Dad.MaxHealth, DadStats.Dad.Health);
                Assert.Equal(CommandResult.SUCCESS, Run("maxexp"));
                Assert.Equal(ChildStats.Child.MaxExp, ChildStats.Child.Exp);

                // Ctrl+T closes the terminal before goto, which unpauses the game.
                DevInput.Press(Keys.T, Keys.LeftControl);
                Assert.False(Pause.Paused);
                Assert.Equal(CommandResult.SUCCESS, Run("goto Tutorial TutorialStart"));
                // The Tutorial's TutorialStart place is scene index 0.
                level = RunUntilLevel(0);
                Assert.NotNull(level.FindGameObjectWithTag("TutorialStart"));
                // The tutorial's first scene starts its cutscene; it is not what this test is about.
                Sequence.StopAll();

                string chunk = level.GetCurrentChunkData().Properties.Name;
                Assert.Equal(CommandResult.SUCCESS, Run("edit"));
                LevelEditorScene editor = DevInput.RunUntil<LevelEditorScene>();
                // The editor has to open on the chunk the dad was standing in.
                Assert.Equal(chunk, ((LEMap)editor.FindAllComponents(typeof(LEMap)).Single()).ChunkProperties.Name);
            }
            finally
            {
                File.Delete("DadSave.JSON");
                DadGame.CursorVisible = cursor;
                Sequence.StopAll();
                Coroutine.StopAll();
                // An empty scene replaces the level, and the frame that follows lets that switch
                // take effect before the window is restored.
                SceneManager.GotoScene(new Scene());
                DevInput.Run();
                Screen.ResizeWindow(width, height);
                Screen.BorderLess = false;
            }
        }
    }
}
