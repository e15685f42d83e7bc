// AddLayerCommand: a new layer of the level editor's map, undoable.
using System;

namespace DadQuest.src.leveleditor.commands
{
    /// <summary>
    /// Adds a new empty layer of the given type to the map; Undo takes it out again and Redo puts
    /// the same layer back, with whatever it held.
    /// </summary>
    public class AddLayerCommand : Dad.Command
    {
        private LEMap m_map;
        private LEMapLayerType m_layerType;
        private string m_layerName;

        private LELayer m_layer;

        public AddLayerCommand(LEMap _map, LEMapLayerType _layerType, string _layerName)
        {
            m_map = _map;
            m_layerType = _layerType;
            m_layerName = _layerName;
        }

        public override void Execute()
        {
            if (m_layer == null)
            {
                m_layer = m_map.AddLayer(m_layerType, m_layerName);
            }
            else
            {
                m_map.AddLayer(m_layer);
            }
        }

        public override void Undo()
        {
            if (m_layer != null)
            {
                m_map.RemoveLayer(m_layer);
            }
        }
    }
}
