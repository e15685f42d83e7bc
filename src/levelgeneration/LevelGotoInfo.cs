/*
 * The target of a level jump: a region, a scene index in that region's level data and a chunk
 * index in that scene.
 */
using System;
using Dad;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.player.child;

namespace DadQuest.src.levelgeneration
{
    public struct LevelGotoInfo
    {
        public RegionEnum Region;
        public int SceneIndex;
        public int ChunkIndex;

        public bool IsValid
        {
            get
            {
                // Checks that the scene index lies within the region's scenes and that the chunk
                // index is below that scene's chunk count. The short-circuiting && skips the chunk
                // lookup when the scene index is out of range.
                return (SceneIndex > -1 && SceneIndex < LevelManager.GetLevelData(Region).LevelScenes.Count
                    && ChunkIndex < LevelManager.GetLevelData(Region).LevelScenes[SceneIndex].SceneChunks.Count);
            }
        }

        public LevelGotoInfo(RegionEnum _region, int _sceneIndex, int _chunkIndex)
        {
            Region = _region;
            SceneIndex = _sceneIndex;
            ChunkIndex = _chunkIndex;
        }
    }
}
