// Job 1, Start: the logo fades in and out to the title, whose Enter brings in the sign post of
// game choices and whose Esc takes it away again.
using System;
using System.Linq;
using Dad;
using DadQuest.src.menu;
using DadQuest.src.scenes;
using DadQuest.Tests.Screens;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class StartTests : IDisposable
    {
        public void Dispose()
        {
            JobPlayer.Leave();
        }

        [Fact]
        public void TheLogoLeadsToTheTitleWhoseSignPostEnterBringsAndEscTakes()
        {
            GameStart.Start();
            JobPlayer.Load();
            SceneManager.GotoScene(new SMLogoScene());
            JobPlayer.MouseAway();
            Assert.True(JobPlayer.Reach(_s => _s is MainMenuScene, 8));
            MainMenuSignPost signPost = SceneManager.CurrentScene.GameObjects.OfType<MainMenuSignPost>().Single();
            JobPlayer.Hold(1);
            Assert.False(signPost.InputEnabled);

            JobPlayer.Tap(Keys.Enter);
            Assert.True(signPost.InputEnabled);
            JobPlayer.Tap(Keys.Escape);
            Assert.False(signPost.InputEnabled);
            Assert.IsType<MainMenuScene>(SceneManager.CurrentScene);
        }
    }
}
