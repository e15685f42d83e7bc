// Helpers of the fill commands: the connected region a fill covers, and a copy of a tile layer's
// cells that Undo puts back.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.commands
{
    /// <summary>
    /// Copy of every cell of a tile layer, taken before a fill; Restore writes back the cells that
    /// differ from it.
    /// </summary>
    internal class TileSnapshot
    {
        private int[,] m_tiles;

        public TileSnapshot(LETilemapLayer _layer)
        {
            m_tiles = new int[_layer.Rows, _layer.Columns];

            for (int y = 0; y < _layer.Rows; y++)
            {
                for (int x = 0; x < _layer.Columns; x++)
                {
                    m_tiles[y, x] = _layer.GetTile(x, y);
                }
            }
        }

        public void Restore(LETilemapLayer _layer)
        {
            int rows = Math.Min(_layer.Rows, m_tiles.GetLength(0));
            int columns = Math.Min(_layer.Columns, m_tiles.GetLength(1));

            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < columns; x++)
                {
                    if (_layer.GetTile(x, y) != m_tiles[y, x])
                    {
                        _layer.SetTile(x, y, m_tiles[y, x]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The cells a fill covers: the start cell and every cell joined to it through its four
    /// sides whose value passes the test.
    /// </summary>
    internal static class TileRegion
    {
        public static List<Point> Find(LETilemapLayer _layer, Point _start, Func<int, bool> _inRegion)
        {
            List<Point> region = new List<Point>();
            bool[,] seen = new bool[_layer.Rows, _layer.Columns];
            Stack<Point> open = new Stack<Point>();
            open.Push(_start);

            while (open.Count > 0)
            {
                Point cell = open.Pop();
                if (cell.X < 0 || cell.Y < 0 || cell.X >= _layer.Columns || cell.Y >= _layer.Rows
                    || seen[cell.Y, cell.X] || !_inRegion(_layer.GetTile(cell.X, cell.Y)))
                {
                    continue;
                }

                seen[cell.Y, cell.X] = true;
                region.Add(cell);
                open.Push(new Point(cell.X + 1, cell.Y));
                open.Push(new Point(cell.X - 1, cell.Y));
                open.Push(new Point(cell.X, cell.Y + 1));
                open.Push(new Point(cell.X, cell.Y - 1));
            }

            return region;
        }
    }
}
