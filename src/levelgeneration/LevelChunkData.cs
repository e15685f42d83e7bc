/*
 * Loads a level chunk from JSON and answers queries about the objects placed in it.
 * Deserialization goes into the private ChunkDataStruct, and the private constructor copies its
 * layer lists and properties, leaving ChunkEnum to be set by each Create overload. GetPath
 * searches the chunk content folder for a file whose bare name equals the chunk's Properties.Name.
 */
using Dad;
using DadQuest.src.leveleditor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DadQuest.src.levelgeneration
{
    public class LevelChunkData
    {
        /// <summary>
        /// Same fields as the public class except ChunkEnum, so the JSON never sets ChunkEnum.
        /// </summary>
        private class ChunkDataStruct
        {
            public ChunkProperties Properties;
            public List<TileLayerData> TileLayers;
            public List<DecoratorLayerData> DecoratorLayers;
            public List<ObjectLayerData> ObjectLayers;
        }

        public ChunkProperties Properties;
        public List<TileLayerData> TileLayers;
        public List<DecoratorLayerData> DecoratorLayers;
        public List<ObjectLayerData> ObjectLayers;
        public ChunkEnum ChunkEnum;

        /// <summary>
        /// Starts with empty layer lists so a chunk built in code can be filled and queried at
        /// once.
        /// </summary>
        public LevelChunkData()
        {
            this.TileLayers = new List<TileLayerData>();
            this.ObjectLayers = new List<ObjectLayerData>();
            this.DecoratorLayers = new List<DecoratorLayerData>();
        }

        private LevelChunkData(ChunkDataStruct _data)
        {
            this.Properties = _data.Properties;
            // The deserialized lists are taken over by reference, not copied.
            this.TileLayers = _data.TileLayers;
            this.DecoratorLayers = _data.DecoratorLayers;
            this.ObjectLayers = _data.ObjectLayers;
        }

        /// <summary>
        /// Walks every object in every object layer; entries with a null ClassType never match.
        /// </summary>
        public int CountObjects(Type _type)
        {
            int count = 0;

            for (int i = 0, length = this.ObjectLayers.Count; i < length; ++i)
            {
                ObjectLayerData data = this.ObjectLayers[i];

                for (int j = 0, objLength = data.ObjectData.Count; j < objLength; ++j)
                {
                    if (data.ObjectData[j].ClassType != null && data.ObjectData[j].ClassType.IsTypeOrSubclass(_type))
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Same traversal as CountObjects but returns the matching entries in layer order, or an
        /// empty list when none match.
        /// </summary>
        public List<ObjectInstanceData> GetObjectDatas(Type _type)
        {
            List<ObjectInstanceData> matches = new List<ObjectInstanceData>();

            for (int i = 0, length = this.ObjectLayers.Count; i < length; ++i)
            {
                ObjectLayerData data = this.ObjectLayers[i];

                for (int j = 0, objLength = data.ObjectData.Count; j < objLength; ++j)
                {
                    ObjectInstanceData objectData = data.ObjectData[j];
                    
                    if (objectData.ClassType != null && objectData.ClassType.IsTypeOrSubclass(_type))
                    {
                        matches.Add(objectData);
                    }
                }
            }

            return matches;
        }

        public static LevelChunkData Create(ChunkEnum _chunkEnum)
        {
            // ChunkEnum comes from the argument, not from the chunk's name.
            return new LevelChunkData(JsonConvert.DeserializeObject<ChunkDataStruct>(Assets.GetChunk(_chunkEnum))) { ChunkEnum = _chunkEnum };
        }

        public static LevelChunkData Create(string _chunkJson)
        {
            ChunkDataStruct data = JsonConvert.DeserializeObject<ChunkDataStruct>(_chunkJson);

            LevelChunkData returnData = new LevelChunkData(data);
            
            ChunkEnum chunkEnum;

            // ChunkEnum is set only when Properties.Name is the name of an enum member; otherwise
            // it keeps its default value.
            if (Enum.TryParse(data.Properties.Name, out chunkEnum))
            {
                returnData.ChunkEnum = chunkEnum;
            }

            return returnData;
        }

        public static string GetPath(LevelChunkData _chunkData)
        {
            string[] contentFiles = Files.GetFileHierarchy("Content\\Assets\\json\\levelchunks\\chunks", "*.*");

            for (int i = 0; i < contentFiles.Length; i++)
            {
                string searchPath = contentFiles[i];
                // Cuts the path at its first '.' and keeps the last path segment, so
                // "Content\Assets\json\levelchunks\chunks\Start.json" gives "Start".
                string[] fileParts = searchPath.Split(new char[] { '.' })[0].Split(new char[] { '\\', '/' });
                string fileName = fileParts[fileParts.Length - 1];
                if(fileName == _chunkData.Properties.Name)
                {
                    return searchPath;
                }
            }

            // Null when no file name matches; otherwise the first match in the order
            // GetFileHierarchy returns.
            return null;
        }
    }
}
