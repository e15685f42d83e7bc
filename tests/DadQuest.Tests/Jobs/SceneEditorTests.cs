// Job 20: the title's Scene Editor sign opens the scene editor; a scene picked from its list shows
// its chunks side by side, and a chunk card dragged onto another swaps places with it.
using System.IO;
using System.Linq;
using Dad;
using DadQuest.src.leveleditor;
using DadQuest.src.sceneEditor;
using DadQuest.src.scenes;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class SceneEditorTests
    {
        private const string Folder = "Content/Assets/json/levels/scenes/editortest";

        /// <summary>Runs a frame with the mouse over the world point, the left button held or not.</summary>
        private static void Mouse(Scene _scene, Vector2 _world, bool _down)
        {
            Vector2 window = Vector2.Transform(_world, _scene.MainCamera.GetTransform(Vector2.One)) * Screen.Scale;
            Dad.input.Input.Mouse.SetState(new MouseState((int)window.X, (int)window.Y, 0, _down ? ButtonState.Pressed : ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            DevInput.Run();
        }

        [Fact]
        public void AChunkCardDroppedOnAnotherSwapsPlacesWithIt()
        {
            LevelTestGame.Load();
            File.Delete("DadSave.JSON");
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "Scene_EditorTest.json"), "{ \"Chunks\": [ \"Tutorial_EntranceChamber\", \"Tutorial_EntranceToMovementRoom\" ] }");
            int width = Screen.Width, height = Screen.Height;
            try
            {
                SceneManager.GotoScene(new MainMenuScene(MainMenuScene.MenuState.GameSelection));
                DevInput.Run();
                // New Game, Arcade, Options, Level Editor, then Scene Editor.
                for (int i = 0; i < 4; i++)
                    DevInput.Press(Keys.S);
                DevInput.Press(Keys.Space);
                SceneEditor editor = DevInput.RunUntil<SceneEditor>();
                Assert.NotNull(editor);
                // Scene files ending in .JSON are listed with the rest.
                Assert.Contains(editor.FindAllComponents(typeof(UIButton)).OfType<UIButton>(), _b => _b.Text == Path.Combine("suburbs", "Scene_Suburbs_End.JSON"));

                // What a click on the list's entry does.
                editor.LoadLevel("editortest/Scene_EditorTest.json");
                DevInput.Run();
                LevelChunkCard[] cards = editor.GameObjects.OfType<LevelChunkCard>().ToArray();
                Assert.Equal(new[] { "Tutorial_EntranceChamber", "Tutorial_EntranceToMovementRoom" }, cards.Select(_c => _c.ChunkData.Properties.Name));
                Assert.Equal(cards[0].Size.X, cards[1].Position.X);

                Vector2 first = cards[0].Bounds.Center.ToVector2(), second = cards[1].Bounds.Center.ToVector2();
                Mouse(editor, first, false);
                Mouse(editor, first, true);
                for (int i = 1; i <= 4; i++)
                    Mouse(editor, Vector2.Lerp(first, second, i / 4f), true);
                Mouse(editor, second, false);
                for (int i = 0; i < 30; i++)
                    DevInput.Run();

                // Each card eases into the other's slot (and stops a step short of it).
                Assert.InRange(cards[1].Position.X, 0, 16);
                Assert.InRange(cards[0].Position.X, cards[1].Size.X - 16, cards[1].Size.X);
            }
            finally
            {
                Directory.Delete(Folder, true);
                SceneManager.GotoScene(new Scene());
                DevInput.Run();
                Screen.ResizeWindow(width, height);
                Screen.BorderLess = false;
            }
        }
    }
}
