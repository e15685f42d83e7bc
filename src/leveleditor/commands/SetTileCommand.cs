// SetTileCommand: one painted or erased cell of a tile layer, undoable.
using System;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.commands
{
    /// <summary>
    /// Sets one cell of a tile layer. With auto tiling the filled cells around it are refitted
    /// too, so Undo puts back the cell and its eight neighbours as they were.
    /// </summary>
    public class SetTileCommand : Dad.Command
    {
        private LETilemapLayer m_layer;

        private int m_tileX;
        private int m_tileY;
        private int m_value;
        private bool m_autoTiling;

        /// <summary>
        /// The 3x3 block around the cell before Execute, row by row; -1 off the map.
        /// </summary>
        private int[] m_previous = new int[9];

        public SetTileCommand(LETilemapLayer _layer, int _tileX, int _tileY, int _value, bool _autoTiling)
        {
            m_layer = _layer;
            m_tileX = _tileX;
            m_tileY = _tileY;
            m_value = _value;
            m_autoTiling = _autoTiling;
        }

        public override void Execute()
        {
            for (int i = 0; i < 9; i++)
            {
                m_previous[i] = m_layer.GetTile(m_tileX + i % 3 - 1, m_tileY + i / 3 - 1);
            }

            m_layer.SetTile(m_tileX, m_tileY, m_value);

            if (m_autoTiling)
            {
                m_layer.UpdateAdjacentTiles(m_tileX, m_tileY);
            }
        }

        public override void Undo()
        {
            for (int i = 0; i < 9; i++)
            {
                int x = m_tileX + i % 3 - 1;
                int y = m_tileY + i / 3 - 1;

                if (x >= 0 && y >= 0 && x < m_layer.Columns && y < m_layer.Rows)
                {
                    m_layer.SetTile(x, y, m_previous[i]);
                }
            }
        }
    }
}
