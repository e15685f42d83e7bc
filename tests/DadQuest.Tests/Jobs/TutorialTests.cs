// Job 2, the tutorial after the child is chosen: the combat room's lesson (the child sent to the
// scientist, the egg let out), the glitch room's vanishing floor down to the big door, the CEO's
// talk, and the boat's end sequence, which ends in the Underworld's dream.
using System;
using Dad;
using DadQuest.src;
using DadQuest.src.enemies;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class TutorialTests : IDisposable
    {
        public void Dispose()
        {
            JobPlayer.Leave();
        }

        private static string SceneName { get { return JobPlayer.Level?.SceneData.SceneName; } }

        private static void WalkTo(string _scene)
        {
            Assert.True(JobPlayer.RunUntil(() => SceneName == _scene, 30, Keys.D), "never reached " + _scene + ", still in " + SceneName);
            JobPlayer.Hold(1);
        }

        [Fact]
        public void FromTheChildRoomTheCutscenesLeadThroughTheTutorialToTheUnderworldsDream()
        {
            JobPlayer.NewGame("Dad");
            // What naming the first child leaves behind.
            Flags.SetBool(FlagType.PlayerHasChild, true);
            Flags.SetBool(FlagType.FirstChildSelect, true);
            ChildStats.Reset(PlayerManager.GetChildClass(ChildClassEnum.Child_Male));
            LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Tutorial, "FirstChildSelect", TransitionEffect.FadeToWhite, 0.1f);
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene));

            // The lesson sends the child to the scientist; the dad fetches it back, and the egg
            // comes out between the last two lines.
            WalkTo("Scene_Tutorial_CombatRoom");
            Assert.True(JobPlayer.RunUntil(() => JobPlayer.Level.Player.CurrentState is DadQuest.src.player.states.PlayerStateCutsceneControlled, 5, Keys.D));
            Assert.True(JobPlayer.TalkThrough());
            Assert.True(JobPlayer.RunUntil(() => TextSequence.CurrentActiveSequences > 0, 10, Keys.D));
            Assert.True(JobPlayer.TalkThrough());
            Assert.Contains(JobPlayer.Level.GameObjects, _g => _g is Enemy && !(_g is EnemySpawner));

            // The glitch room's floor cover goes and the fall leads to the big door.
            WalkTo("Scene_Tutorial_GlitchRoom");
            WalkTo("Scene_Tutorial_BigDoorRoom");

            // The CEO talks by his boat; on the boat it drifts off to the end.
            WalkTo("Scene_Tutorial_CEO");
            Assert.True(JobPlayer.RunUntil(() => TextSequence.CurrentActiveSequences > 0, 10, Keys.D));
            Assert.True(JobPlayer.TalkThrough());
            Assert.True(Flags.GetBool(FlagType.CEOTalkTutorial));
            Assert.True(JobPlayer.RunUntil(() => Flags.GetBool(FlagType.TutorialDeath) || SceneName != "Scene_Tutorial_CEO", 10, Keys.D));
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene && SceneName == "Scene_Underworld_Dream0", 30));
        }
    }
}
