// Job 18, the content lock: while DadGame.EAFirstContentLock is on, the library's top door
// (LibraryTop_Entrance) leads to the early-access end scene instead of the library's top, and
// that scene back to the title.
using System;
using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class ContentLockTests : IDisposable
    {
        public void Dispose()
        {
            JobPlayer.Leave();
        }

        [Fact]
        public void TheLibrarysTopDoorLeadsToTheEarlyAccessEnd()
        {
            JobPlayer.NewGame("Dad");
            // Where the terminal's "goto Library LibraryEntrance" sends the dad.
            LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Library, "LibraryEntrance", TransitionEffect.FadeToBlack, 0.1f);
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene));

            // Up the steps, at the door.
            LibraryExteriorDoor door = (LibraryExteriorDoor)JobPlayer.Level.FindGameObjectWithTag("LibraryTop_Entrance");
            JobPlayer.Level.Player.Position = door.Position - new Vector2(0, 40);
            JobPlayer.Hold(0.5f);
            JobPlayer.Tap(Keys.E);

            Assert.True(JobPlayer.RunUntil(() => SceneManager.CurrentScene is EarlyAccessEndScene, 3));
            Assert.True(DadGame.EAFirstContentLock);

            // Once its thanks have faded in, confirming goes back to the title.
            JobPlayer.Hold(2);
            JobPlayer.Tap(Keys.Space);
            Assert.True(JobPlayer.Reach(_s => _s is MainMenuScene));
        }
    }
}
