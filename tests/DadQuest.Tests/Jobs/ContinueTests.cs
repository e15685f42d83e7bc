// Job 3, Continue: once a game is saved, the title's sign post offers Continue under New Game,
// and choosing it brings the saved game back where it was saved.
using System.IO;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class ContinueTests : System.IDisposable
    {
        public void Dispose()
        {
            File.Delete("DadSave.JSON");
            JobWorld.End();
        }

        [Fact]
        public void TheTitlesContinueSignLoadsTheSavedGame()
        {
            JobWorld.NewGame(42);
            string savedScene = JobWorld.Goto(RegionEnum.Suburbs, "ToyShop").SceneData.SceneName;
            Flags.Save();

            // Back at the title with nothing of that game in memory.
            DadStats.Init();
            ChildStats.Init();
            Flags.Init();
            Dad.SceneManager.GotoScene(new MainMenuScene(MainMenuScene.MenuState.GameSelection));
            JobWorld.Run(1);
            JobWorld.Press(Keys.S, 1);
            JobWorld.Press(Keys.Space, 1);

            LevelScene level = JobWorld.RunUntil<LevelScene>();
            Assert.Equal(RegionEnum.Suburbs, LevelManager.CurrentRegion.Region);
            Assert.Equal(savedScene, level.SceneData.SceneName);
            Assert.Equal(42, DadStats.Dad.Gravel);
            Assert.True(Flags.GetBool(FlagType.PlayerHasChild));
            Assert.True(level.Player.HoldingChild);
        }
    }
}
