/*
 * Editor configuration: default layers, tileset and decorator texture names, and object prefabs.
 */
using System.Collections.Generic;

namespace DadQuest.src.leveleditor
{
    public class LevelEditorData
    {
        public List<LayerData> DefaultLayers;
        public List<string> TilesetTextures;
        public List<string> DecoratorTextures;
        public List<ObjectPrefabData> Prefabs;
    }
}
