// DeleteLayerCommand: a layer taken out of the level editor's map, undoable.
using System;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.leveleditor.windows;

namespace DadQuest.src.leveleditor.commands
{
    /// <summary>
    /// Removes a layer from the map. Undo puts the same layer back at its old place in the
    /// layer list and draw order.
    /// </summary>
    public class DeleteLayerCommand : Dad.Command
    {
        private LEMap m_map;
        private LELayer m_layer;

        private int m_index;
        private int m_entryIndex;
        private int m_renderLayer;

        public DeleteLayerCommand(LEMap _map, LELayer _layer)
        {
            m_map = _map;
            m_layer = _layer;
        }

        public override void Execute()
        {
            // A layer already gone (deleted again while still selected) is left alone, and so
            // is its undo.
            m_index = m_map.Layers.IndexOf(m_layer);
            if (m_index < 0)
            {
                return;
            }
            m_renderLayer = m_layer.GameObject.RenderLayer;

            LELayerManagerWindow layerWindow = GetLayerWindow();
            m_entryIndex = layerWindow == null ? -1 : layerWindow.LayerEntries.IndexOf(layerWindow.GetLayerEntry(m_layer));

            m_map.RemoveLayer(m_layer);
        }

        public override void Undo()
        {
            if (m_index < 0)
            {
                return;
            }
            m_map.AddLayer(m_layer);

            // AddLayer appends, and the layer list window gives a re-added layer a new entry at
            // the end and the next render layer, so the old places are set back afterwards.
            m_map.Layers.Remove(m_layer);
            m_map.Layers.Insert(Math.Min(m_index, m_map.Layers.Count), m_layer);
            m_layer.GameObject.RenderLayer = m_renderLayer;
            m_layer.RenderLayerChanged(m_renderLayer);

            LELayerManagerWindow layerWindow = GetLayerWindow();
            LELayerEntry entry = layerWindow == null ? null : layerWindow.GetLayerEntry(m_layer);
            if (entry != null && m_entryIndex >= 0)
            {
                layerWindow.LayerEntries.Remove(entry);
                layerWindow.LayerEntries.Insert(Math.Min(m_entryIndex, layerWindow.LayerEntries.Count), entry);
            }
        }

        /// <summary>
        /// The editor scene's layer list window, found by the name the scene gives it.
        /// </summary>
        private LELayerManagerWindow GetLayerWindow()
        {
            if (m_map.GameObject == null || m_map.GameObject.Scene == null)
            {
                return null;
            }
            return m_map.GameObject.Scene.GetInstance("LayerManagerWindow") as LELayerManagerWindow;
        }
    }
}
