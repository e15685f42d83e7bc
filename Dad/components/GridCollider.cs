// A grid of solid and empty tiles that collides as one collider, for tilemap collision layers.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad.components
{
    /// <summary>
    /// Columns by rows of equal tiles, the top left at its object's position plus Offset. Only
    /// solid tiles collide; a collision reports the side of the solid tiles touched.
    /// </summary>
    public class GridCollider : Collider
    {
        private readonly int m_columns;
        private readonly int m_rows;
        private readonly int m_tileWidth;
        private readonly int m_tileHeight;
        private readonly bool[] m_solid;

        public GridCollider(int _columns, int _rows, int _tileWidth, int _tileHeight)
        {
            m_columns = _columns;
            m_rows = _rows;
            m_tileWidth = _tileWidth;
            m_tileHeight = _tileHeight;
            m_solid = new bool[_columns * _rows];
        }

        public override Vector2 Size { get { return new Vector2(m_columns * m_tileWidth, m_rows * m_tileHeight); } }

        public void SetTile(int _x, int _y, bool _solid)
        {
            m_solid[_y * m_columns + _x] = _solid;
        }

        /// <summary>
        /// Reads rows on separate lines of comma separated numbers, e.g. "1,0,1"; any number but 0
        /// is a solid tile.
        /// </summary>
        public void LoadFromString(string _tiles)
        {
            string[] lines = _tiles.Split('\n');
            int y = 0;
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0)
                    continue;
                string[] cells = line.Split(',');
                for (int x = 0; x < cells.Length; x++)
                    SetTile(x, y, int.Parse(cells[x].Trim()) != 0);
                y++;
            }
        }

        internal override FloatRect GetWorldRect(Vector2 _offset)
        {
            Vector2 position = WorldPos + _offset;
            return new FloatRect(position.X, position.Y, m_columns * m_tileWidth, m_rows * m_tileHeight);
        }

        internal override bool OverlapsRect(Vector2 _offset, FloatRect _rect)
        {
            Vector2 origin = WorldPos + _offset;
            GetTileRange(origin, _rect, out int firstX, out int lastX, out int firstY, out int lastY);
            for (int y = firstY; y <= lastY; y++)
            {
                for (int x = firstX; x <= lastX; x++)
                {
                    if (m_solid[y * m_columns + x] && TileRect(origin, x, y).Overlaps(_rect))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whether any solid tile, the grid moved by _offset, is touched by the shape moved by
        /// _shapeOffset; _touched is the rectangle around all the tiles touched.
        /// </summary>
        internal bool TilesTouchedBy(Vector2 _offset, Collider _shape, Vector2 _shapeOffset, out FloatRect _touched)
        {
            _touched = new FloatRect();
            bool found = false;
            Vector2 origin = WorldPos + _offset;
            GetTileRange(origin, _shape.GetWorldRect(_shapeOffset), out int firstX, out int lastX, out int firstY, out int lastY);
            for (int y = firstY; y <= lastY; y++)
            {
                for (int x = firstX; x <= lastX; x++)
                {
                    if (!m_solid[y * m_columns + x])
                        continue;
                    FloatRect tile = TileRect(origin, x, y);
                    if (!_shape.OverlapsRect(_shapeOffset, tile))
                        continue;
                    _touched = found ? _touched.Union(tile) : tile;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>The tiles that may touch the rectangle, clamped to the grid; empty ranges when none.</summary>
        private void GetTileRange(Vector2 _origin, FloatRect _rect, out int _firstX, out int _lastX, out int _firstY, out int _lastY)
        {
            _firstX = Math.Max(0, (int)Math.Floor((_rect.X - _origin.X) / m_tileWidth) - 1);
            _lastX = Math.Min(m_columns - 1, (int)Math.Floor((_rect.Right - _origin.X) / m_tileWidth));
            _firstY = Math.Max(0, (int)Math.Floor((_rect.Y - _origin.Y) / m_tileHeight) - 1);
            _lastY = Math.Min(m_rows - 1, (int)Math.Floor((_rect.Bottom - _origin.Y) / m_tileHeight));
        }

        private FloatRect TileRect(Vector2 _origin, int _x, int _y)
        {
            return new FloatRect(_origin.X + _x * m_tileWidth, _origin.Y + _y * m_tileHeight, m_tileWidth, m_tileHeight);
        }

        public override void DebugRender(SpriteBatch _spriteBatch)
        {
            if (!DebugDraw || !Active)
                return;
            for (int y = 0; y < m_rows; y++)
            {
                for (int x = 0; x < m_columns; x++)
                {
                    if (m_solid[y * m_columns + x])
                        DrawOutline(_spriteBatch, TileRect(WorldPos, x, y), Color.Red);
                }
            }
        }
    }
}
