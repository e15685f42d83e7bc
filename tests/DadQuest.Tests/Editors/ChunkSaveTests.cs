// Saving a chunk in the level editor with Ctrl+S and loading it back in the editor gives the same
// chunk, and the saved file is one the game's chunk loading reads.
using System.IO;
using System.Linq;
using Dad;
using DadQuest.src.leveleditor;
using DadQuest.src.levelgeneration;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using Xunit;

namespace DadQuest.Tests.Editors
{
    public class ChunkSaveTests
    {
        [Fact]
        public void SavedChunkLoadsBackTheSame()
        {
            const string name = "EditorSaveTest";
            string path = "Content/Assets/json/levelchunks/" + name + ".JSON";
            // Clears any chunk file left by an earlier run, so the File.Exists check after Ctrl+S
            // shows that this run's save wrote it.
            File.Delete(path);

            LevelEditorScene scene = EditorTestSupport.Start(new LevelEditorScene("DefaultChunk"));
            LEMap map = EditorTestSupport.Find<LEMap>(scene);
            // A new name and difficulty, one painted tile and an added object layer make the saved
            // map differ from DefaultChunk, so each of them must survive the round trip.
            map.ChunkProperties.Name = name;
            map.ChunkProperties.Difficulty = 3;
            LETilemapLayer ground = map.Layers.OfType<LETilemapLayer>().First();
            ground.SetTile(2, 2, 5);
            LEObjectLayer objects = (LEObjectLayer)map.AddLayer(LEMapLayerType.Object, "Added");
            objects.AddNewObject(new ObjectInstanceData(LevelEditor.GetPrefabData("SequenceNode"))
            {
                ID = "Start", X = 96, Y = 64, State = "sceneinit", Tag = "First", Connections = new[] { "Next" }.ToList(),
            });
            DadEngine.RunFrame(EditorTestSupport.Frame, false);

            // PressWithControl runs two frames, first with Control alone and then with Control and
            // S, which the editor takes as its save shortcut.
            EditorTestSupport.PressWithControl(Keys.S);
            Assert.True(File.Exists(path));
            // The expected JSON is taken from the editor's map after saving and compared as a
            // whole string, so any field lost on reload fails the test.
            string saved = JsonConvert.SerializeObject(map.Serialize());

            try
            {
                // A LevelEditorScene made with the chunk name loads the file that was just
                // written.
                LevelEditorScene loaded = EditorTestSupport.Start(new LevelEditorScene(name));
                Assert.Equal(saved, JsonConvert.SerializeObject(EditorTestSupport.Find<LEMap>(loaded).Serialize()));

                // The game reads the same file into the same chunk.
                LevelChunkData game = LevelChunkData.Create(File.ReadAllText(path));
                Assert.Equal(name, game.Properties.Name);
                // The game's tile layer is found by the editor layer's name and must hold exactly
                // the string that the editor layer saves.
                Assert.Equal(ground.SaveToString(), game.TileLayers.Single(_l => _l.Name == ground.LayerName).TileData);
                ObjectInstanceData start = game.ObjectLayers.Single(_l => _l.Name == "Added").ObjectData.Single();
                Assert.Equal(("Start", 96f, 64f, "First"), (start.ID, start.X, start.Y, start.Tag));
                Assert.Equal(new[] { "Next" }, start.Connections);
            }
            finally
            {
                // Runs even when an assertion fails, so the test chunk is not left behind among
                // the game's level chunks.
                File.Delete(path);
            }
        }
    }
}
