// AutoFillTilesCommand: the bucket fill of an auto tiled layer, undoable.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.commands
{
    /// <summary>
    /// Fills the empty area joined to the clicked cell, or with erase empties the filled area
    /// joined to it, and refits the edge tiles from their neighbours as the brush does. Undo puts
    /// the layer back as it was.
    /// </summary>
    public class AutoFillTilesCommand : Dad.Command
    {
        private LETilemapLayer m_layer;
        private Point m_start;
        private bool m_erase;

        private TileSnapshot m_previous;

        public AutoFillTilesCommand(LETilemapLayer _layer, Point _start, bool _erase)
        {
            m_layer = _layer;
            m_start = _start;
            m_erase = _erase;
        }

        public override void Execute()
        {
            m_previous = new TileSnapshot(m_layer);

            List<Point> region = m_erase
                ? TileRegion.Find(m_layer, m_start, _tile => _tile != -1)
                : TileRegion.Find(m_layer, m_start, _tile => _tile == -1);

            // The whole area is marked filled (or empty) first, so each cell's auto tile is taken
            // from its final neighbours.
            for (int i = 0; i < region.Count; i++)
            {
                m_layer.SetTile(region[i].X, region[i].Y, m_erase ? -1 : 0);
            }

            for (int i = 0; i < region.Count; i++)
            {
                if (!m_erase)
                {
                    m_layer.SetTile(region[i].X, region[i].Y, m_layer.GetAutoTileValue(region[i].X, region[i].Y));
                }
                m_layer.UpdateAdjacentTiles(region[i].X, region[i].Y);
            }
        }

        public override void Undo()
        {
            m_previous.Restore(m_layer);
        }
    }
}
