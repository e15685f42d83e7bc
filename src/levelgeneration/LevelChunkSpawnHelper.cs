using System;
using System.Collections.Generic;

namespace DadQuest.src.levelgeneration
{
    /// <summary>
    /// Helps keep track of spawning information for a LevelScene, so that when spawning a SceneChunk, the 
    /// items and events that persist can be checked against what has occurred so far in the scene.
    /// </summary>
    public class LevelChunkSpawnHelper
    {
        /// <summary>
        /// The counter holds info about the number of instances spawned per object type so far in the level scene.
        /// </summary>
        public Dictionary<Type, int> Counter;

        public LevelChunkSpawnHelper()
        {
            // Initialize the counter to 0 for all types. This will be updated as the level scene progresses.
            Counter = new Dictionary<Type, int>();
            // Every type in PersistentSpawnData.PersistentTypes starts at zero, so lookups for
            // those types never miss; a duplicate type in that array would make Add throw.
            for (int i = 0; i < PersistentSpawnData.PersistentTypes.Length; i++)
            {
                Counter.Add(PersistentSpawnData.PersistentTypes[i], 0);
            }
        }
    }
}
