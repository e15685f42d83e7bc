// Job 19: the title's Level Editor sign opens the editor, and Ctrl+1 there play-tests the test
// chunk with its dad and HUD, and Ctrl+1 in the play-test goes back to the editor on that chunk.
using System.IO;
using Dad;
using DadQuest.src.scenes;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class LevelEditorTests
    {
        [Fact]
        public void TheTitlesSignOpensTheEditorWhoseControlOnePlayTestsTheChunk()
        {
            LevelTestGame.Load();
            File.Delete("DadSave.JSON");
            int width = Screen.Width, height = Screen.Height;
            try
            {
                SceneManager.GotoScene(new MainMenuScene(MainMenuScene.MenuState.GameSelection));
                DevInput.Run();
                // New Game, Arcade, Options, then Level Editor.
                for (int i = 0; i < 3; i++)
                    DevInput.Press(Keys.S);
                DevInput.Press(Keys.Space);
                Assert.NotNull(DevInput.RunUntil<LevelEditorScene>());

                DevInput.Press(Keys.D1, Keys.LeftControl);
                GeneratedLevelArea area = DevInput.RunUntil<GeneratedLevelArea>();
                Assert.NotNull(area);
                for (int i = 0; i < 30; i++)
                    DevInput.Run(Keys.D);
                Assert.IsType<src.player.Player>(area.GetInstance("player"));
                Assert.Same(area, SceneManager.CurrentScene);

                DevInput.Press(Keys.D1, Keys.LeftControl);
                Assert.NotNull(DevInput.RunUntil<LevelEditorScene>());
            }
            finally
            {
                SceneManager.GotoScene(new Scene());
                DevInput.Run();
                Screen.ResizeWindow(width, height);
                Screen.BorderLess = false;
            }
        }
    }
}
