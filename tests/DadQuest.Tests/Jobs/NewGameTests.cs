// Job 2, New Game: the intro (Esc skips it), the tutorial's opening talk that hands the dad his
// controls, the secretary's introductions and gear lesson that open the dad's gear screen, and the
// child room's selection and naming that send him back with a child.
using System;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.hud;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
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

        /// <summary>What the title's New Game sign does, then Esc through the intro to the tutorial's first scene.</summary>
        private static void StartNewGame()
        {
            JobPlayer.NewGame("Dad");
            SceneManager.GotoScene(new IntroVideoScene());
            JobPlayer.Hold(1);

            JobPlayer.Tap(Keys.Escape);
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene));
            Assert.Equal("Scene_Tutorial_Entrance", JobPlayer.Level.SceneData.SceneName);
        }

        [Fact]
        public void TheSecretaryIntroducesHerselfThenTeachesTheGearAndOpensTheGearScreen()
        {
            StartNewGame();
            Assert.True(JobPlayer.TalkThrough());
            TutorialSecretaryNPC secretary = JobPlayer.Level.GameObjects.OfType<TutorialSecretaryNPC>().Single();
            PauseMenu gear = JobPlayer.Level.GameObjects.OfType<PauseMenu>().Single();

            // Walking up to her plays her introductions; walking on past her, her gear lesson.
            Assert.True(JobPlayer.RunUntil(() => TextSequence.CurrentActiveSequences > 0, 10, Keys.D));
            Assert.Equal("Talk2", secretary.Data.StoredID);
            Assert.False(Flags.GetBool(FlagType.HasDadGear));
            Assert.True(JobPlayer.TalkThrough());

            Assert.True(JobPlayer.RunUntil(() => TextSequence.CurrentActiveSequences > 0, 10, Keys.D));
            Assert.Equal("", secretary.Data.StoredID);
            Assert.True(Flags.GetBool(FlagType.HasDadGear));
            // Its last page, Press, opens the gear screen.
            Assert.True(JobPlayer.RunUntil(() =>
            {
                if (TextSequence.CurrentActiveSequences > 0)
                    JobPlayer.Tap(Keys.Space);
                return gear.GetMenuState() == MenuState.Open;
            }, 20));
            Assert.True(Pause.Paused);

            JobPlayer.Tap(Keys.Tab);
            Assert.True(JobPlayer.RunUntil(() => gear.GetMenuState() == MenuState.Closed && !Pause.Paused, 3));
        }

        [Fact]
        public void IntroSkipsToTheTutorialWhoseTalkEndsAndWhoseChildRoomGivesANamedChild()
        {
            StartNewGame();

            // The secretary's opening talk holds the controls until it is read through.
            Assert.True(JobPlayer.TalkThrough());
            float startX = JobPlayer.Level.Player.Position.X;
            JobPlayer.Hold(1, Keys.D);
            Assert.True(JobPlayer.Level.Player.Position.X > startX + 100);

            // Walking on past the secretary's and the scientists' talks reaches the child room,
            // whose pedestals open the child selection.
            Assert.True(JobPlayer.WalkOn(() => SceneManager.CurrentScene is ChildSelectionScene));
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

        [Fact]
        public void WithoutEscTheIntroPlaysStageAfterStageThroughToTheTutorial()
        {
            JobPlayer.NewGame("Dad");
            SceneManager.GotoScene(new IntroVideoScene());

            // Space reads each monologue; its end starts the next stage's stills.
            Assert.True(JobPlayer.RunUntil(() =>
            {
                if (TextSequence.CurrentActiveSequences > 0)
                    JobPlayer.Tap(Keys.Space);
                return SceneManager.CurrentScene is LevelScene;
            }, 240));
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene));
            Assert.Equal("Scene_Tutorial_Entrance", JobPlayer.Level.SceneData.SceneName);
        }
    }
}
