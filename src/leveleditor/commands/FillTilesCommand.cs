// FillTilesCommand: the bucket fill of a tile layer without auto tiling, undoable.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.commands
{
    /// <summary>
    /// Gives the clicked cell and every cell of the same value joined to it through their sides
    /// the chosen tile index (-1 erases). Undo puts the layer back as it was.
    /// </summary>
    public class FillTilesCommand : Dad.Command
    {
        private LETilemapLayer m_layer;
        private Point m_start;
        private int m_index;

        private TileSnapshot m_previous;

        public FillTilesCommand(LETilemapLayer _layer, Point _start, int _index)
        {
            m_layer = _layer;
            m_start = _start;
            m_index = _index;
        }

        public override void Execute()
        {
            m_previous = new TileSnapshot(m_layer);

            int value = m_layer.GetTile(m_start.X, m_start.Y);
            List<Point> region = TileRegion.Find(m_layer, m_start, _tile => _tile == value);

            for (int i = 0; i < region.Count; i++)
            {
                m_layer.SetTile(region[i].X, region[i].Y, m_index);
            }
        }

        public override void Undo()
        {
            m_previous.Restore(m_layer);
        }
    }
}
