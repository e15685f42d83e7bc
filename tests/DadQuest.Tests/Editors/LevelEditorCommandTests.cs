// The level editor's commands on the real editor scene's map and command stack: Execute makes the
// edit, Undo leaves the saved map exactly as it was, and Redo makes the edit again.
using System;
using System.Linq;
using Dad;
using DadQuest.src.events;
using DadQuest.src.leveleditor;
using DadQuest.src.leveleditor.commands;
using DadQuest.src.leveleditor.windows;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using Xunit;

namespace DadQuest.Tests.Editors
{
    public class LevelEditorCommandTests
    {
        private readonly LevelEditorScene m_scene;
        private readonly LEMap m_map;
        private readonly CommandStack m_commands;
        private readonly LETilemapLayer m_ground;

        public LevelEditorCommandTests()
        {
            m_scene = EditorTestSupport.Start(new LevelEditorScene("DefaultChunk"));
            m_map = EditorTestSupport.Find<LEMap>(m_scene);
            m_commands = EditorTestSupport.Find<LEInputManager>(m_scene).CommandStack;
            m_ground = m_map.Layers.OfType<LETilemapLayer>().First();
        }

        private string Saved()
        {
            return JsonConvert.SerializeObject(m_map.Serialize());
        }

        /// <summary>Executes the command through the stack, then checks Undo and Redo against the saved map.</summary>
        private void AssertUndoRedo(Command _command)
        {
            string before = Saved();
            m_commands.Execute(_command);
            string after = Saved();
            Assert.NotEqual(before, after);

            m_commands.Undo();
            Assert.Equal(before, Saved());

            m_commands.Redo();
            Assert.Equal(after, Saved());
        }

        public static TheoryData<string> TileCommands => new TheoryData<string>
        {
            "paint", "paint auto", "erase auto", "fill", "auto fill", "auto erase",
        };

        [Theory]
        [MemberData(nameof(TileCommands))]
        public void TileCommandsUndoToTheSameTiles(string _command)
        {
            // The default chunk's ground: empty above, filled along the bottom rows.
            int bottom = m_ground.Rows - 1;
            Assert.NotEqual(-1, m_ground.GetTile(5, bottom));
            Assert.Equal(-1, m_ground.GetTile(5, 2));

            switch (_command)
            {
                case "paint": AssertUndoRedo(new SetTileCommand(m_ground, 5, 2, 7, false)); break;
                case "paint auto": AssertUndoRedo(new SetTileCommand(m_ground, 5, bottom - 2, m_ground.GetAutoTileValue(5, bottom - 2), true)); break;
                case "erase auto": AssertUndoRedo(new SetTileCommand(m_ground, 5, bottom, -1, true)); break;
                case "fill": AssertUndoRedo(new FillTilesCommand(m_ground, new Point(5, 2), 3)); break;
                case "auto fill": AssertUndoRedo(new AutoFillTilesCommand(m_ground, new Point(5, 2), false)); break;
                case "auto erase": AssertUndoRedo(new AutoFillTilesCommand(m_ground, new Point(5, bottom), true)); break;
            }
        }

        [Fact]
        public void FillsCoverOnlyTheJoinedArea()
        {
            LETilemapLayer layer = (LETilemapLayer)m_map.AddLayer(LEMapLayerType.Tileset, "Test");

            // A wall of tile 1 down column 3: a fill right of it leaves the left side empty.
            for (int y = 0; y < layer.Rows; y++)
                layer.SetTile(3, y, 1);
            m_commands.Execute(new FillTilesCommand(layer, new Point(10, 2), 4));
            Assert.Equal(4, layer.GetTile(10, 2));
            Assert.Equal(1, layer.GetTile(3, 2));
            Assert.Equal(-1, layer.GetTile(1, 2));

            // Auto erase empties the filled area it touches and stops at empty cells.
            m_commands.Execute(new FillTilesCommand(layer, new Point(10, 2), -1));
            m_commands.Execute(new FillTilesCommand(layer, new Point(3, 2), -1));
            layer.SetTile(1, 1, 0);
            layer.SetTile(2, 1, 0);
            layer.SetTile(10, 10, 0);
            m_commands.Execute(new AutoFillTilesCommand(layer, new Point(1, 1), true));
            Assert.Equal(-1, layer.GetTile(2, 1));
            Assert.Equal(0, layer.GetTile(10, 10));

            // Auto fill of the rest leaves no cell empty, each fitted as a middle tile (11).
            m_commands.Execute(new AutoFillTilesCommand(layer, new Point(0, 0), false));
            for (int y = 0; y < layer.Rows; y++)
                for (int x = 0; x < layer.Columns; x++)
                    Assert.Equal(11, layer.GetTile(x, y));
        }

        [Fact]
        public void LayerCommandsUndoToTheSameLayers()
        {
            AssertUndoRedo(new AddLayerCommand(m_map, LEMapLayerType.Object, "Objects"));
            LELayer added = m_map.GetLayer("Objects");
            m_commands.Undo();
            m_commands.Redo();
            Assert.Same(added, m_map.GetLayer("Objects"));
            Assert.Same(m_scene, added.GameObject.Scene);

            // Deleting the first layer, and undoing, brings the same layer back to its place.
            LELayer first = m_map.Layers[0];
            AssertUndoRedo(new DeleteLayerCommand(m_map, first));
            Assert.DoesNotContain(first, m_map.Layers);
            m_commands.Undo();
            Assert.Same(first, m_map.Layers[0]);
            Assert.Same(m_scene, first.GameObject.Scene);
            LELayerManagerWindow layerWindow = (LELayerManagerWindow)m_scene.GetInstance("LayerManagerWindow");
            Assert.Equal(m_map.Layers.Count, layerWindow.LayerEntries.Count);
        }

        [Fact]
        public void SentMoveUndoesWithControlZAndRedoesWithControlY()
        {
            // Editor objects send their edits as command events; the input manager runs them.
            GameObject token = m_scene.AddGameObject(new GameObject(), new Vector2(10, 20));
            EventManager.FireEvent(new CommandEvent(EventType.Command, new MoveGameObjectCommand(token, new Vector2(10, 20), new Vector2(64, 32))));
            Assert.Equal(new Vector2(64, 32), token.Position);

            EditorTestSupport.PressWithControl(Keys.Z);
            Assert.Equal(new Vector2(10, 20), token.Position);
            EditorTestSupport.PressWithControl(Keys.Y);
            Assert.Equal(new Vector2(64, 32), token.Position);
        }
    }
}
