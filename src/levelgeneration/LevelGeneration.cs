// LevelGeneration: builds the game's world (regions, scenes, chunks and their kept object state)
// from the level JSON for a new game, a continued game or a generated run.
using System;
using System.Collections.Generic;
using Dad;
using DadQuest.src.building;
using DadQuest.src.inventory;
using DadQuest.src.npc;
using DadQuest.src.player;
using Newtonsoft.Json;

namespace DadQuest.src.levelgeneration
{
    /// <summary>
    /// What GenerateNewGame reads (levelgeneration\LevelGenerationValues.JSON): the region whose
    /// scenes are generated, how many scenes it gets and how many chunks each scene holds.
    /// </summary>
    public class LevelGenerationValues
    {
        public string Region;
        public int NumScenes;
        public int ChunksPerScene;
    }

    /// <summary>
    /// Fills LevelManager from the level JSON. Each region's definition
    /// (levels\levelDefinitions\&lt;Region&gt;.JSON, a RegionDataParameters) names its scenes in order;
    /// each scene (levels\scenes\**\&lt;SceneName&gt;.json, a SceneDataParameters) names its chunks in
    /// order, by ChunkEnum name; each chunk (levelchunks\chunks\**\&lt;ChunkName&gt;.JSON) is a
    /// LevelChunkData. Every chunk gets the PersistentSpawnData its objects keep their state in.
    /// </summary>
    public static class LevelGeneration
    {
        /// <summary>
        /// Starts a game from the seed: seeds the random numbers, makes the townsfolk, a fresh
        /// inventory and the trials tower's rewards, and loads every region. Stays in the current
        /// scene; the caller moves on.
        /// </summary>
        public static void InitGame(string _seed)
        {
            // The same seed gives the same names, townsfolk and shop stock.
            DadMath.SetUpRandomWithSeed("Generic", SeedFromString(_seed));

            Names.Init();
            NPCs.Init();
            Inventory.Init();
            TrialsTower.Init();

            LevelManager.Init();
            for (int i = 0; i < (int)PreloadedLevelEnum.PreloadedLevel_Num; ++i)
            {
                LoadRegion((PreloadedLevelEnum)i);
            }
        }

        /// <summary>
        /// Loads the saved game (DadSave.JSON) over the flags Flags.Init made, rebuilds the world
        /// from the saved seed, restores the inventory and unlocked children, and sends the player
        /// to the saved region and scene; with no saved place, to where a new game starts.
        /// </summary>
        public static void Continue()
        {
            // Flags.Load also brings back the dad's and the child's stats.
            Flags.Load();
            InitGame(Flags.GetString(FlagType.Seed));

            // After InitGame, which empties the inventory these add to.
            Inventory.LoadFromFlags();
            PlayerManager.LoadFromFlags();

            RegionEnum region;
            if (Enum.TryParse(Flags.GetString(FlagType.SavePoint), out region))
            {
                LevelManager.GotoLevelTransition(region, Math.Max(0, Flags.GetInt(FlagType.SavePoint)), TransitionEffect.FadeToBlack, 1f);
            }
            else
            {
                LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Tutorial, "TutorialStart", TransitionEffect.FadeToWhite, 1f);
            }
        }

        /// <summary>
        /// Replaces the scenes of the region the values name with generated ones: NumScenes scenes
        /// of ChunksPerScene chunks each, drawn (seeded, see InitGame) from the chunks of the
        /// region's own scenes. The region's music and backgrounds stay. Needs InitGame first.
        /// </summary>
        public static void GenerateNewGame(JsonEnum _generationValues)
        {
            LevelGenerationValues values = JsonConvert.DeserializeObject<LevelGenerationValues>(Assets.GetJSON(_generationValues));
            LevelData levelData = LevelManager.GetLevelData((RegionEnum)Enum.Parse(typeof(RegionEnum), values.Region));

            ShuffleBag<string> chunkBag = new ShuffleBag<string>();
            for (int i = 0; i < levelData.LevelScenes.Count; ++i)
            {
                LevelSceneData oldScene = levelData.LevelScenes[i];
                LevelManager.LevelSceneDictionary.Remove(oldScene.SceneName);
                for (int j = 0; j < oldScene.JSONParameters.Chunks.Count; ++j)
                {
                    chunkBag.Add(oldScene.JSONParameters.Chunks[j]);
                }
            }

            levelData.LevelScenes = new List<LevelSceneData>(values.NumScenes);
            for (int i = 0; i < values.NumScenes; ++i)
            {
                SceneDataParameters parameters = new SceneDataParameters(values.ChunksPerScene);
                for (int j = 0; j < values.ChunksPerScene; ++j)
                {
                    parameters.Chunks.Add(chunkBag.Next());
                }
                AddScene(levelData, values.Region + "_Generated_" + i, parameters);
            }
        }

        /// <summary>
        /// A stable number for the seed text (string.GetHashCode differs between runs).
        /// </summary>
        private static int SeedFromString(string _seed)
        {
            int seed = 0;
            for (int i = 0; i < _seed.Length; ++i)
            {
                seed = unchecked(seed * 31 + _seed[i]);
            }
            return seed;
        }

        private static void LoadRegion(PreloadedLevelEnum _levelEnum)
        {
            LevelData levelData = LevelManager.GetLevelData((RegionEnum)Enum.Parse(typeof(RegionEnum), _levelEnum.ToString()));
            levelData.JSONParameters = JsonConvert.DeserializeObject<RegionDataParameters>(Assets.GetLevelJson(_levelEnum));

            List<string> sceneList = levelData.JSONParameters.SceneList;
            for (int i = 0; i < sceneList.Count; ++i)
            {
                AddScene(levelData, sceneList[i], JsonConvert.DeserializeObject<SceneDataParameters>(Assets.GetJSON(sceneList[i])));
            }
        }

        /// <summary>
        /// Appends a scene to the region, builds its chunks with their spawn data, and registers
        /// it by name for the scenes' named transitions.
        /// </summary>
        private static void AddScene(LevelData _levelData, string _sceneName, SceneDataParameters _parameters)
        {
            LevelSceneData sceneData = new LevelSceneData(_levelData, _levelData.LevelScenes.Count);
            sceneData.SceneName = _sceneName;
            sceneData.JSONParameters = _parameters;
            sceneData.TransitionInfo = _parameters.TransitionInfo;

            for (int i = 0; i < _parameters.Chunks.Count; ++i)
            {
                LevelChunkData chunkData = LevelChunkData.Create((ChunkEnum)Enum.Parse(typeof(ChunkEnum), _parameters.Chunks[i]));
                PersistentSpawnData spawnData = new PersistentSpawnData(_levelData, sceneData, chunkData, i);
                spawnData.GeneratedPersistentData(ref chunkData);
                StockShops(spawnData);

                sceneData.SceneChunks.Add(chunkData);
                sceneData.SpawnData.Add(spawnData);
            }

            _levelData.LevelScenes.Add(sceneData);
            LevelManager.LevelSceneDictionary[_sceneName] = sceneData;
        }

        /// <summary>
        /// Fills the empty slots the chunk's shops were made with (PersistentSpawnData) with stock
        /// drawn from the item definitions, no item twice in one shop.
        /// </summary>
        private static void StockShops(PersistentSpawnData _spawnData)
        {
            foreach (ToyShopData shop in _spawnData.Info[typeof(BuildingToyShop)])
            {
                ShuffleBag<ToyEnum> toys = new ShuffleBag<ToyEnum>();
                foreach (ToyEnum toy in Inventory.ToyDefinitions.Keys)
                {
                    toys.Add(toy);
                }
                for (int i = 0; i < shop.Toys.Count; ++i)
                {
                    shop.Toys[i] = Inventory.CreateToyInfo(toys.Next());
                }
            }

            foreach (HeirloomShopData shop in _spawnData.Info[typeof(BuildingHeirloomShop)])
            {
                ShuffleBag<HeirloomEnum> heirlooms = new ShuffleBag<HeirloomEnum>();
                foreach (HeirloomEnum heirloom in Inventory.HeirloomDefinitions.Keys)
                {
                    // The child is carried as an heirloom (PlayerManager.ChildItem), not sold.
                    if (heirloom != HeirloomEnum.Heirloom_Child)
                    {
                        heirlooms.Add(heirloom);
                    }
                }
                for (int i = 0; i < shop.Heirlooms.Count; ++i)
                {
                    shop.Heirlooms[i] = Inventory.CreateHeirloomInfo(heirlooms.Next());
                }
            }
        }
    }
}
