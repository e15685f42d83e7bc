// Job 2, New Game: the intro (Esc skips it), the tutorial's opening talk that hands the dad his
// controls, and the child room's selection and naming that send him back with a child.
using System;
using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class NewGameTests : IDisposable
    {
        public void Dispose()
        {
            JobPlayer.Leave();
        }

        [Fact]
        public void IntroSkipsToTheTutorialWhoseTalkEndsAndWhoseChildRoomGivesANamedChild()
        {
            // What the title's New Game sign does before the intro.
            JobPlayer.NewGame("Dad");
            SceneManager.GotoScene(new IntroVideoScene());
            JobPlayer.Hold(1);

            JobPlayer.Tap(Keys.Escape);
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene));
            Assert.Equal("Scene_Tutorial_Entrance", JobPlayer.Level.SceneData.SceneName);

            // The secretary's opening talk holds the controls until it is read through.
            Assert.True(JobPlayer.TalkThrough());
            float startX = JobPlayer.Level.Player.Position.X;
            JobPlayer.Hold(1, Keys.D);
            Assert.True(JobPlayer.Level.Player.Position.X > startX + 100);

            // Walking on reaches the child room, whose pedestals open the child selection.
            Assert.True(JobPlayer.RunUntil(() => SceneManager.CurrentScene is ChildSelectionScene, 30, Keys.D));
            JobPlayer.Hold(1);
            JobPlayer.Tap(Keys.Space);
            JobPlayer.Tap(Keys.Enter);
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene));

            Assert.Equal("Scene_Tutorial_ChildRoom", JobPlayer.Level.SceneData.SceneName);
            Assert.True(Flags.GetBool(FlagType.PlayerHasChild));
            Assert.True(Flags.GetBool(FlagType.FirstChildSelect));
            Assert.False(string.IsNullOrEmpty(Flags.GetString(FlagType.PlayerChildName)));
            Assert.NotNull(JobPlayer.Level.Player.Child);
        }
    }
}
