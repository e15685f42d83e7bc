// Job 24, the story NPCs placed for chapters 1 and 2: the terminal's goto reaches each at its tag;
// walking onto a trigger or E at the NPC starts its talk, Space turns the pages and picks a choice,
// and the talk's last title starts what the NPC's code does next.
using System;
using DadQuest.src;
using DadQuest.src.components;
using DadQuest.src.enemies;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class DesertMountainTests : IDisposable
    {
        public void Dispose()
        {
            JobWorld.End();
        }

        /// <summary>The dad drops onto the object (a trigger, or the debris he lands on).</summary>
        private static void DropOnto(LevelScene _level, string _id)
        {
            _level.Player.Position = _level.FindGameObjectWithID(_id).Position - new Vector2(0, 60);
            JobWorld.Run(40);
        }

        /// <summary>The dad steps up to the NPC and presses E.</summary>
        private static void TalkTo(LevelScene _level, DQGameObject _npc)
        {
            JobWorld.StandAt(_level, _npc);
            JobWorld.Press(Keys.E, 60);
        }

        private static string Card()
        {
            return TextSequence.CurrentTargetTextBox.Text;
        }

        [Fact]
        public void TheMeteorologistMusesAsksForCoverAndCrossesTheFieldOnceItsEggmanIsDown()
        {
            JobWorld.NewGame(0);
            LevelScene level = JobWorld.Goto(RegionEnum.Desert, "MeteorologistZone");
            MeteorologistNPC meteorologist = (MeteorologistNPC)level.FindGameObjectWithID("Meteorologist");
            ((Enemy)level.FindGameObjectWithID("Eggman")).Hurt(100, null);

            // His monologue ends on the dad's "I", which turns his talk to the quest.
            DropOnto(level, "MonologueTrigger");
            Assert.StartsWith("Wind from the west", Card());
            JobWorld.PageToEnd();
            Assert.Equal(ConversationTextEnum.NPC_Meteorologist_Quest, meteorologist.ConversationInfo.Conversation);

            // Past him the quest is asked once; "Not now" leaves him waiting, E asks again.
            DropOnto(level, "QuestTrigger");
            JobWorld.PageToChoices();
            JobWorld.Press(Keys.S, 5);
            JobWorld.Press(Keys.Space, 30);
            JobWorld.PageToEnd();
            Assert.False(Flags.GetBool(FlagType.MeteorologistSequenceStarted));
            float start = meteorologist.Position.X;
            TalkTo(level, meteorologist);
            JobWorld.PageToChoices();
            JobWorld.Press(Keys.Space, 30);
            JobWorld.PageToEnd();

            // "Help": unhurt, he runs his 1100 px across the field and is saved.
            Assert.True(Flags.GetBool(FlagType.MeteorologistSequenceStarted));
            JobWorld.RunUntil(() => Flags.GetBool(FlagType.SavedMeteorologist), "saved", 1800);
            Assert.InRange(meteorologist.Position.X, start - 1110, start - 1090);
            Assert.Equal(ConversationTextEnum.NPC_Meteorologist_NoArms, meteorologist.ConversationInfo.Conversation);
        }

        [Fact]
        public void TheDesertChildsCrateCallsStageByStageAndTheChildWalksHomeOnceTheDebrisBreaksIt()
        {
            JobWorld.NewGame(0);
            LevelScene level = JobWorld.Goto(RegionEnum.Beach, "DesertChildHole");
            DesertChildNPC child = (DesertChildNPC)level.FindGameObjectWithID("DesertChild");

            // Each of the crate's nodes gives its own line once and moves the stage on.
            int stage = 0;
            foreach (string node in new[] { "NeedHelpTrigger0", "NeedHelpTrigger1", "ShaftDebris", "ShaftDebris" })
            {
                DropOnto(level, node);
                JobWorld.RunUntil(() => Flags.GetInt(FlagType.SavedDesertChild) == stage + 1, "stage " + (stage + 1));
                stage++;
                string[] lines = { "NeedHelp_0", "NeedHelp_1", "Scared_0", "Scared_1" };
                Assert.Equal("NPC_DesertChild_" + lines[stage - 1], Card());
                JobWorld.PageToEnd();
            }

            // The third landing drops the debris onto the crate: the child is let out and thanks
            // the dad, then climbs out and walks to the library door, says it goes in, and is gone.
            DropOnto(level, "ShaftDebris");
            JobWorld.RunUntil(() => child.Scene != null && TextSequence.CurrentActiveSequences > 0, "the child's thanks");
            Assert.Equal("NPC_DesertChild_Saved", Card());
            JobWorld.PageToEnd();
            JobWorld.RunUntil(() => TextSequence.CurrentActiveSequences > 0 && Card() == "NPC_DesertChild_GoingInside", "going inside", 1800);
            Assert.True(child.Position.X <= level.FindGameObjectWithID("LibraryDoor").Position.X);
            JobWorld.PageToEnd();
            JobWorld.RunUntil(() => Flags.GetBool(FlagType.SavedDesertChild) && child.Scene == null, "home");
        }

        [Fact]
        public void OnTheMountainThePortalGrandDadSendsTheDadToTheTrialsTower()
        {
            JobWorld.NewGame(0);
            LevelScene level = JobWorld.Goto(RegionEnum.Mountain, "MountainCity");
            Assert.IsType<MountainDadNPC>(level.FindGameObjectWithID("MountainDad"));
            Assert.IsType<ForestDadNPC>(level.FindGameObjectWithID("ForestDad"));

            TalkTo(level, level.FindGameObjectWithID("PortalGrandDad"));
            Assert.StartsWith("I keep the way to the trials tower", Card());
            JobWorld.PageToChoices();
            JobWorld.Press(Keys.Space, 30);
            JobWorld.RunUntil(() => LevelManager.CurrentRegion?.Region == RegionEnum.TrialsTower && LevelManager.CurrentLevelScene == LevelManager.TargetLevelScene
                && !Dad.Pause.Paused, "at the tower");
            Assert.Equal("Scene_TrialsTower_Entrance", LevelManager.CurrentLevelScene.SceneData.SceneName);
        }
    }
}
