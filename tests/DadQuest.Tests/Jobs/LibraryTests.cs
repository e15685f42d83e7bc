// Job 18's library, inside: E at a book opens its text across the screen; a crumbling platform the
// dad stands on shakes and falls away, dropping him.
using System;
using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class LibraryTests : IDisposable
    {
        public void Dispose()
        {
            JobWorld.End();
        }

        [Fact]
        public void ABookIsReadAndACrumblingPlatformFallsAwayUnderTheDad()
        {
            JobWorld.NewGame(0);
            LevelScene library = JobWorld.Goto(RegionEnum.Library, "LibraryEntrance");

            JobWorld.StandAt(library, library.FindGameObjectWithID("GravelBook"));
            JobWorld.Press(Keys.E, 60);
            Assert.StartsWith("A History of Gravel", TextSequence.CurrentTargetTextBox.Text);
            Assert.False(TextSequence.CurrentTargetTextBox.RenderSetting.IsWorld);
            JobWorld.PageToEnd();
            Assert.Equal(0, TextSequence.CurrentActiveSequences);

            GameObject platform = library.FindGameObjectWithID("CrumbleLow1");
            library.Player.Position = platform.Position + new Vector2(16, -40);
            JobWorld.Run(20);
            float standing = library.Player.Position.Y;
            Assert.Same(library, platform.Scene);
            // It shakes left, then right, for 0.66 s in all before it goes.
            JobWorld.Run(15);
            Assert.Same(library, platform.Scene);
            JobWorld.RunUntil(() => platform.Scene == null, "the platform crumbles", 120);
            JobWorld.Run(60);
            Assert.True(library.Player.Position.Y > standing + 64);
        }
    }
}
