// DecoratorLayerData: a saved decoration layer of a level chunk, the list of its decorations.
using System.Collections.Generic;

namespace DadQuest.src.leveleditor
{
    /// <summary>
    /// A decoration layer as the level editor saves it and chunks load it; each decoration's
    /// Position is the centre of its source rectangle.
    /// </summary>
    public class DecoratorLayerData : LayerData
    {
        public List<DecoratorData> Decorators;

        /// <summary>
        /// The layer type is fixed to the Decoration enum's name.
        /// </summary>
        public DecoratorLayerData(string _name, int _renderLayer)
            : base(_name, LEMapLayerType.Decoration.ToString(), _renderLayer)
        {
            Decorators = new List<DecoratorData>();
        }
    }
}
