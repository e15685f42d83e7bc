/*
 * Saved header for any editor layer: its name, a type string such as LEMapLayerType.Object's name,
 * and its render layer.
 */
using System;

namespace DadQuest.src.leveleditor
{
    public class LayerData
    {
        public string Name;
        public string Type;
        public int RenderLayer;

        public LayerData(string _name, string _type, int _renderLayer)
        {
            Name = _name;
            Type = _type;
            RenderLayer = _renderLayer;
        }
    }
}
