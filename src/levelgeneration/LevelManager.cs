/*
 * Keeps a static map of regions and scenes, and moves the game between them. Init must run first:
 * it builds one LevelData per region, and the lookups and Goto methods read that dictionary. Each
 * Goto method first copies the current region, scene index and target scene into the Previous
 * fields. It then sets the new region, builds a LevelScene and hands it to the scene manager, so
 * GotoPreviousLevel can step back one move. Setting CurrentRegion marks the region visited in
 * Flags, and SaveToFlags writes the current region and scene index for Continue.
 */
using DadQuest.src.enemies;
using DadQuest.src.leveleditor;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.levelgeneration
{
    public static class LevelManager
    {
        /// <summary>
        /// Keyed by region; filled by Init.
        /// </summary>
        private static Dictionary<RegionEnum, LevelData> m_levelDictionary;
        public static Dictionary<RegionEnum, LevelData> LevelDictionary
        {
            get { return m_levelDictionary; }
            set { m_levelDictionary = value; }
        }

        /// <summary>
        /// Keyed by scene name and left empty by Init.
        /// </summary>
        private static Dictionary<string, LevelSceneData> m_levelSceneDictionary;
        public static Dictionary<string, LevelSceneData> LevelSceneDictionary
        {
            get { return m_levelSceneDictionary; }
            set { m_levelSceneDictionary = value; }
        }

        public static LevelData PreviousRegion;
        private static LevelData m_currentRegion;
        public static LevelData CurrentRegion
        {
            get
            {
                return m_currentRegion;
            }
            set
            {
                // A null region, set when leaving for a non-level scene, skips the visited flag.
                m_currentRegion = value;
                if(m_currentRegion != null)
                    UpdateVisitedRegion(m_currentRegion.Region);
            }
        }

        public static int PreviousSceneIndex;
        public static int SceneIndex;

        public static LevelScene PreviousLevelScene;
        public static LevelScene TargetLevelScene;
        /// <summary>
        /// Null whenever the active scene is not a LevelScene, such as a scene reached through
        /// GotoNonLevelSceneTransition.
        /// </summary>
        public static LevelScene CurrentLevelScene
        {
            get
            {
                if (Dad.SceneManager.CurrentScene is LevelScene)
                    return (LevelScene)Dad.SceneManager.CurrentScene;
                return null;
            }
        }

        /// <summary>
        /// Initializes the static Level Dictionary
        /// </summary>
        public static void Init()
        {
            // Initialize the Enemy Data so it can be stored in world files 
            EnemyData data = new EnemyData();
            data.Serialize();

            // Regions are taken as enum values 0 through 16 by casting the loop index; any value
            // outside that range gets no entry, and GetLevelData returns null for it.
            m_levelDictionary = new Dictionary<RegionEnum, LevelData>(17);
            for (int i = 0, n = 17; i < n; ++i)
            {
                m_levelDictionary.Add((RegionEnum)i, new LevelData((RegionEnum)i));
            }

            m_levelSceneDictionary = new Dictionary<string, LevelSceneData>();
        }

        #region Goto methods 

        public static void GotoLevel(RegionEnum _regionEnum, int _sceneIndex = 0)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            // Takes the scene built by the last Goto call, not necessarily the scene that is
            // active.
            PreviousLevelScene = TargetLevelScene;

            CurrentRegion = GetLevelData(_regionEnum);
            TargetLevelScene = new LevelScene(CurrentRegion, _sceneIndex);
            Dad.SceneManager.GotoScene(TargetLevelScene);
            // Updated only after the switch is requested; the old value was already saved into
            // PreviousSceneIndex above.
            SceneIndex = _sceneIndex;
        }

        public static void GotoLevelTransition(RegionEnum _regionEnum, int _sceneIndex = 0, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            CurrentRegion = GetLevelData(_regionEnum);
            TargetLevelScene = new LevelScene(CurrentRegion, _sceneIndex);
            SceneManager.GotoSceneTransition(TargetLevelScene, _transition, _duration, _pause);
            SceneIndex = _sceneIndex;
        }

        public static void GotoLevelSceneTransition(LevelSceneData _sceneData, Dad.Side _entrySide, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            CurrentRegion = _sceneData.LevelDataParent;
            int sceneIndex = _sceneData.IndexInLevel;
            // Region and index come from the scene data itself, so no lookup by region is done
            // here.
            TargetLevelScene = new LevelScene(CurrentRegion, sceneIndex, _entrySide);

            SceneManager.GotoSceneTransition(TargetLevelScene, _transition, _duration, _pause);
            SceneIndex = sceneIndex;
        }

        public static void GotoLevelSceneTransition(string _sceneName, Dad.Side _entrySide, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            // The dictionary indexer throws KeyNotFoundException when no scene has that name.
            GotoLevelSceneTransition(LevelSceneDictionary[_sceneName], _entrySide, _transition, _duration, _pause);
        }

        public static void GotoLevelTransition(RegionEnum _regionEnum, Dad.Side _entrySide, int _sceneIndex = 0, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            CurrentRegion = GetLevelData(_regionEnum);
            TargetLevelScene = new LevelScene(CurrentRegion, _sceneIndex, _entrySide);
            SceneManager.GotoSceneTransition(TargetLevelScene, _transition, _duration, _pause);
            SceneIndex = _sceneIndex;
        }

        public static void GotoLevelTransition(LevelGotoInfo _info, Dad.Side _entrySide, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            // The called overload repeats the Previous capture; nothing changed in between, so the
            // values stay the same.
            GotoLevelTransition(_info.Region, _entrySide, _info.SceneIndex, _transition, _duration, _pause);
        }

        public static void GotoLevelSceneTransitionWithTag(RegionEnum _region, int _sceneIndex, string _tag, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            // Tagged arrivals always enter from the left side; the tag placement below decides
            // where the player ends up.
            GotoLevelTransition(_region, Dad.Side.Left, _sceneIndex, _transition, _duration, _pause);
            // Must follow the call above, which builds the new TargetLevelScene; calling it
            // earlier would mark the scene being left.
            TargetLevelScene.MovePlayerToTagOnInit(_tag);
        }

        public static void GotoLevelSceneTransitionWithTag(LevelGotoInfo _info, string _tag, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            GotoLevelTransition(_info.Region, Dad.Side.Left, _info.SceneIndex, _transition, _duration, _pause);
            TargetLevelScene.MovePlayerToTagOnInit(_tag);
        }

        public static void GotoLevelRegionTransitionWithTag(RegionEnum _region, string _tag, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            // Searches every scene of the region and takes the first one holding an object with
            // the tag.
            LevelSceneData levelScene = FindSceneWithTaggedObject(_region, _tag);
            if (levelScene == null)
            {
                Dad.Debug.Log("Failed to find region scene w/ tag: " + _region.ToString() + " tag: " + _tag);
                return;
            }

            GotoLevelSceneTransitionWithTag(_region, levelScene.IndexInLevel, _tag, _transition, _duration, _pause);
        }

        public static void GotoPreviousLevel(TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            // Goes through GotoLevelTransition, which saves the current level as previous, so two
            // calls in a row bounce between the same two levels.
            GotoLevelTransition(PreviousRegion.Region, PreviousSceneIndex, _transition, _duration, _pause);
        }

        public static void GotoPreviousLevelAtPosition(Vector2 _position, TransitionEffect _transition = TransitionEffect.FadeToBlack, float _duration = 1, bool _pause = false)
        {
            // Copied first because the next lines overwrite PreviousRegion and PreviousSceneIndex.
            // Example: in scene 2 of region A after coming from scene 0 of region B, this goes to
            // B scene 0 and leaves A and 2 as the previous values.
            RegionEnum prevRegion = PreviousRegion.Region;
            int prevSceneIndex = PreviousSceneIndex;

            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            CurrentRegion = GetLevelData(prevRegion);
            TargetLevelScene = new LevelScene(CurrentRegion, prevSceneIndex);
            // Set before the transition starts, so the new scene applies the position when it
            // initializes.
            TargetLevelScene.MovePlayerToPositionOnInit(_position);
            SceneManager.GotoSceneTransition(TargetLevelScene, _transition, _duration, _pause);
            SceneIndex = prevSceneIndex;
        }

        public static void GotoNonLevelSceneTransition(Dad.Scene _scene, TransitionEffect _transition, float _duration = 1, bool _pause = false)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            SceneManager.GotoSceneTransition(_scene, _transition, _duration, _pause);
            // Cleared after the transition is requested; the null region keeps SaveToFlags from
            // overwriting the save point, and -1 marks that there is no level scene index.
            CurrentRegion = null;
            SceneIndex = -1;
        }

        public static void GotoLevelSceneTransition(LevelScene _scene, TransitionEffect _transition, float _duration = 1, bool _pause = false)
        {
            PreviousRegion = m_currentRegion;
            PreviousSceneIndex = SceneIndex;
            PreviousLevelScene = TargetLevelScene;

            // The region comes from the scene's own data; TargetLevelScene keeps pointing at the
            // previous target, and SceneIndex becomes -1.
            CurrentRegion = GetLevelData(_scene.SceneData.LevelDataParent.Region);
            SceneManager.GotoSceneTransition(_scene, _transition, _duration, _pause);
            SceneIndex = -1;
        }

        public static void UnloadPreviousScene()
        {
            // Only drops the reference held here.
            PreviousLevelScene = null;
        }
        #endregion

        #region Getters
        /// <returns>The Level object based on _regionEnum</returns>
        public static LevelData GetLevelData(RegionEnum _regionEnum)
        {
            LevelData data;
            // TryGetValue leaves data null when the region has no entry, so callers get null
            // instead of an exception.
            m_levelDictionary.TryGetValue(_regionEnum, out data);
            return data;
        }

        /// <returns>Persistent spawn data for this particular scene and chunk if there is any</returns>
        public static PersistentSpawnData GetStoredData(RegionEnum _regionEnum, int _sceneIndex, int _chunkIndex)
        {
            PersistentSpawnData spawnData = null;

            LevelData data;
            m_levelDictionary.TryGetValue(_regionEnum, out data);

            // Returns null instead of indexing past either list. For example, with 3 scenes a
            // _sceneIndex of 3 fails this check, and with 4 spawn-data chunks a _chunkIndex of 4
            // fails the next one.
            if (!(data == null || data.LevelScenes.Count <= _sceneIndex))
            {
                LevelSceneData sceneData = data.LevelScenes[_sceneIndex];
                if (sceneData != null && sceneData.SpawnData.Count > _chunkIndex)
                {
                    spawnData = sceneData.SpawnData[_chunkIndex];
                }
            }
            return spawnData;
        }

        public static void UpdateVisitedRegion(RegionEnum _regionEnum)
        {
            FlagType visitedRegionFlag;
            // The flag is found by name, so region R maps to the FlagType member named Visited_R;
            // when no member has that name, TryParse leaves the enum's default value.
            Enum.TryParse<FlagType>("Visited_" + _regionEnum.ToString(), out visitedRegionFlag);
            Flags.SetBool(visitedRegionFlag, true);
        }

        /// <summary>
        /// Records where the player is for Continue: the SavePoint flag's string holds the region's
        /// name and its int the scene index. Outside a level the last recorded place is kept.
        /// </summary>
        public static void SaveToFlags()
        {
            // SceneIndex can be -1 here after a transition to a given LevelScene, and that value
            // is stored as it is.
            if (m_currentRegion != null)
            {
                Flags.SetString(FlagType.SavePoint, m_currentRegion.Region.ToString());
                Flags.SetInt(FlagType.SavePoint, SceneIndex);
            }
        }

        public static LevelSceneData FindSceneWithTaggedObject(RegionEnum _region, string _tag)
        {
            LevelData region = GetLevelData(_region);
            // Walks scenes, then chunks, then object layers, then objects, and returns on the
            // first tag match, so with duplicate tags the lowest scene index wins.
            for (int sceneIdx = 0, sceneCount = region.LevelScenes.Count; sceneIdx < sceneCount; ++sceneIdx)
            {
                LevelSceneData scene = region.LevelScenes[sceneIdx];
                for (int chunkIdx = 0, chunkCount = scene.SceneChunks.Count; chunkIdx < chunkCount; ++chunkIdx)
                {
                    LevelChunkData chunk = scene.SceneChunks[chunkIdx];

                    for (int layerIdx = 0, layerCount = chunk.ObjectLayers.Count; layerIdx < layerCount; ++layerIdx)
                    {
                        List<ObjectInstanceData> objects = chunk.ObjectLayers[layerIdx].ObjectData;
                        for (int objectIdx = 0, objectCount = objects.Count; objectIdx < objectCount; ++objectIdx)
                        {
                            // Plain string equality, so the match is exact and case-sensitive.
                            if (objects[objectIdx].Tag == _tag)
                            {
                                return scene;
                            }
                        }
                    }
                }
            }
            // Reached only when no object in the region has the tag.
            return null;
        }
        #endregion
    }

}
