/*
 * Plain data holders for a generated level. LevelData groups the scenes of one region, and each
 * LevelSceneData records its position in that level, its parent, its chunk data, stored spawn data
 * and transition info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Dad;
using DadQuest.src.leveleditor;

namespace DadQuest.src.levelgeneration
{
    public class LevelData
    {

        private RegionDataParameters m_jsonParameters;
        private RegionEnum m_regionEnum;
        private List<LevelSceneData> m_levelScenes;

        public RegionDataParameters JSONParameters { get { return m_jsonParameters; } set { m_jsonParameters = value; } }
        public RegionEnum Region { get { return m_regionEnum; } }
        public List<LevelSceneData> LevelScenes { get { return m_levelScenes; } set { m_levelScenes = value; } }

        public LevelData(RegionEnum _regionEnum)
        {
            // An initial capacity only; the list can hold any number of scenes.
            m_levelScenes = new List<LevelSceneData>(4);
            m_regionEnum = _regionEnum;

        }

        /// <summary>
        /// Returns null for an index at or beyond the scene count instead of throwing.
        /// </summary>
        public LevelSceneData GetScene(int _index)
        {
            if(_index >= m_levelScenes.Count)
            {
                return null;
            }

            return m_levelScenes[_index];
        }
    }
    public class LevelSceneData
    {
        //Transition info
        public SceneTransitionInfo TransitionInfo;

        private SceneDataParameters m_jsonParameters;
        public SceneDataParameters JSONParameters { get { return m_jsonParameters; } set { m_jsonParameters = value; } }
        public string SceneName;
        private int m_indexInLevel;
        public int IndexInLevel { get { return m_indexInLevel; } }


        private LevelData m_parentLevelData;
        public LevelData LevelDataParent { get { return m_parentLevelData; } }
        private List<LevelChunkData> m_sceneChunks;
        public List<LevelChunkData> SceneChunks { get { return m_sceneChunks; } set { m_sceneChunks = value; } }

        /// <summary>
        /// Persistent spawn data held for this scene's chunks, passed back into chunks through the
        /// SpawnData property.
        /// </summary>
        private List<PersistentSpawnData> m_storedChunkSpawnDatas;
        public List<PersistentSpawnData> SpawnData { get { return m_storedChunkSpawnDatas; } set { m_storedChunkSpawnDatas = value; } }

        /// <summary>
        /// The scene keeps a reference to its parent level and a fixed index. Both chunk lists
        /// start empty with a capacity of 10.
        /// </summary>
        public LevelSceneData(LevelData _parentLevelData, int _indexInLevel)
        {
            m_parentLevelData = _parentLevelData;
            m_sceneChunks = new List<LevelChunkData>(10);
            m_storedChunkSpawnDatas = new List<PersistentSpawnData>(10);
            m_indexInLevel = _indexInLevel;
        }
    }
}
