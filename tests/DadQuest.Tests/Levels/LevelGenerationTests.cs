// Tests that LevelGeneration builds the regions, scenes and chunks from the level files, that
// LevelManager can then enter a region's first scene, and that a saved game continues with the
// same flags, stats, inventory and place.
using System;
using System.IO;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DadQuest.Tests.Levels
{
    public class LevelGenerationTests : IDisposable
    {
        /// <summary>The tutorial's first scene starts the secretary's cutscene; it must not run on into other tests.</summary>
        public void Dispose()
        {
            Sequence.StopAll();
            Coroutine.StopAll();
        }

        private const string Json = "Content/Assets/json/";

        private static JObject ReadJson(string _directory, string _name)
        {
            return JObject.Parse(File.ReadAllText(Directory.GetFiles(Json + _directory, _name + ".*", SearchOption.AllDirectories).Single()));
        }

        /// <summary>Runs frames until the level scene asked for is the current one and the fade is over.</summary>
        private static LevelScene RunUntilLevelScene()
        {
            for (int i = 0; i < 600 && (LevelManager.CurrentLevelScene != LevelManager.TargetLevelScene || SceneManager.CurrentTransition != null); i++)
                DadEngine.RunFrame(1 / 60f, false);
            return LevelManager.CurrentLevelScene;
        }

        [Fact]
        public void InitGameBuildsTheRegionsFromTheLevelFilesAndTheFirstSceneIsEntered()
        {
            LevelTestGame.Load();
            Flags.Init();
            LevelGeneration.InitGame("Dad");

            LevelData tutorial = LevelManager.GetLevelData(RegionEnum.Tutorial);
            string[] sceneNames = ReadJson("levels/levelDefinitions", "Tutorial")["SceneList"].Select(_s => (string)_s).ToArray();
            Assert.Equal(sceneNames, tutorial.LevelScenes.Select(_s => _s.SceneName));
            for (int i = 0; i < sceneNames.Length; i++)
            {
                LevelSceneData scene = tutorial.LevelScenes[i];
                Assert.Equal(i, scene.IndexInLevel);
                Assert.Same(scene, LevelManager.LevelSceneDictionary[sceneNames[i]]);
                Assert.Equal(ReadJson("levels/scenes", sceneNames[i])["Chunks"].Select(_c => (string)_c), scene.SceneChunks.Select(_c => _c.Properties.Name));
                // One spawn data per chunk, holding one kept state per persistent object.
                Assert.Equal(scene.SceneChunks.Count, scene.SpawnData.Count);
                for (int c = 0; c < scene.SceneChunks.Count; c++)
                {
                    Assert.Same(scene.SceneChunks[c], scene.SpawnData[c].ConnectedLevelChunkData);
                    Assert.Equal(scene.SceneChunks[c].GetObjectDatas(typeof(NPC)).Count, scene.SpawnData[c].Info[typeof(NPC)].Count);
                    Assert.All(scene.SpawnData[c].Info[typeof(Pedestal)], _d => Assert.IsType<PedestalData>(_d));
                }
            }
            Assert.Contains(tutorial.LevelScenes[0].SpawnData[0].Info[typeof(NPC)], _d => _d is NPCData);
            Assert.NotNull(LevelManager.GetLevelData(RegionEnum.Beach).JSONParameters);

            LevelManager.GotoLevel(RegionEnum.Tutorial, 0);
            LevelScene level = RunUntilLevelScene();
            Assert.NotNull(level);
            Assert.Same(tutorial, LevelManager.CurrentRegion);
            Assert.Equal(sceneNames[0], level.SceneData.SceneName);
            Assert.Equal(tutorial.LevelScenes[0].SceneChunks[0], level.FirstChunk.LevelChunkData);
            // Entering from the left puts the dad 64 px inside the first chunk's left entry.
            Assert.Equal(level.FirstChunk.LeftEntryPoint.X + 64, level.Player.Position.X, 1f);
            Assert.NotNull(level.FindGameObjectWithTag("TutorialStart"));
        }

        [Fact]
        public void ASavedGameContinuesWithTheSameFlagsStatsInventoryAndPlace()
        {
            LevelTestGame.Load();
            Flags.Init();
            Flags.SetString(FlagType.Seed, "Saved");
            LevelGeneration.InitGame("Saved");
            LevelManager.GotoLevel(RegionEnum.Tutorial, 1);
            Assert.NotNull(RunUntilLevelScene());

            Flags.SetBool(FlagType.HasDadGear, true);
            Flags.SetInt(FlagType.TowersCompleted, 3);
            Flags.SetBool(FlagType.HudOpen, true);
            Inventory.AddToy(Inventory.CreateToyInfo(ToyEnum.Toy_Matches));
            Inventory.AddBadge(Inventory.CreateBadgeInfo(BadgeEnum.Badge_Desert));
            DadStats.Dad.Health = DadStats.Dad.MaxHealth - 1;
            ChildStats.Child.AddExp(3);
            int childLevel = ChildStats.Child.Level;
            float childExp = ChildStats.Child.Exp;
            Flags.Save();

            // Back at the title: everything from before is gone until Continue loads it.
            DadStats.Init();
            ChildStats.Init();
            Flags.Init();
            LevelGeneration.Continue();

            Assert.Equal("Saved", Flags.GetString(FlagType.Seed));
            Assert.True(Flags.GetBool(FlagType.HasDadGear));
            Assert.Equal(3, Flags.GetInt(FlagType.TowersCompleted));
            Assert.False(Flags.GetBool(FlagType.HudOpen));
            Assert.NotNull(Inventory.HasToy(ToyEnum.Toy_Matches));
            Assert.NotNull(Inventory.HasBadge(BadgeEnum.Badge_Desert));
            Assert.Equal(DadStats.Dad.MaxHealth - 1, DadStats.Dad.Health);
            Assert.Equal(childLevel, ChildStats.Child.Level);
            Assert.Equal(childExp, ChildStats.Child.Exp);

            // And the dad is back in the scene he saved in.
            LevelScene level = RunUntilLevelScene();
            Assert.Equal(1, LevelManager.SceneIndex);
            Assert.Same(LevelManager.GetLevelData(RegionEnum.Tutorial).LevelScenes[1], level.SceneData);
            File.Delete("DadSave.JSON");
        }
    }
}
