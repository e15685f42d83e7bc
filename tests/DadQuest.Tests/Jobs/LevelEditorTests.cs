// Job 19: the title's Level Editor sign opens the editor, and Ctrl+1 there play-tests the test
// chunk with its dad and HUD, and Ctrl+1 in the play-test goes back to the editor on that chunk;
// objects placed from the prefab list work there as in a level. A shipped chunk keeps all its
// objects, and they leave the map with their chunk or their layer.
using System.IO;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.leveleditor;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.scenes;
using DadQuest.Tests.Editors;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json.Linq;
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

        [Fact]
        public void ObjectsPlacedFromThePrefabListWorkInThePlayTestAsInALevel()
        {
            LevelTestGame.Load();
            // A game as the title's Level Editor sign starts one for the play-test.
            Flags.Init();
            LevelGeneration.InitGame("playertestarea");
            DadStats.Init();
            LevelManager.CurrentRegion = LevelManager.GetLevelData(RegionEnum.Tutorial);

            // Each as the prefab list places it, its ID and connection typed in the instance window.
            JObject chunk = JObject.Parse(File.ReadAllText("Content/Assets/json/levelchunks/Chunk_PlayerTestArea.JSON"));
            JArray objects = (JArray)chunk["ObjectLayers"][0]["ObjectData"];
            void Place(string _prefab, float _x, float _y, string _id = null, string _connection = null)
            {
                ObjectInstanceData data = new ObjectInstanceData(LevelEditor.GetPrefabData(_prefab)) { X = _x, Y = _y, ID = _id };
                if (_connection != null)
                    data.Connections = new System.Collections.Generic.List<string> { _connection };
                objects.Add(JObject.FromObject(data));
            }
            Place("Trigger_3x3", 400, 416, "Trigger");
            Place("SwitchDoor", 600, 416, null, "Trigger");
            Place("Enemy_ArmorPig", 900, 384);
            string file = Path.GetTempFileName();
            File.WriteAllText(file, chunk.ToString());
            try
            {
                SceneManager.GotoScene(new GeneratedLevelArea(file));
                JobWorld.Run(30);
                src.player.Player dad = PlayerManager.Player;
                SwitchDoor door = SceneManager.CurrentScene.GameObjects.OfType<SwitchDoor>().Single();
                Assert.True(door.HitBox.Active);

                // Walking in, the trigger opens the door.
                for (int i = 0; i < 300 && dad.Position.X < door.Position.X + 64; i++)
                    JobWorld.Run(1, Keys.D);
                Assert.False(door.HitBox.Active);
                Assert.True(dad.Position.X >= door.Position.X + 64, "past the door");
                // Ahead of the pig (it faces right), it charges him.
                DQGameObject pig = SceneManager.CurrentScene.GameObjects.OfType<src.enemies.enemies.armorpig.EnemyArmorPig>().Single();
                dad.Position = new Vector2(pig.Position.X + 150, dad.Position.Y);
                for (int i = 0; i < 600 && DadStats.Dad.Health == DadStats.Dad.MaxHealth; i++)
                    JobWorld.Run(1);
                Assert.True(DadStats.Dad.Health < DadStats.Dad.MaxHealth);
            }
            finally
            {
                File.Delete(file);
                JobWorld.End();
                DadStats.Init();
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
