/*
 * Edits one tile grid layer of the level. Mouse input becomes tile edits according to the draw
 * mode (brush, rectangle selection or fill), which the B, R and F keys switch while the layer is
 * selected. Brush and fill edits are wrapped in commands and sent as command events rather than
 * applied here, while rectangle deletion and the auto tiling helpers write to the tilemap
 * directly. A cell value of -1 means empty; with auto tiling on, a filled cell's index comes from
 * which of its eight neighbours are filled, packed into an adjacency sum and looked up in
 * m_indexMap. Serialize and LoadLayer carry the tile text together with the tileset name,
 * collision layer and auto tile flag.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.leveleditor.commands;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.leveleditor.windows;
using DadQuest.src.events;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor
{
    public class LETilemapLayer : LELayer
    {
        public enum DrawMode
        {
            Brush,
            Rect,
            Fill
        }

        private bool m_autoTiling = true;
        private Tilemap m_tilemap;
        /// <summary>
        /// Adjacency sum from GetAutoTileValue to a tile index; GetIndexFromAdjacencySum turns sums
        /// missing from the table into 0.
        /// </summary>
        private Dictionary<int, int> m_indexMap;
        private TextureEnum m_tilesetName = TextureEnum.Tileset_Forest_Ground;
        private DrawMode m_drawMode;
        /// <summary>
        /// Rectangle in world pixels, drawn by Render and read by DeleteSelection.
        /// </summary>
        private Rectangle m_selectRect;
        private bool m_selecting;
        /// <summary>
        /// World pixel where the rectangle drag began; RectInput later snaps it down to the tile
        /// grid.
        /// </summary>
        private Point m_selectStart;

        public string CollisionLayer;

        /// <summary>
        /// Index painted when auto tiling is off.
        /// </summary>
        private int m_tileIndex = 0;

        public bool AutoTiling { get { return m_autoTiling; } set { m_autoTiling = value; } }
        public int Columns { get { return m_tilemap.Columns; } }
        public int Rows { get { return m_tilemap.Rows; } }
        public TextureEnum TilesetName { get { return m_tilesetName; } }

        public Texture2D Tileset { get { return m_tilemap.SourceTexture; } }

        public LETilemapLayer(string _name, Tilemap _tileMap) : base(_name, LEMapLayerType.Tileset, _tileMap.Width, _tileMap.Height)
        {

            m_tilemap = _tileMap;

            for (int row = 0; row < m_tilemap.Rows; row++)
            {
                for (int col = 0; col < m_tilemap.Columns; col++)
                {
                    // Every cell starts as -1, the empty marker that GetHeight, the input handlers
                    // and auto tiling all test against.
                    SetTile(col, row, -1);
                }
            }

            // Keys are adjacency sums built in GetAutoTileValue; values are cells of the tileset.
            m_indexMap = new Dictionary<int, int>()
            {
                //Indices should be as little as possible
            {208,0},
            {248,1},
            {104,2},
            {16,3},
            {24,4},
            {88,5},
            {72,6},
            {64,7},
            {80,8},
            {8,9},

            {214,10},
            {255,11},
            {107,12},
            {127,13},
            {223,14},
            {66, 15},
            {82, 16},
            {90, 17},
            {74, 18},
            {0, 19},

            {22,20},
            {31,21},
            {11,22},
            {251,23},
            {254,24},
            {2,25},
            {18,26},
            {26,27},
            {10,28},
            {210,30},

            {216,31},
            {120,32},
            {106,33},
            {126,34},
            {219,35},
            {218,36},
            {250,37},
            {122,38},
            {123,40},
            {30,41},

            {27,42},
            {222,43},
            {91,44},
            {94,45},
            {86,46},
            {95,47},
            {75,48},
            };
        }

        /// <summary>
        /// Returns the topmost filled row of the column. For example, if rows 0 to 4 are empty and
        /// row 5 holds a tile, the result is 5; an empty column gives Rows - 1, the same as a
        /// column filled only in its bottom row.
        /// </summary>
        public int GetHeight(int _column)
        {
            for (int i = 0; i < m_tilemap.Rows; i++)
            {
                if (GetTile(_column, i) != -1)
                {
                    return i;
                }
            }
            //empty column, return heighest height
            return m_tilemap.Rows - 1;
        }

        public int GetLeftHeight() { return GetHeight(0); }
        public int GetRightHeight() { return GetHeight(m_tilemap.Columns - 1); }

        public override void OffsetLayer(int _offsetX, int _offsetY)
        {
            base.OffsetLayer(_offsetX, _offsetY);

            // The tiles shift by whole cells, because the offset is given in tile units.
            m_tilemap.OffsetTiles(_offsetX, _offsetY);

            // Cells moved onto the border are refitted, since cells outside the map count as
            // filled.
            if (AutoTiling)
            {
                AutoTileEdges();
            }

            //recalculate terrain's convex shape
            GameEvent ev = new GameEvent(EventType.LETileLayerEdited);
            EventManager.FireEvent(ev);
        }

        public void LoadTilesFromString(string _tileData)
        {
            // The separators must match the ones SaveToString and Serialize write.
            m_tilemap.LoadFromString(_tileData, ",", "\n");
        }

        public void SetTileset(TextureEnum _tilesetName)
        {
            m_tilesetName = _tilesetName;
            m_tilemap.SourceTexture = Assets.GetTexture2D(_tilesetName);
        }

        public override void Resize(int _width, int _height)
        {
            base.Resize(_width, _height);

            // Converts the pixel size to cells with integer division; for example, 100 pixels with
            // 16-pixel tiles gives 6 cells and drops the remaining 4 pixels.
            m_tilemap.Resize(_width / m_tilemap.TileWidth, _height / m_tilemap.TileHeight);

            if (m_autoTiling)
            {
                AutoTileEdges();
            }
        }

        public string SaveToString()
        {
            return m_tilemap.SaveToString(",", "\n");
        }

        public override bool PointInside(Point _point)
        {
            if (GameObject == null || GameObject.Scene == null)
            {
                return false;
            }

            // Takes the mouse position from the screen into world space through the inverse of the
            // main camera's transform, then tests it against the map's pixel rectangle at the
            // object's position.
            Vector2 point = Vector2.Transform(Dad.input.Input.Mouse.Position, Matrix.Invert(GameObject.Scene.MainCamera.TransformMatrix));
            Rectangle b = new Rectangle((int)GameObject.Position.X, (int)GameObject.Position.Y, m_tilemap.Width, m_tilemap.Height);
            return b.Contains(point);
        }

        public override void SetLayerVisible(bool _visible)
        {
            base.SetLayerVisible(_visible);
            Visible = _visible;
            // Hides the tilemap as well as the layer object.
            m_tilemap.Visible = _visible;
        }

        public override void Update()
        {
            base.Update();

            // The draw mode shortcuts work only while this layer is selected.
            if(m_selected)
            {
                if (Input.Keyboard.Pressed(Keys.R))
                {
                    SetDrawMode(DrawMode.Rect);
                }
                if (Input.Keyboard.Pressed(Keys.B))
                {
                    SetDrawMode(DrawMode.Brush);
                }
                if (Input.Keyboard.Pressed(Keys.F))
                {
                    SetDrawMode(DrawMode.Fill);
                }
            }
        }

        public void SetDrawMode(DrawMode _drawMode)
        {
            m_drawMode = _drawMode;

            switch(m_drawMode)
            {
                case DrawMode.Brush:
                    // Each mode has its own cursor, and rectangle mode uses the default one.
                    LevelEditor.SetCursor(LevelEditor.CursorType.Pencil);
                    break;
                case DrawMode.Rect:
                    LevelEditor.SetCursor(LevelEditor.CursorType.Default);
                    break;
                case DrawMode.Fill:
                    LevelEditor.SetCursor(LevelEditor.CursorType.FillBucket);
                    break;
            }
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);
            // Draws a faint blue fill with a one-pixel border; BrushInput sets the rectangle to
            // Empty, so nothing shows in brush mode.
            DrawHelper.DrawRectangle(_spriteBatch, m_selectRect, new Color(0, 0, 255, 5));
            DrawHelper.DrawBorder(_spriteBatch, m_selectRect, 1, Color.Blue);
        }

        public override void ReceiveInput()
        {
            // Only the handler for the current draw mode runs.
            switch(m_drawMode)
            {
                case DrawMode.Brush:
                    BrushInput();
                    break;
                case DrawMode.Rect:
                    RectInput();
                    break;
                case DrawMode.Fill:
                    FillInput();
                    break;
            }
        }

        public void FillInput()
        {
            // Holding LeftControl stops fill edits.
            if (!Input.Keyboard.Check(Keys.LeftControl))
            {
                if (Input.Mouse.LeftClicked || Input.Mouse.RightClicked)
                {
                    // Uses the render setting's camera when one is set, otherwise the scene's main
                    // camera, so clicks line up with where the layer is drawn.
                    Vector2 mousePos = Vector2.Transform(Input.Mouse.Position,
                        Matrix.Invert((GameObject.RenderSetting.Camera ?? GameObject.Scene.MainCamera).TransformMatrix));

                    // Floor rather than truncation keeps clicks left of or above the layer
                    // negative: with 16-pixel tiles, a local x of -3 gives -1 and is rejected,
                    // where truncation would give 0.
                    int tileX = (int)Math.Floor((mousePos.X - WorldPos.X) / m_tilemap.TileWidth);
                    int tileY = (int)Math.Floor((mousePos.Y - WorldPos.Y) / m_tilemap.TileHeight);
                    if (tileX >= 0 && tileX < m_tilemap.Columns && tileY >= 0 && tileY < m_tilemap.Rows)
                    {
                        int tileValue = GetTile(tileX, tileY);
                        bool erase = Input.Mouse.RightClicked;

                        // Auto fill is sent only when the click changes something: erasing a
                        // filled cell or painting an empty one.
                        if (m_autoTiling)
                        {
                            //auto tiling
                            if ((erase == true && tileValue != -1) || (erase == false && tileValue == -1))
                            {
                                AutoFillTilesCommand autoFill = new AutoFillTilesCommand(this,
                                    new Point(tileX, tileY), erase);
                                CommandEvent ev = new CommandEvent(EventType.Command, autoFill);
                                EventManager.FireEvent(ev);
                            }
                        }
                        else
                        {
                            //basic tiling
                            int index = erase ? -1 : m_tileIndex;
                            // Sent only when the clicked cell does not already hold the target
                            // value.
                            if (tileValue != index)
                            {
                                FillTilesCommand fillTileCommand = new FillTilesCommand(this,
                                    new Point(tileX, tileY), index);
                                CommandEvent ev = new CommandEvent(EventType.Command, fillTileCommand);
                                EventManager.FireEvent(ev);
                            }
                        }
                    }
                }
            }
        }

        public int GetIndex(Point _pos)
        {
            // Row-major: with 10 columns, (3, 2) gives 23.
            return _pos.X + _pos.Y * m_tilemap.Columns;
        }

        public Point GetTilePos(int _index)
        {
            // Inverse of GetIndex: with 10 columns, 23 gives (3, 2).
            return new Point(_index % Columns, _index / Columns);
        }

        public void RectInput()
        {
            // This is a world pixel position, not a cell position.
            Point mouseTilePos = Input.Mouse.GetWorldPosition(GameObject.RenderSetting.Camera ?? GameObject.Scene.MainCamera, Vector2.One).ToPoint();

            // A mouse outside the layer's bounds also makes this method skip the Delete key check.
            if (!Bounds.Contains(mouseTilePos))
            {
                return;
            }

            if(Input.Mouse.LeftDown)
            {
                // The start is recorded only on the first frame of a press, then held until
                // release.
                if(!m_selecting)
                {
                    m_selectStart = mouseTilePos;
                }

                m_selecting = true;
            }

            if(m_selecting)
            {
                // These give the lower-right corner, so the size is never negative: dragging left
                // or up gives a zero width or height.
                int w = Math.Max(m_selectStart.X, mouseTilePos.X);
                int h = Math.Max(m_selectStart.Y, mouseTilePos.Y);

                m_selectRect = new Rectangle(m_selectStart, new Point(w, h) - m_selectStart);

                if (!Input.Keyboard.Check(Keys.LeftControl))
                {
                    // Snaps the start down to a tile corner.
                    m_selectStart = new Point(m_selectStart.X - m_selectStart.X % m_tilemap.TileWidth,
                                        m_selectStart.Y - m_selectStart.Y % m_tilemap.TileHeight);

                    Point mouseTileSnap = mouseTilePos - m_selectStart;
                    // Rounds the offset down to whole tiles and adds one tile so the tile under
                    // the mouse is included. With 16-pixel tiles, a start of 37 becomes 32; a
                    // mouse at 70 gives an offset of 38, which becomes 48, so the rectangle spans
                    // 32 to 80.
                    mouseTileSnap = new Point(mouseTileSnap.X - mouseTileSnap.X % m_tilemap.TileWidth + m_tilemap.TileWidth,
                        mouseTileSnap.Y - mouseTileSnap.Y % m_tilemap.TileHeight + m_tilemap.TileHeight);

                    m_selectRect = new Rectangle(m_selectStart, mouseTileSnap);
                }

                // On release the same snapping runs even with LeftControl held, so a finished
                // selection always lies on the grid.
                if(!Input.Mouse.LeftDown)
                {
                    m_selecting = false;

                    m_selectStart = new Point(m_selectStart.X - m_selectStart.X % m_tilemap.TileWidth,
                                    m_selectStart.Y - m_selectStart.Y % m_tilemap.TileHeight);

                    Point mouseTileSnap = mouseTilePos - m_selectStart;
                    mouseTileSnap = new Point(mouseTileSnap.X - mouseTileSnap.X % m_tilemap.TileWidth + m_tilemap.TileWidth,
                        mouseTileSnap.Y - mouseTileSnap.Y % m_tilemap.TileHeight + m_tilemap.TileHeight);

                    m_selectRect = new Rectangle(m_selectStart, mouseTileSnap);
                }
            }

            if(Input.Keyboard.Pressed(Keys.Delete))
            {
                // Delete clears the cells only when a rectangle with a non-zero size exists.
                if (m_selectRect.Size != Point.Zero)
                {
                    DeleteSelection();
                }
            }
        }

        private void DeleteSelection()
        {
            // Converts the rectangle to layer-local pixels. The end cells are computed before the
            // start is divided: with WorldPos at 0, X 32, Width 48 and 16-pixel tiles, x1 becomes
            // 2 and x2 becomes 5, so columns 2 to 4 are cleared.
            int x1 = m_selectRect.X - (int)WorldPos.X;
            int y1 = m_selectRect.Y - (int)WorldPos.Y;
            int x2 = (x1 + m_selectRect.Width) / m_tilemap.TileWidth;
            int y2 = (y1 + m_selectRect.Height) / m_tilemap.TileHeight;

            x1 /= m_tilemap.TileWidth;
            y1 /= m_tilemap.TileHeight;

            for (int y = y1; y < y2; y++)
            {
                for (int x = x1; x < x2; x++)
                {
                    SetTile(x, y, -1);
                    // With auto tiling on, each cleared cell refits its filled neighbours; they
                    // are not cleared, so they show edge tiles.
                    if (m_autoTiling)
                    {
                        UpdateAdjacentTiles(x, y);
                    }
                }
            }
        }

        public void SetTileIndex(int _index)
        {
            m_tileIndex = _index;
        }

        public void BrushInput()
        {
            // Clears any rectangle left over from rectangle mode.
            m_selectRect = Rectangle.Empty;

            if (!Input.Keyboard.Check(Keys.LeftControl))
            {
                //add/remove
                if (Input.Mouse.LeftDown || Input.Mouse.RightDown)
                {
                    Vector2 mousePos = Vector2.Transform(Input.Mouse.Position,
                        Matrix.Invert((GameObject.RenderSetting.Camera ?? GameObject.Scene.MainCamera).TransformMatrix));

                    int tileX = (int)Math.Floor((mousePos.X - WorldPos.X) / m_tilemap.TileWidth);
                    int tileY = (int)Math.Floor((mousePos.Y - WorldPos.Y) / m_tilemap.TileHeight);
                    if (tileX >= 0 && tileX < m_tilemap.Columns && tileY >= 0 && tileY < m_tilemap.Rows)
                    {
                        // The left button paints and wins if both buttons are held; the right
                        // button erases with -1. With auto tiling on, the painted index is fitted
                        // to the cell's current neighbours.
                        int index = Input.Mouse.LeftDown ? (m_autoTiling ? GetAutoTileValue(tileX, tileY) : m_tileIndex) : -1;

                        // Skipping unchanged cells stops a held button from sending a command
                        // every frame for the same cell.
                        if (GetTile(tileX, tileY) != index)
                        {
                            SetTileCommand setTile = new SetTileCommand(this, tileX, tileY, index, AutoTiling);
                            CommandEvent ev = new CommandEvent(EventType.Command, setTile);
                            EventManager.FireEvent(ev);

                            // Fired on each brush edit, like the edit event that OffsetLayer
                            // fires.
                            GameEvent ev2 = new GameEvent(EventType.LETileLayerEdited);
                            EventManager.FireEvent(ev2);
                        }
                    }
                }
            }
        }

        public int GetTile(int _tileX, int _tileY)
        {
            return m_tilemap.GetTile(_tileX, _tileY);
        }

        public void SetTile(int _tileX, int _tileY, int _value)
        {
            m_tilemap.SetTile(_tileX, _tileY, _value);
        }

        /// <summary>
        /// Visits every border cell and refits its filled neighbours; the four corner cells are
        /// visited twice.
        /// </summary>
        public void AutoTileEdges()
        {
            //change edge tiles
            for (int x = 0; x < m_tilemap.Columns; x++)
            {
                //top
                GetAutoTileValue(x, 0);
                UpdateAdjacentTiles(x, 0);

                //bottom
                GetAutoTileValue(x, m_tilemap.Rows - 1);
                UpdateAdjacentTiles(x, m_tilemap.Rows - 1);
            }

            for (int y = 0; y < m_tilemap.Rows; y++)
            {
                //left
                GetAutoTileValue(0, y);
                UpdateAdjacentTiles(0, y);

                //right
                GetAutoTileValue(m_tilemap.Columns - 1, y);
                UpdateAdjacentTiles(m_tilemap.Columns - 1, y);
            }
        }

        /// <summary>
        /// Computes an index from the neighbours alone, whether or not the cell itself is filled. A
        /// neighbour scores 1 when filled or when it lies beyond the map edge, so a cell in row 0
        /// always has n, nw and ne set to 1.
        /// </summary>
        public int GetAutoTileValue(int _x, int _y)
        {
            //get adjacent tiles
            int n = GetTile(_x, _y - 1) == -1 && _y != 0 ? 0 : 1;
            int s = GetTile(_x, _y + 1) == -1 && _y != m_tilemap.Rows - 1 ? 0 : 1;
            int e = GetTile(_x + 1, _y) == -1 && _x != m_tilemap.Columns - 1 ? 0 : 1;
            int w = GetTile(_x - 1, _y) == -1 && _x != 0 ? 0 : 1;
            int nw = GetTile(_x - 1, _y - 1) == -1 && _y != 0 && _x != 0 ? 0 : 1;
            int ne = GetTile(_x + 1, _y - 1) == -1 && _y != 0 && _x != m_tilemap.Columns - 1 ? 0 : 1;
            int sw = GetTile(_x - 1, _y + 1) == -1 && _y != m_tilemap.Rows - 1 && _x != 0 ? 0 : 1;
            int se = GetTile(_x + 1, _y + 1) == -1 && _y != m_tilemap.Rows - 1 && _x != m_tilemap.Columns - 1 ? 0 : 1;

            //cleanup corners
            if (n == 0)
            {
                nw = 0;
                ne = 0;
            }
            if (w == 0)
            {
                nw = 0;
                sw = 0;
            }
            if (s == 0)
            {
                sw = 0;
                se = 0;
            }
            if (e == 0)
            {
                se = 0;
                ne = 0;
            }

            //convert to flags
            int adjacencySum = nw + 2 * n + 4 * ne + 8 * w + 16 * e + 32 * sw + 64 * s + 128 * se;

            return GetIndexFromAdjacencySum(adjacencySum);
        }

        public int GetIndexFromAdjacencySum(int sum)
        {
            //get table value
            if (!m_indexMap.ContainsKey(sum))
            {
                // A missing sum gives 0, not -1, so an auto tiled cell is never left empty by the
                // lookup.
                return 0;
            }

            return m_indexMap[sum];
        }

        /// <summary>
        /// Refits only filled neighbours and leaves the cell itself alone. A refit only changes
        /// which index a filled cell holds, never whether it is empty, so the order of the eight
        /// updates does not change the result.
        /// </summary>
        public void UpdateAdjacentTiles(int tileX, int tileY)
        {
            //north
            if (GetTile(tileX, tileY - 1) != -1)
            {
                SetTile(tileX, tileY - 1, GetAutoTileValue(tileX, tileY - 1));
            }
            //east
            if (GetTile(tileX + 1, tileY) != -1)
            {
                SetTile(tileX + 1, tileY, GetAutoTileValue(tileX + 1, tileY));
            }
            //south
            if (GetTile(tileX, tileY + 1) != -1)
            {
                SetTile(tileX, tileY + 1, GetAutoTileValue(tileX, tileY + 1));
            }
            //west
            if (GetTile(tileX - 1, tileY) != -1)
            {
                SetTile(tileX - 1, tileY, GetAutoTileValue(tileX - 1, tileY));
            }

            //north west
            if (GetTile(tileX - 1, tileY - 1) != -1)
            {
                SetTile(tileX - 1, tileY - 1, GetAutoTileValue(tileX - 1, tileY - 1));
            }
            //north east
            if (GetTile(tileX + 1, tileY - 1) != -1)
            {
                SetTile(tileX + 1, tileY - 1, GetAutoTileValue(tileX + 1, tileY - 1));
            }
            //south east
            if (GetTile(tileX + 1, tileY + 1) != -1)
            {
                SetTile(tileX + 1, tileY + 1, GetAutoTileValue(tileX + 1, tileY + 1));
            }
            //south west
            if (GetTile(tileX - 1, tileY + 1) != -1)
            {
                SetTile(tileX - 1, tileY + 1, GetAutoTileValue(tileX - 1, tileY + 1));
            }
        }

        public TileLayerData Serialize()
        {
            //tileset name
            //tile data
            //collision layer
            //auto tile
            return new TileLayerData(LayerName, GameObject.RenderLayer, m_tilesetName.ToString(),
                m_tilemap.SaveToString(",","\n"), CollisionLayer, m_autoTiling);
        }

        public void LoadLayer(TileLayerData layerData)
        {
            TextureEnum te;
            // An unknown name keeps the current tileset.
            if (Enum.TryParse(layerData.ImageSource, out te))
            {
                SetTileset(te);
            }
            LayerName = layerData.Name;
            LoadTilesFromString(layerData.TileData);
            CollisionLayer = layerData.CollisionLayer;
            // The flag is restored after the tiles, and the loaded indices are used exactly as
            // stored, without refitting.
            m_autoTiling = layerData.AutoTile;
        }

        public override void SetSelected(bool _selected)
        {
            base.SetSelected(_selected);

            if(_selected)
            {
                // Selecting the layer always switches to brush mode; deselecting restores the
                // default cursor but keeps m_drawMode.
                SetDrawMode(DrawMode.Brush);
            }
            else
            {
                LevelEditor.SetCursor(LevelEditor.CursorType.Default);
            }
        }
    }
}
