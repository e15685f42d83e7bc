// Job 24: the story scenes of chapters 1 and 2. The terminal's goto reaches each scene's region
// at its tag; reaching the scene's node (the scene's start, or a trigger the dad walks into)
// plays the scene through, with E turning the conversations' pages, and leaves its mark.
using System;
using System.Collections.Generic;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.components;
using DadQuest.src.debug;
using DadQuest.src.enemies.bosses.badegg;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.objects.pickups;
using DadQuest.src.player;
using DadQuest.src.player.states;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class StoryTests : IDisposable
    {
        /// <summary>
        /// Scenes left running must not reach into the tests that follow: an empty scene goes on,
        /// conversations still open see the change and close (as they do in the game), then what
        /// is left is stopped, with the count of conversations a stopped one leaves behind.
        /// </summary>
        public void Dispose()
        {
            Dad.SceneManager.GotoScene(new Scene());
            for (int i = 0; i < 30; i++)
                DevInput.Run();
            Sequence.StopAll();
            Coroutine.StopAll();
            TextSequence.CurrentActiveSequences = 0;
        }

        /// <summary>A new game, the given flags set, then the terminal's goto to the region's tag.</summary>
        private static LevelScene Goto(string _region, string _tag, string _sceneName, params FlagType[] _set)
        {
            LevelTestGame.Load();
            TextSequence.CurrentActiveSequences = 0;
            Flags.Init();
            LevelGeneration.InitGame("Dad");
            foreach (FlagType flag in _set)
                Flags.SetBool(flag, true);
            Assert.Equal(DebugParser.CommandResult.SUCCESS, DebugParser.ExecuteCommand(new[] { "goto", _region, _tag }));
            for (int i = 0; i < 600 && LevelManager.CurrentLevelScene != LevelManager.TargetLevelScene; i++)
                DevInput.Run();
            LevelScene level = LevelManager.CurrentLevelScene;
            Assert.Equal(_sceneName, level.SceneData.SceneName);
            return level;
        }

        /// <summary>
        /// Runs frames (E pressed every half second, to turn pages) until the condition holds, at
        /// most 30 s of them, noting the dad's states on the way.
        /// </summary>
        private static List<Type> RunUntil(Func<bool> _done)
        {
            List<Type> states = new List<Type>();
            for (int i = 0; i < 1800 && !_done(); i++)
            {
                DevInput.Run(i % 30 == 0 ? Keys.E : Keys.None);
                Type state = PlayerManager.Player.CurrentState.GetType();
                if (states.LastOrDefault() != state)
                    states.Add(state);
            }
            Assert.True(_done());
            return states;
        }

        private static bool Free()
        {
            return PlayerManager.Player.CurrentState is PlayerStateIdle;
        }

        /// <summary>The dad stands on the node (a trigger) and the next frame finds him there.</summary>
        private static void WalkOnto(LevelScene _level, string _id)
        {
            _level.Player.Position = _level.FindGameObjectWithID(_id).Position - new Vector2(0, 40);
            DevInput.Run();
        }

        [Fact]
        public void OnTheBeachTheDadWakesFromTheShipwreckAndGetsUp()
        {
            Goto("Beach", "Shipwreck", "Scene_Beach_BurbsBeach");
            List<Type> states = RunUntil(() => Flags.GetBool(FlagType.Shipwrecked) && Free());
            Assert.Contains(typeof(PlayerStateShipwreckedGetUp), states);
        }

        [Fact]
        public void OnTheWayIntoTheDesertTheWatchmanRefusesThreeTimes()
        {
            LevelScene level = Goto("Desert", "DesertEntrance", "Scene_Desert_Entrance");
            GameObject watchman = level.FindGameObjectWithID("WatchmanNPC");
            for (int part = 1; part <= 2; part++)
            {
                WalkOnto(level, "WatchmanTrigger" + (part - 1));
                RunUntil(() => level.CameraControl.Target.FollowTarget == watchman);
                // The first refusal offers turning back (first) or "Save"; Space picks the first.
                if (part == 1)
                {
                    JobWorld.PageToChoices();
                    JobWorld.Press(Keys.Space);
                }
                RunUntil(() => Flags.GetInt(FlagType.EnteredDesertComplete) == part && Free());
            }
            WalkOnto(level, "WatchmanTrigger2");
            RunUntil(() => Flags.GetBool(FlagType.EnteredDesertComplete) && Free());
            Assert.Same(level.Player, level.CameraControl.Target.FollowTarget);
        }

        [Fact]
        public void TheWatchmanSavedAtTheFirstRefusalRefusesNoMore()
        {
            LevelScene level = Goto("Desert", "DesertEntrance", "Scene_Desert_Entrance");
            WalkOnto(level, "WatchmanTrigger0");
            JobWorld.PageToChoices();
            JobWorld.Press(Keys.S, 5);
            JobWorld.Press(Keys.Space);
            RunUntil(() => Flags.GetInt(FlagType.EnteredDesertComplete) == 1 && Free());
            Assert.True(Flags.GetBool(FlagType.EnteredDesertComplete));
            // The second refusal's trigger no longer turns the camera to him or opens a talk.
            WalkOnto(level, "WatchmanTrigger1");
            JobWorld.Run(60);
            Assert.Same(level.Player, level.CameraControl.Target.FollowTarget);
            Assert.Equal(0, TextSequence.CurrentActiveSequences);
        }

        [Fact]
        public void TheToyBagIsPickedUpAndItsGirlTeachesIt()
        {
            LevelScene level = Goto("Desert", "DesertEntrance", "Scene_Desert_Entrance", FlagType.PlayerHasChild, FlagType.EnteredDesertComplete);
            GameObject girl = level.FindGameObjectWithID("ToyBagGirl");
            Assert.False(girl.Visible);
            WalkOnto(level, "ToyBag");
            List<Type> states = RunUntil(() => girl.Visible && Free());
            Assert.Contains(typeof(PlayerStateCutsceneControlled), states);
            Assert.True(Flags.GetBool(FlagType.ToyBagUnlocked));
        }

        [Fact]
        public void InTheRuinsTheToyBagGirlsDadStartsHerPetRockQuest()
        {
            LevelScene level = Goto("Desert", "ToyBagGirlQuest", "Scene_Desert_RuinsA");
            ToyBagGirlNPC girl = (ToyBagGirlNPC)level.FindGameObjectWithID("ToyBagGirl");

            // E at her: her plea for help ends on "Dad", which starts her quest (its indicator
            // shows); her next talk asks for the pet rock.
            JobWorld.StandAt(level, girl);
            JobWorld.Press(Keys.E, 90);
            JobWorld.PageToEnd();
            Assert.Equal("Dad", girl.Data.StoredID);
            Assert.Equal(QuestState.StartedQuest, girl.QuestComponent.QuestInfo.QuestState);
            Dad.components.AnimatedSprite marker = girl.QuestComponent.QuestIndicator.AnimatedSprite;
            Assert.True(marker.Visible);
            Assert.Equal(nameof(QuestState.StartedQuest), marker.CurrentAnimation);
            Assert.Equal(ConversationTextEnum.NPC_ToyBagGirl_Get, girl.ConversationInfo.Conversation);

            // With the pet rock that talk ends on "Exit": the quest is done, her toy bag hint next.
            Inventory.AddHeirloom(Inventory.CreateHeirloomInfo(HeirloomEnum.Heirloom_Pet_Rock));
            JobWorld.Press(Keys.E, 90);
            JobWorld.PageToEnd();
            Assert.True(Flags.GetBool(FlagType.Quest_PetRock));
            Assert.Equal(ConversationTextEnum.NPC_ToyBagGirl_ToyBagHint, girl.ConversationInfo.Conversation);
        }

        [Fact]
        public void AtTheShrineTheRobberIsCaughtUpWithAndRunsOffDroppingWhatHeTook()
        {
            LevelScene level = Goto("Desert", "ShrineEntrance", "Scene_Desert_DadgeShrine_Entrance");
            GameObject robber = level.FindGameObjectWithID("Robber");
            WalkOnto(level, "RobberTrigger");
            List<Type> states = RunUntil(() => Flags.GetBool(FlagType.DadgeShrineRobberComplete) && Free());
            Assert.Contains(typeof(PlayerStateCutsceneRun), states);
            Assert.Null(robber.Scene);
            Assert.NotEmpty(level.FindAllComponents(typeof(Dad.components.Sprite)).Where(_c => _c.GameObject is PickUpObjectPermanence));
        }

        [Fact]
        public void TheBadEggRisesBeforeTheDesertChildAndOnceTransformedDiesByHerThrow()
        {
            LevelScene level = Goto("Desert", "EggBoss", "Scene_Desert_Middle", FlagType.PlayerHasChild);
            DadStats.Init();
            DesertChildThrowNPC child = (DesertChildThrowNPC)level.FindGameObjectWithID("DesertChild");
            GameObject body = level.FindGameObjectWithID("BadEggBoss");
            EnemyBadEgg boss = (EnemyBadEgg)level.FindGameObjectWithID("BadEggBoss_Controller");
            GameObject walls = level.FindGameObjectWithID("CameraBlockingWalls");
            Vector2 start = body.Position;
            Assert.False(walls.Active);
            WalkOnto(level, "EggBossTrigger");
            RunUntil(() => child.TurnCoroutineOn);

            // Held through the reveal, the child's words, and the flash; let go with the fight's
            // backdrop behind him, the camera up on the egg and walls at the edges of its view.
            RunUntil(() => level.GetInstance("BadEggPsychoHandler") != null);
            Assert.True(Free());
            Assert.False(child.TurnCoroutineOn);
            Assert.Equal(start + new Vector2(0, 1400), body.Position);
            Assert.Same(body, level.CameraControl.Target.FollowTarget);
            Assert.Equal(0f, level.CameraControl.MaximumY);
            Assert.True(walls.Active);

            // The tests' screen is 64 px, so its walls would stand 64 px apart: down they come,
            // and zoomed out the camera sees the fight as a player's screen does.
            walls.SetActive(false, true);
            level.MainCamera.Zoom = 0.05f;
            BossTests.FightToTransform(level, boss);
            Assert.Equal((int)EnemyStates.STATE_TRANSFORM, BossTests.StateOf(boss));
            for (int i = 0; i < 300 && !child.HitBoss; i++)
                PlayAsDadTests.Run(1);
            Assert.True(child.HitBoss);
            Assert.Equal((int)EnemyStates.STATE_SPECIALDEATH, BossTests.StateOf(boss));
        }

        [Fact]
        public void TheDoubleJumpGrandDadGreetsChallengesAndGivesHisBadge()
        {
            LevelScene level = Goto("Mountain", "GrandDad", "Scene_Mountain_BurbsSide");
            RunUntil(() => Flags.GetInt(FlagType.GrandDadDoubleJumpComplete) == 1 && Free());
            WalkOnto(level, "ChallengeTrigger");
            RunUntil(() => Flags.GetInt(FlagType.GrandDadDoubleJumpComplete) == 2 && Free());
            WalkOnto(level, "CompleteTrigger");
            RunUntil(() => Flags.GetBool(FlagType.GrandDadDoubleJumpComplete) && Free());
            Assert.NotNull(Inventory.HasBadge(BadgeEnum.Badge_Starter));
        }

        [Fact]
        public void ThePigsCheerOneOfTheirsIntoAFlip()
        {
            Goto("Mountain", "PigFlipParty", "Scene_Mountain_PigFlipParty");
            List<Type> states = RunUntil(() => Flags.GetBool(FlagType.PigFlipPartyComplete) && Free());
            Assert.Contains(typeof(PlayerStateCutsceneControlled), states);
        }
    }
}
