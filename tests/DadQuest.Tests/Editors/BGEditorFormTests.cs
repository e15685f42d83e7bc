// The BG chunk editor's panel: Load lists the chunk files and picking one puts the chunk's sprites
// in the scene; New clears them; the panel closes only when the scene lets it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dad;
using DadQuest.src.bgeditor;
using DadQuest.src.bgeditor.commands;
using DadQuest.src.leveleditor;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using Xunit;

namespace DadQuest.Tests.Editors
{
    /// <summary>
    /// Drives the real chunk editor scene through its panel's buttons, using a chunk file written
    /// for the test and deleted again at the end.
    /// </summary>
    public class BGEditorFormTests
    {
        /// <summary>
        /// Calls the button's Pressed handler with the button itself, so a press needs no input
        /// state or frame.
        /// </summary>
        private static void Press(UIButton _button)
        {
            _button.Pressed(_button);
        }

        /// <summary>
        /// Single throws when no button, or more than one, has the text, so a missing or repeated
        /// label fails the test.
        /// </summary>
        private static UIButton Button(IEnumerable<UIButton> _buttons, string _text)
        {
            return _buttons.Single(_b => _b.Text == _text);
        }

        [Fact]
        public void LoadPutsTheChunksSpritesInTheScene()
        {
            // The file list names files relative to the chunks folder, which is why the entry
            // pressed below is "editortest" joined with "Chunk.JSON".
            string directory = Path.Combine("Content", "Assets", "json", "background", "chunks", "editortest");
            Directory.CreateDirectory(directory);
            // The two sprite offsets, (10, 20) and (300, 40), are the positions the load is
            // expected to give the sprite objects.
            BGChunkData data = new BGChunkData { Width = 400, Height = 200 };
            data.Sprites.Add(new BGSpriteData { Name = "a", Offset = new Vector2(10, 20), Texture = (TextureEnum)0, SourceRect = new Rectangle(0, 0, 8, 8) });
            data.Sprites.Add(new BGSpriteData { Name = "b", Offset = new Vector2(300, 40), Texture = (TextureEnum)0, SourceRect = new Rectangle(0, 0, 4, 4) });
            File.WriteAllText(Path.Combine(directory, "Chunk.JSON"), JsonConvert.SerializeObject(data));

            try
            {
                BGChunkEditorScene scene = EditorTestSupport.Start(new BGChunkEditorScene());
                BGEditorForm form = scene.GameObjects.OfType<BGEditorForm>().Single();
                Assert.Same(form, BGEditor.Form);

                Press(Button(form.GetComponents<UIButton>(), "Load"));
                // Pressing Load fills the window's inside content with one object per file, each
                // carrying a button.
                IEnumerable<UIButton> files = form.Window.InsideContent.Select(_g => _g.GetComponent<UIButton>());
                Press(Button(files, Path.Combine("editortest", "Chunk.JSON")));
                // The scene's changes are applied before its GameObjects are read.
                scene.ApplyChanges();

                Assert.Equal(new[] { new Vector2(10, 20), new Vector2(300, 40) },
                    scene.GameObjects.OfType<BGSpriteObject>().Select(_s => _s.Position));
                Assert.Equal("Chunk.JSON - DQ BG Editor", form.Text);

                // Loading again replaces the shown chunk, and commands run on the editor's stack.
                Press(Button(form.GetComponents<UIButton>(), "Load"));
                Press(Button(form.Window.InsideContent.Select(_g => _g.GetComponent<UIButton>()), Path.Combine("editortest", "Chunk.JSON")));
                scene.ApplyChanges();
                // After a second load the scene holds exactly one chunk object, and it is the one
                // GetChunk returns.
                Assert.Same(scene.GetChunk(), scene.GameObjects.OfType<BGChunkObject>().Single());
                BGEditor.ExecuteCommand(new CreateSpriteCommand(data.Sprites[0]));

                Press(Button(form.GetComponents<UIButton>(), "New"));
                Assert.Empty(scene.GameObjects.OfType<BGSpriteObject>());

                // The panel stays until the scene ends, which lets it close.
                form.Close();
                // Close alone leaves the form in the scene.
                Assert.Same(scene, form.Scene);
                SceneManager.GotoScene(new Scene());
                DadEngine.RunFrame(EditorTestSupport.Frame, false);
                Assert.Null(form.Scene);
            }
            finally
            {
                // Runs even when an assertion fails, so the chunk file never stays behind for
                // later runs.
                Directory.Delete(directory, true);
            }
        }
    }
}
