// A death: the dad's health runs out, he plays his death, the screen darkens, and the game goes
// to the death scene.
using System.Linq;
using Dad;
using Dad.components;
using DadQuest.src.hud;
using DadQuest.src.player;
using DadQuest.src.scenes;
using DadQuest.Tests.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Screens
{
    public class DeathTests
    {
        private const float Frame = 1f / 60f;

        private static void RunFrame()
        {
            Dad.input.Input.Keyboard.SetState(new KeyboardState());
            DadEngine.RunFrame(Frame, false);
        }

        [Fact]
        public void DyingSendsThePlayerToTheDeathScene()
        {
            GameStart.Start();
            Flags.Init();
            DadQuest.src.inventory.Inventory.Init();
            DQScene level = new DQScene();
            global::DadQuest.src.player.Player player = new global::DadQuest.src.player.Player();
            level.AddGameObject(player, new Vector2(100, 100));
            level.AddGameObject(new Hud());
            // The camera looks away from the world's origin, as it does in a level.
            level.MainCamera.Position = new Vector2(100, 100);
            Dad.SceneManager.GotoScene(level);
            RunFrame();

            DadStats.Dad.Die();
            Box fade = null;
            for (int i = 0; i < 600 && (fade == null || fade.Color.A < 255); i++)
            {
                RunFrame();
                fade = level.FindAllComponents(typeof(Box)).OfType<Box>().FirstOrDefault(_b => _b.Size == Screen.Dimensions.ToPoint());
            }
            // One second into the fade, every corner of the screen is black.
            Color[,] screen = TestGraphics.Capture(Screen.Width, Screen.Height, level.Render);
            for (int i = 0; i < 600 && Dad.SceneManager.CurrentScene == level; i++)
                RunFrame();

            Scene reached = Dad.SceneManager.CurrentScene;
            Dad.SceneManager.GotoScene(new Scene());
            RunFrame();
            Assert.IsType<DeathScene>(reached);
            foreach (Color corner in new[] { screen[0, 0], screen[Screen.Width - 1, 0], screen[0, Screen.Height - 1], screen[Screen.Width - 1, Screen.Height - 1] })
                Assert.Equal(Color.Black, corner);
        }
    }
}
