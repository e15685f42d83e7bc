// The title's sign post: each sign, chosen with the keys, leads where its handler goes.
using System;
using System.IO;
using Dad;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Screens
{
    public class MainMenuTests
    {
        private const float Frame = 1f / 60f;

        private static void RunFrame(params Keys[] _held)
        {
            Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
            DadEngine.RunFrame(Frame, false);
        }

        /// <summary>Opens the title on the game choices, moves down to the sign and confirms it.</summary>
        private static Scene ConfirmSign(int _index)
        {
            GameStart.Start();
            // With no save there is no Continue sign: New Game, Arcade, Options, the two editors.
            File.Delete("DadSave.JSON");
            MainMenuScene menu = new MainMenuScene(MainMenuScene.MenuState.GameSelection);
            Dad.SceneManager.GotoScene(menu);
            RunFrame();
            Assert.Same(menu, Dad.SceneManager.CurrentScene);

            for (int i = 0; i < _index; i++)
            {
                RunFrame(Keys.S);
                RunFrame();
            }
            RunFrame(Keys.Space);

            for (int i = 0; i < 240 && Dad.SceneManager.CurrentScene == menu; i++)
                RunFrame();
            return Dad.SceneManager.CurrentScene;
        }

        [Theory]
        [InlineData(0, typeof(IntroVideoScene))]
        [InlineData(1, typeof(NewGameMenuScene))]
        [InlineData(2, typeof(OptionMenuScene))]
        public void EachSignLeadsWhereItsHandlerGoes(int _sign, Type _scene)
        {
            Scene reached = ConfirmSign(_sign);
            // Leaves no menu running for the tests that follow.
            Dad.SceneManager.GotoScene(new Scene());
            RunFrame();
            Assert.IsType(_scene, reached);
        }
    }
}
