// Job 2, the tutorial after the child is chosen: the child machine that opens the child room's
// door, the combat room's lesson (the child sent to the scientist, the egg let out), the glitch
// room's vanishing floor down to the big door, which its keycard lock keeps shut until the keycard
// is given, the CEO's talk, and the boat's end sequence, which ends in the Underworld's dream.
using System;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.enemies;
using DadQuest.src.inventory;
using DadQuest.src.npc;
using DadQuest.src.objects;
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
            Assert.True(JobPlayer.WalkOn(() => SceneName == _scene), "never reached " + _scene + ", still in " + SceneName);
            JobPlayer.Hold(1);
        }

        /// <summary>Walks up to the object and presses E at it.</summary>
        private static void UseAt(DQGameObject _object)
        {
            Keys walk = JobPlayer.Level.Player.Position.X < _object.Position.X ? Keys.D : Keys.A;
            Assert.True(JobPlayer.WalkOn(() => Math.Abs(JobPlayer.Level.Player.Position.X - _object.Position.X) <= 8, 10, walk), "never reached " + _object.ID);
            JobPlayer.Tap(Keys.E);
        }

        /// <summary>E at the object opens the heirlooms; D moves to the given one and Space gives it.</summary>
        private static void GiveAt(DQGameObject _object, HeirloomEnum _heirloom)
        {
            UseAt(_object);
            int index = Inventory.MyHeirlooms.FindIndex(_h => _h.HeirloomType == _heirloom);
            Assert.True(index >= 0, "the dad has no " + _heirloom);
            for (int i = 0; i < index; i++)
                JobPlayer.Tap(Keys.D);
            JobPlayer.Tap(Keys.Space);
        }

        private static T Find<T>(string _id) where T : DQGameObject
        {
            return JobPlayer.Level.GameObjects.OfType<T>().Single(_g => _g.ID == _id);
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

            // The child given to the child machine opens the room's door, which leads to the
            // combat room.
            ChildMachine machine = Find<ChildMachine>("ChildMachine");
            GiveAt(machine, HeirloomEnum.Heirloom_Child);
            Assert.True(machine.State);
            UseAt(Find<TutorialDoor>("ChildRoomDoor"));
            Assert.True(JobPlayer.Reach(_s => SceneName == "Scene_Tutorial_CombatRoom"));

            // The scientist's intro, then the lesson sends the child to him; the dad fetches it
            // back, and the egg comes out between the last two lines.
            Assert.True(JobPlayer.RunUntil(() => TextSequence.CurrentActiveSequences > 0, 5, Keys.D));
            Assert.True(JobPlayer.TalkThrough());
            Assert.True(JobPlayer.RunUntil(() => JobPlayer.Level.Player.CurrentState is DadQuest.src.player.states.PlayerStateCutsceneControlled, 5, Keys.D));
            Assert.True(JobPlayer.TalkThrough());
            Assert.True(JobPlayer.RunUntil(() => TextSequence.CurrentActiveSequences > 0, 10, Keys.D));
            Assert.True(JobPlayer.TalkThrough());
            Assert.Contains(JobPlayer.Level.GameObjects, _g => _g is Enemy && !(_g is EnemySpawner));

            // The glitch room's floor cover goes and the fall leads to the big door.
            WalkTo("Scene_Tutorial_GlitchRoom");
            WalkTo("Scene_Tutorial_BigDoorRoom");

            // The big door stays shut until the keycard the dad picks up on the way is given to
            // its lock, which also frees the prisoner; then it leads to the CEO's hallway.
            TutorialBigDoor bigDoor = Find<TutorialBigDoor>("BigDoor");
            TMKeycardLock keycardLock = Find<TMKeycardLock>("KeycardLock");
            PrisonerNPC prisoner = Find<PrisonerNPC>("PrisonerFree");
            UseAt(bigDoor);
            JobPlayer.Hold(1);
            Assert.Equal("Scene_Tutorial_BigDoorRoom", SceneName);
            Assert.NotNull(Inventory.HasHeirloom(HeirloomEnum.Heirloom_Blackened_Access_Card));
            Assert.True(JobPlayer.TalkThrough());
            GiveAt(keycardLock, HeirloomEnum.Heirloom_Blackened_Access_Card);
            Assert.True(keycardLock.State);
            Assert.Equal("", prisoner.Data.StoredID);
            Assert.True(JobPlayer.TalkThrough());
            UseAt(bigDoor);
            Assert.True(JobPlayer.Reach(_s => SceneName == "Scene_Tutorial_CEO"));

            // The CEO talks by his boat; on the boat it drifts off to the end.
            Assert.True(JobPlayer.RunUntil(() => TextSequence.CurrentActiveSequences > 0, 10, Keys.D));
            Assert.True(JobPlayer.TalkThrough());
            Assert.True(Flags.GetBool(FlagType.CEOTalkTutorial));
            Assert.True(JobPlayer.RunUntil(() => Flags.GetBool(FlagType.TutorialDeath) || SceneName != "Scene_Tutorial_CEO", 10, Keys.D));
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene && SceneName == "Scene_Underworld_Dream0", 30));
        }
    }
}
