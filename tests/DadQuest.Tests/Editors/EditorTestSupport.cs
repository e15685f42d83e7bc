// Starts the editors as the game does: a real engine and device, every texture and font in
// Assets, the level editor's prefabs and cursors, and the wanted scene made current.
using System.IO;
using System.Linq;
using Dad;
using DadQuest.src.leveleditor;
using DadQuest.Tests.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.Tests.Editors
{
    internal static class EditorTestSupport
    {
        public const float Frame = 1f / 60f;

        private static bool s_loaded;

        public static void LoadAssets()
        {
            if (s_loaded)
                return;

            GraphicsDevice device = TestGraphics.Device;
            for (int i = 0; i < TextureClass.pathArray.Length; i++)
                Dad.Assets.AddTexture2D(((TextureEnum)i).ToString(), DadEngine.Instance.Content.Load<Texture2D>(TextureClass.pathArray[i].Split('.')[0]));
            for (int i = 0; i < FontClass.pathArray.Length; i++)
                Dad.Assets.AddSpriteFont(((FontEnum)i).ToString(), DadEngine.Instance.Content.Load<SpriteFont>(FontClass.pathArray[i].Split('.')[0]));

            LevelEditor.Init(File.ReadAllText("Content/Assets/json/leveleditor/LevelEditorValues.JSON"));
            s_loaded = true;
        }

        /// <summary>Makes the scene current (its Init and PostInit run) and runs one frame of it.</summary>
        public static T Start<T>(T _scene) where T : Scene
        {
            LoadAssets();
            SceneManager.GotoScene(_scene);
            DadEngine.RunFrame(Frame, false);
            return _scene;
        }

        /// <summary>Holds Control for a frame, then presses the key with it.</summary>
        public static void PressWithControl(Keys _key)
        {
            Dad.input.Input.Keyboard.SetState(new KeyboardState(Keys.LeftControl));
            DadEngine.RunFrame(Frame, false);
            Dad.input.Input.Keyboard.SetState(new KeyboardState(Keys.LeftControl, _key));
            DadEngine.RunFrame(Frame, false);
        }

        public static T Find<T>(Scene _scene) where T : Component
        {
            return (T)_scene.FindAllComponents(typeof(T)).Single();
        }
    }
}
