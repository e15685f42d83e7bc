// A death: the dad's health runs out, he plays his death, the screen darkens, and the game goes
// to the death scene.
using Dad;
using DadQuest.src.hud;
using DadQuest.src.player;
using DadQuest.src.scenes;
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
            Dad.SceneManager.GotoScene(level);
            RunFrame();

            DadStats.Dad.Die();
            for (int i = 0; i < 600 && Dad.SceneManager.CurrentScene == level; i++)
                RunFrame();

            Scene reached = Dad.SceneManager.CurrentScene;
            Dad.SceneManager.GotoScene(new Scene());
            RunFrame();
            Assert.IsType<DeathScene>(reached);
        }
    }
}
