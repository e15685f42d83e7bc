// Job 19: the title's Level Editor sign opens the editor, and Ctrl+1 there play-tests the test
// chunk with its dad and HUD, and Ctrl+1 in the play-test goes back to the editor on that chunk.
using System.IO;
using System.Linq;
using Dad;
using DadQuest.src.leveleditor;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.levelgeneration;
using DadQuest.src.scenes;
using DadQuest.Tests.Editors;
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

        private static int ObjectCount(LevelChunkData _chunk)
        {
            return _chunk.ObjectLayers.Sum(_l => _l.ObjectData.Count);
        }

        [Fact]
        public void AChunkKeepsAllItsObjectsAndTheyGoWithItsLayers()
        {
            LevelEditorScene scene = EditorTestSupport.Start(new LevelEditorScene("Desert_MiniBoss"));
            LEMap map = EditorTestSupport.Find<LEMap>(scene);
            // Every object of a shipped chunk has its prefab, so a save keeps them all.
            LevelChunkData shipped = LevelChunkData.Create(File.ReadAllText("Content/Assets/json/levelchunks/chunks/desert/Desert_MiniBoss.JSON"));
            Assert.Equal(ObjectCount(shipped), ObjectCount(map.Serialize()));

            // Loading another chunk takes the first one's objects off the map.
            scene.LoadScene("Chunk_PlayerTestArea");
            DadEngine.RunFrame(EditorTestSupport.Frame, false);
            Assert.Equal(ObjectCount(map.Serialize()), scene.GameObjects.OfType<LEObjectToken>().Count());

            // So does deleting its object layer.
            foreach (LEObjectLayer layer in map.Layers.OfType<LEObjectLayer>().ToList())
                map.RemoveLayer(layer);
            DadEngine.RunFrame(EditorTestSupport.Frame, false);
            Assert.Empty(scene.GameObjects.OfType<LEObjectToken>());
            SceneManager.GotoScene(new Scene());
        }
    }
}
