// Job 17, Exit menu: Esc in play opens it over the paused level, and its last button goes back
// to the title's game choices, which take input again.
using System;
using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class ExitMenuTests : IDisposable
    {
        public void Dispose()
        {
            JobPlayer.Leave();
        }

        [Fact]
        public void EscOpensTheMenuWhoseExitButtonLeadsToTheTitle()
        {
            JobPlayer.NewGame("Dad");
            // A tutorial room no cutscene holds.
            LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Tutorial, "BigDoorFallEntrance", TransitionEffect.FadeToBlack, 0.1f);
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene));
            JobPlayer.MouseAway();
            JobPlayer.Hold(1);

            JobPlayer.Tap(Keys.Escape);
            Assert.True(Pause.Paused);

            // Back, Controls, Exit to Title.
            JobPlayer.Tap(Keys.S);
            JobPlayer.Tap(Keys.S);
            JobPlayer.Tap(Keys.Space);
            Assert.True(JobPlayer.Reach(_s => _s is MainMenuScene));
            // Unpaused, so its first sign starts a new game again.
            JobPlayer.Tap(Keys.Space);
            Assert.True(JobPlayer.Reach(_s => _s is IntroVideoScene));
        }
    }
}
