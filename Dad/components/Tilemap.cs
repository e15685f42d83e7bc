// Tilemap and StaticTilemap: a grid of tile numbers drawn with tiles cut from a tileset texture.
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad.components
{
    /// <summary>
    /// Columns by Rows cells, each holding a tile number or -1 for none. Tile n is the n-th
    /// TileWidth by TileHeight piece of the tileset, counted left to right, top to bottom. The
    /// map's top left is at WorldPos.
    /// </summary>
    public class Tilemap : Graphic
    {
        protected Texture2D m_sourceTex;
        /// <summary>Tile numbers, indexed [row, column].</summary>
        protected int[,] m_map;
        protected int m_numColumns;
        protected int m_numRows;
        protected Point m_tileSize;

        public Tilemap(Texture2D _tileset, int _columns, int _rows, int _tileWidth, int _tileHeight)
        {
            m_sourceTex = _tileset;
            m_tileSize = new Point(_tileWidth, _tileHeight);
            m_numColumns = _columns;
            m_numRows = _rows;
            m_map = CreateEmpty(_rows, _columns);
        }

        public Texture2D SourceTexture
        {
            get { return m_sourceTex; }
            set { m_sourceTex = value; }
        }

        public int Columns { get { return m_numColumns; } }
        public int Rows { get { return m_numRows; } }
        public int TileWidth { get { return m_tileSize.X; } }
        public int TileHeight { get { return m_tileSize.Y; } }
        public Point TileSize { get { return m_tileSize; } }

        /// <summary>Size of the whole map in pixels.</summary>
        public override int Width { get { return m_numColumns * m_tileSize.X; } }
        public override int Height { get { return m_numRows * m_tileSize.Y; } }

        private static int[,] CreateEmpty(int _rows, int _columns)
        {
            int[,] map = new int[_rows, _columns];
            for (int row = 0; row < _rows; row++)
            {
                for (int column = 0; column < _columns; column++)
                    map[row, column] = -1;
            }
            return map;
        }

        /// <summary>The tile at a cell; -1 for an empty cell or one outside the map.</summary>
        public int GetTile(int _x, int _y)
        {
            if (_x < 0 || _y < 0 || _x >= m_numColumns || _y >= m_numRows)
                return -1;
            return m_map[_y, _x];
        }

        /// <summary>Sets a cell; cells outside the map are ignored.</summary>
        public void SetTile(int _x, int _y, int _tile)
        {
            if (_x < 0 || _y < 0 || _x >= m_numColumns || _y >= m_numRows)
                return;
            m_map[_y, _x] = _tile;
        }

        public int[,] GetMap()
        {
            return m_map;
        }

        /// <summary>Top left of tile _tile in the tileset texture.</summary>
        protected Vector2 GetSourcePosition(int _tile)
        {
            int columns = Math.Max(1, m_sourceTex.Width / m_tileSize.X);
            return new Vector2(_tile % columns * m_tileSize.X, _tile / columns * m_tileSize.Y);
        }

        /// <summary>
        /// Reads rows split by _rowSeparator, each a list of tile numbers split by
        /// _columnSeparator. Cells the text does not reach are left empty; what lies outside the
        /// map is ignored.
        /// </summary>
        public void LoadFromString(string _data, string _columnSeparator = ",", string _rowSeparator = "\n")
        {
            m_map = CreateEmpty(m_numRows, m_numColumns);
            string[] rows = _data.Split(new[] { _rowSeparator }, StringSplitOptions.None);
            for (int row = 0; row < rows.Length && row < m_numRows; row++)
            {
                string[] cells = rows[row].Split(new[] { _columnSeparator }, StringSplitOptions.None);
                for (int column = 0; column < cells.Length && column < m_numColumns; column++)
                {
                    string cell = cells[column].Trim();
                    if (cell.Length > 0)
                        m_map[row, column] = int.Parse(cell);
                }
            }
        }

        public string SaveToString(string _columnSeparator, string _rowSeparator)
        {
            StringBuilder text = new StringBuilder();
            for (int row = 0; row < m_numRows; row++)
            {
                if (row > 0)
                    text.Append(_rowSeparator);
                for (int column = 0; column < m_numColumns; column++)
                {
                    if (column > 0)
                        text.Append(_columnSeparator);
                    text.Append(m_map[row, column]);
                }
            }
            return text.ToString();
        }

        /// <summary>Moves every tile by whole cells; tiles moved off the map are lost and the cells left behind are empty.</summary>
        public void OffsetTiles(int _offsetX, int _offsetY)
        {
            int[,] moved = CreateEmpty(m_numRows, m_numColumns);
            for (int row = 0; row < m_numRows; row++)
            {
                for (int column = 0; column < m_numColumns; column++)
                {
                    int toRow = row + _offsetY;
                    int toColumn = column + _offsetX;
                    if (toRow >= 0 && toColumn >= 0 && toRow < m_numRows && toColumn < m_numColumns)
                        moved[toRow, toColumn] = m_map[row, column];
                }
            }
            m_map = moved;
        }

        /// <summary>Changes the number of cells, keeping the tiles at the top left.</summary>
        public void Resize(int _columns, int _rows)
        {
            int[,] resized = CreateEmpty(_rows, _columns);
            for (int row = 0; row < Math.Min(_rows, m_numRows); row++)
            {
                for (int column = 0; column < Math.Min(_columns, m_numColumns); column++)
                    resized[row, column] = m_map[row, column];
            }
            m_map = resized;
            m_numColumns = _columns;
            m_numRows = _rows;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            if (!Visible || m_sourceTex == null)
                return;
            Vector2 position = WorldPos;
            Color color = DrawColor(Color);
            for (int row = 0; row < m_numRows; row++)
            {
                for (int column = 0; column < m_numColumns; column++)
                {
                    int tile = m_map[row, column];
                    if (tile < 0)
                        continue;
                    Point source = GetSourcePosition(tile).ToPoint();
                    Vector2 cell = new Vector2(column * m_tileSize.X, row * m_tileSize.Y) * m_scale;
                    _spriteBatch.Draw(m_sourceTex, position + cell, new Rectangle(source, m_tileSize), color, 0f, Vector2.Zero, m_scale, SpriteEffects.None, 0f);
                }
            }
        }
    }

    /// <summary>
    /// A tilemap drawn once, when it starts, into a texture of its own (m_render), which is then
    /// drawn each frame. Subclasses may draw that texture differently by overriding InitTexture.
    /// </summary>
    public class StaticTilemap : Tilemap
    {
        protected RenderTarget2D m_render;

        public StaticTilemap(Texture2D _tileset, int _columns, int _rows, Point _tileSize, string _data)
            : base(_tileset, _columns, _rows, _tileSize.X, _tileSize.Y)
        {
            LoadFromString(_data);
        }

        public StaticTilemap(Texture2D _tileset, int _columns, int _rows, Point _tileSize, int[,] _data)
            : base(_tileset, _columns, _rows, _tileSize.X, _tileSize.Y)
        {
            for (int row = 0; row < Math.Min(_rows, _data.GetLength(0)); row++)
            {
                for (int column = 0; column < Math.Min(_columns, _data.GetLength(1)); column++)
                    m_map[row, column] = _data[row, column];
            }
        }

        public override void Start()
        {
            base.Start();
            if (m_render == null && m_sourceTex != null)
            {
                using (SpriteBatch spriteBatch = new SpriteBatch(m_sourceTex.GraphicsDevice))
                {
                    InitTexture(spriteBatch);
                }
            }
        }

        /// <summary>Draws every tile into m_render. Leaves the device drawing to the back buffer.</summary>
        protected virtual void InitTexture(SpriteBatch _spriteBatch)
        {
            GraphicsDevice device = _spriteBatch.GraphicsDevice;
            m_render = new RenderTarget2D(device, Math.Max(1, Width), Math.Max(1, Height));
            device.SetRenderTarget(m_render);
            device.Clear(Color.Transparent);
            _spriteBatch.Begin();
            for (int row = 0; row < m_numRows; row++)
            {
                for (int column = 0; column < m_numColumns; column++)
                {
                    int tile = m_map[row, column];
                    if (tile < 0)
                        continue;
                    Point source = GetSourcePosition(tile).ToPoint();
                    _spriteBatch.Draw(m_sourceTex, new Vector2(column * m_tileSize.X, row * m_tileSize.Y), new Rectangle(source, m_tileSize), Color.White);
                }
            }
            _spriteBatch.End();
            device.SetRenderTarget(null);
        }

        public override void Removed()
        {
            base.Removed();
            m_render?.Dispose();
            m_render = null;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            if (!Visible || m_render == null)
                return;
            _spriteBatch.Draw(m_render, WorldPos, null, DrawColor(Color), 0f, Vector2.Zero, m_scale, SpriteEffects.None, 0f);
        }
    }
}
