/*
 * Holds the editable level chunk: a grid of m_numColumns by m_numRows tiles that owns an ordered
 * list of LELayer components, each on its own GameObject added to the scene. AddLayer fires
 * LEMapLayerCreated and RemoveLayer fires LEMapLayerDeleted, so listeners such as the layer
 * manager window can mirror the list. Load rebuilds every layer from LevelChunkData in ascending
 * render layer order, and Serialize writes the layers back after sorting them by render layer.
 * Dragging the small handle at the bottom-right corner changes the grid size live and, on mouse
 * release, pushes a ResizeMapCommand onto the input manager's command stack.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.leveleditor.commands;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor
{
    /// <summary>
    /// Grid size is kept in tiles, while TotalSize and every size passed to layers is in pixels,
    /// that is, tiles times tile size.
    /// </summary>
    public class LEMap : UIElement
    {
        int m_numRows;
        int m_numColumns;

        int m_tileWidth;
        int m_tileHeight;

        LEInputManager m_inputManager;

        List<LELayer> m_layers;
        LELayer m_selectedLayer;

        /// <summary>
        /// Pixel rectangle of the grid, rebuilt every Update from the position and TotalSize, and
        /// used by PointInside and Render.
        /// </summary>
        Rectangle m_bounds;
        /// <summary>
        /// Resize handle: a square with sides of m_borderWidth * 2, placed just past the grid's
        /// bottom-right corner and also rebuilt every Update.
        /// </summary>
        Rectangle m_resizeRect;

        int m_borderWidth = 4;

        /// <summary>
        /// Set by a left click on the handle and cleared in Resizing once the left button is no
        /// longer down.
        /// </summary>
        bool m_resizing;
        /// <summary>
        /// Grid size in tiles when the drag began. It is compared with the size at release and
        /// handed to ResizeMapCommand as the previous size.
        /// </summary>
        Point m_prevGridSize;

        TextBox m_sizeLabel;

        Color m_backColor;
        Color m_gridColor;

        /// <summary>
        /// Chunk metadata. Load replaces it with the loaded properties, and Serialize assigns it to
        /// the output, overwriting the size fields from the current grid.
        /// </summary>
        public ChunkProperties ChunkProperties;

        /// <summary>
        /// Only toggles the grid lines in Render; the background, handle and border are drawn
        /// either way.
        /// </summary>
        public bool GridVisible = true;

        public List<LELayer> Layers
        {
            get
            {
                return m_layers;
            }
        }

        public int NumRows
        {
            get
            {
                return m_numRows;
            }
        }

        public int NumColumns
        {
            get
            {
                return m_numColumns;
            }
        }

        /// <summary>
        /// Example: 10 columns by 5 rows of 16 by 16 tiles gives (160, 80).
        /// </summary>
        public Point TotalSize
        {
            get
            {
                return new Point(m_numColumns * m_tileWidth, m_numRows * m_tileHeight);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_inputManager"></param>
        /// <param name="_numColumns"></param>
        /// <param name="_numRows"></param>
        /// <param name="_tileWidth"></param>
        /// <param name="_tileHeight"></param>
        public LEMap(LEInputManager _inputManager, int _numColumns, int _numRows, 
            int _tileWidth, int _tileHeight)
        {
            m_inputManager = _inputManager;

            m_layers = new List<LELayer>();

            m_numRows = _numRows;
            m_numColumns = _numColumns;
            m_tileWidth = _tileWidth;
            m_tileHeight = _tileHeight;

            m_sizeLabel = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), 
                "[16,6]", Color.White);

            m_backColor = Color.White;
            m_gridColor = Color.LightGray;

            // Default metadata for a fresh chunk; Load overwrites all of it.
            ChunkProperties.Name = "NewChunk";
            ChunkProperties.Region = "Forest";
            ChunkProperties.LeftY = 0;
            ChunkProperties.RightY = 0;
            ChunkProperties.Abilities = "";
            ChunkProperties.Difficulty = 0;
        }

        /// <summary>
        /// Start - Called when object is created
        /// </summary>
        public override void Start()
        {
            base.Start();

            // The guard keeps the size label from being attached a second time if Start runs again
            // on the same GameObject.
            if(!GameObject.HasComponent(m_sizeLabel))
            {
                GameObject.AddComponent(m_sizeLabel);
            }
        }

        /// <summary>
        /// Get all selected layers
        /// </summary>
        /// <returns></returns>
        public List<LELayer> GetSelectedLayers()
        {
            // Returns a new list in layer order, empty when no layer is selected.
            List<LELayer> selectedLayers = new List<LELayer>();
            for (int i = 0; i < m_layers.Count; i++)
            {
                if(m_layers[i].Selected)
                { selectedLayers.Add(m_layers[i]); }
            }
            return selectedLayers;
        }

        public Point GetTilePos(Vector2 _pos)
        {
            // Floor is used rather than a cast so that points left of or above the map give
            // negative indices. An X offset of -3 with 16 pixel tiles gives floor(-0.1875) = -1,
            // where truncation would give 0.
            int indexX = (int)Math.Floor((_pos.X - WorldPos.X) / m_tileWidth);
            int indexY = (int)Math.Floor((_pos.Y - WorldPos.Y) / m_tileHeight);
            return new Point(indexX, indexY);
        }

        public LELayer AddLayer(LEMapLayerType _layerType, string _name)
        {
            GameObject layobj = null;
            // A layer type without a case leaves layobj null, and the method then returns null
            // without touching the list.
            switch (_layerType)
            {
                case LEMapLayerType.Tileset:
                    layobj = CreateTilemapLayer(_name);
                    break;
                case LEMapLayerType.Object:
                    layobj = CreateObjectLayer(_name);
                    break;
                case LEMapLayerType.Decoration:
                    layobj = CreateDecorationLayer(_name);
                    break;
            }

            if(layobj != null)
            {
                // The factory methods put the LELayer component on the new GameObject, so it is
                // pulled back out and registered through the overload below.
                LELayer laycomp = (LELayer)layobj.GetComponent(typeof(LELayer));
                AddLayer(laycomp);
                return laycomp;
            }
            return null;
        }

        public void AddLayer(LELayer _layer)
        {
            // The layer is in m_layers and in the scene before the created event fires, so
            // listeners see it fully registered.
            m_layers.Add(_layer);
            GameObject.Scene.AddGameObject(_layer.GameObject);

            EventManager.FireEvent(new LEMapLayerEvent(EventType.LEMapLayerCreated, _layer));
        }

        public LELayer GetLayer(string _name)
        {
            // Linear search by LayerName. With duplicate names the first in list order wins, and
            // null means there is no match.
            for(int i = 0; i < m_layers.Count; i++)
            {
                if(m_layers[i].LayerName == _name)
                {
                    return m_layers[i];
                }
            }
            return null;
        }

        public void RemoveLayer(LELayer _layer)
        {
            // Mirrors AddLayer: the layer leaves the list and the scene before the deleted event
            // fires.
            m_layers.Remove(_layer);
            GameObject.Scene.RemoveGameObject(_layer.GameObject);

            EventManager.FireEvent(new LEMapLayerEvent(EventType.LEMapLayerDeleted, _layer));
        }

        public int GetMinHeight(int _column)
        {
            // Starts at the bottom row index, so when no tilemap layer has a collision layer the
            // result is m_numRows - 1.
            int height = m_numRows - 1;

            for(int i = 0; i < m_layers.Count; i++)
            {
                // Only tilemap layers carrying a collision layer take part, and the result is the
                // smallest GetHeight value among them for this column.
                if(m_layers[i] is LETilemapLayer && 
                    ((LETilemapLayer)m_layers[i]).CollisionLayer != null)
                {
                    int tileHeight = ((LETilemapLayer)m_layers[i]).GetHeight(_column);
                    if(tileHeight < height)
                    {
                        height = tileHeight;
                    }
                }
            }

            return height;
        }

        public GameObject CreateTilemapLayer(string _name)
        {
            GameObject go = new GameObject();
            // Every new tilemap layer starts with the underworld ground texture and the map's
            // current grid size.
            Tilemap tilemap = new Tilemap(Assets.GetTexture2D(TextureEnum.Tileset_Underworld_Ground), 
                m_numColumns, m_numRows, m_tileWidth, m_tileHeight);
            LETilemapLayer layer = new LETilemapLayer(_name, tilemap);
            go.AddComponent(layer);
            go.AddComponent(tilemap);
            return go;
        }

        public GameObject CreateObjectLayer(string _name)
        {
            GameObject go = new GameObject();
            // Object and decoration layers get their size in pixels from TotalSize, along with the
            // tile size.
            LEObjectLayer layer = new LEObjectLayer(_name, TotalSize.X, TotalSize.Y, m_tileWidth, m_tileHeight);
            go.AddComponent(layer);
            return go;
        }

        public GameObject CreateDecorationLayer(string _name)
        {
            GameObject go = new GameObject();
            LEDecoratorLayer layer = new LEDecoratorLayer(_name, TotalSize.X, TotalSize.Y, m_tileWidth, m_tileHeight);
            go.AddComponent(layer);
            return go;
        }

        private void InsertLayerSorted(List<LayerData> _layers, LayerData _newLayer)
        {
            // Keeps _layers ascending by RenderLayer. The strict comparison places a new entry
            // after any existing ones with the same value, so ties keep their insertion order.
            // Example: render layers [0, 2] with a new 1 gives [0, 1, 2], and a new 2 lands after
            // the existing 2.
            for(int i = 0; i < _layers.Count; i++)
            {
                if(_layers[i].RenderLayer > _newLayer.RenderLayer)
                {
                    _layers.Insert(i, _newLayer);
                    return;
                }
            }
            _layers.Add(_newLayer);
        }

        public void Load(LevelChunkData _mapData)
        {
            System.Console.WriteLine("LevelEditor: Map: Loading new map");
            // Clearing comes first so the deleted events fire for the old layers. Resize then runs
            // while the list is empty, so the layers created below are built at the loaded grid
            // size by the factory methods.
            RemoveAllLayers();
            Resize(_mapData.Properties.NumColumns, _mapData.Properties.NumRows);

            ChunkProperties = _mapData.Properties;

            // Merges the three typed lists into one list ordered by render layer. On ties, tile
            // layers come before object layers and object layers before decorator layers, because
            // of the order they are inserted.
            List<LayerData> layerData = new List<LayerData>();
            if (_mapData.TileLayers != null)
            {  
                for(int i = 0; i < _mapData.TileLayers.Count; i++)
                {
                    InsertLayerSorted(layerData, _mapData.TileLayers[i]);
                }
            }
            if (_mapData.ObjectLayers != null)
            {
                for (int i = 0; i < _mapData.ObjectLayers.Count; i++)
                {
                    InsertLayerSorted(layerData, _mapData.ObjectLayers[i]);
                }
            }
            if(_mapData.DecoratorLayers != null)
            {
                for (int i = 0; i < _mapData.DecoratorLayers.Count; i++)
                {
                    InsertLayerSorted(layerData, _mapData.DecoratorLayers[i]);
                }
            }

            // Layers are added in the merged order, each firing a created event, so listeners
            // receive them lowest render layer first. The Type string is matched against the enum
            // member names, and the casts assume each data object's class agrees with its Type.
            for (int i = 0; i < layerData.Count; i++)
            {
                if(layerData[i].Type == LEMapLayerType.Tileset.ToString())
                {
                    TileLayerData tileLayerData = (TileLayerData)layerData[i];
                    ((LETilemapLayer)AddLayer(LEMapLayerType.Tileset, tileLayerData.Name)).LoadLayer(tileLayerData);
                }
                else if(layerData[i].Type == LEMapLayerType.Object.ToString())
                {
                    ObjectLayerData objectLayerData = (ObjectLayerData)layerData[i];
                    ((LEObjectLayer)AddLayer(LEMapLayerType.Object, objectLayerData.Name)).LoadLayer(objectLayerData);
                }
                else if(layerData[i].Type == LEMapLayerType.Decoration.ToString())
                {
                    DecoratorLayerData decoratorLayerData = (DecoratorLayerData)layerData[i];
                    ((LEDecoratorLayer)AddLayer(LEMapLayerType.Decoration, decoratorLayerData.Name)).LoadLayer(decoratorLayerData);
                }
            }

            // Fired once, after all layers are in place.
            EventManager.FireEvent(new LEMapEvent(EventType.LEMapLoaded, this));
        }

        public void RemoveAllLayers()
        {
            // Walks backwards because RemoveLayer removes from the same list being indexed.
            for(int i = Layers.Count - 1; i >= 0; i--)
            {
                RemoveLayer(Layers[i]);

            }
        }

        public void SortLayers()
        {
            // Bubble sort of m_layers, ascending by each layer's GameObject.RenderLayer, done in
            // place on the shared list. Swapping only on strict greater-than keeps layers with
            // equal values in their current order.
            for(int i = 0; i < m_layers.Count; i++)
            {
                for(int j = 0; j < m_layers.Count - 1; j++)
                {
                    if(m_layers[j].GameObject.RenderLayer > m_layers[j + 1].GameObject.RenderLayer)
                    {
                        LELayer temp = m_layers[j];
                        m_layers[j] = m_layers[j + 1];
                        m_layers[j + 1] = temp;
                    }
                }
            }
        }

        public LevelChunkData Serialize()
        {
            LevelChunkData mapData = new LevelChunkData();
            mapData.Properties = ChunkProperties;
            mapData.Properties.NumColumns = m_numColumns;
            mapData.Properties.NumRows = m_numRows;
            mapData.Properties.TileWidth = m_tileWidth;
            mapData.Properties.TileHeight = m_tileHeight;
            // Pixel size. For example, 10 columns of 16 pixels gives a Width of 160.
            mapData.Properties.Width = m_numColumns * m_tileWidth;
            mapData.Properties.Height = m_numRows * m_tileHeight;

            // Sorting first makes each typed list come out in ascending render layer order, and it
            // also reorders m_layers itself.
            SortLayers();
            for (int i = 0; i < m_layers.Count; i++)
            {
                if(m_layers[i] is LETilemapLayer)
                {
                    mapData.TileLayers.Add(((LETilemapLayer)m_layers[i]).Serialize());
                }
                else if(m_layers[i] is LEObjectLayer)
                {
                    mapData.ObjectLayers.Add(((LEObjectLayer)m_layers[i]).Serialize());
                }
                else if(m_layers[i] is LEDecoratorLayer)
                {
                    mapData.DecoratorLayers.Add(((LEDecoratorLayer)m_layers[i]).Serialize());
                }
            }

            return mapData;
        }

        /// <summary>
        /// LeftClicked - Called once when mouse is clicked
        /// </summary>
        public override void LeftClicked()
        {
            base.LeftClicked();

            // The click is converted through the scene camera so it can be compared with
            // m_resizeRect, which is built from GameObject.Position.
            Point mousePos = Dad.input.Input.Mouse
                .GetWorldPosition(GameObject.Scene.MainCamera, Vector2.One).ToPoint();
            if (m_resizeRect.Contains(mousePos))
            {
                m_resizing = true;
                // Snapshot of the size in tiles before the drag starts.
                m_prevGridSize = new Point(m_numColumns, m_numRows);
            }
        }

        public void OffsetSelectedLayers(int _offsetX, int _offsetY)
        {
            // Moves only layers whose Selected flag is set; each layer applies the offset itself
            // through OffsetLayer.
            List<LELayer> selectedLayers = GetSelectedLayers();
            for(int i = 0; i < selectedLayers.Count; i++)
            {
                selectedLayers[i].OffsetLayer(_offsetX, _offsetY);
            }
        }

        public void OffsetAllLayers(int _offsetX, int _offsetY)
        {
            for(int i = 0; i < m_layers.Count; i++)
            {
                m_layers[i].OffsetLayer(_offsetX, _offsetY);
            }
        }

        /// <summary>
        /// ReceiveInput - Called after all other update functions
        /// to process all input of a scene.
        /// </summary>
        public override void ReceiveInput()
        {
            base.ReceiveInput();

            Point mousePos = Input.Mouse.GetWorldPosition(GameObject.Scene.MainCamera, Vector2.One).ToPoint();

            // While a resize drag is active, Resizing runs on every input pass until it clears the
            // flag.
            if (m_resizing)
            {
                Resizing();
            }
        }

        public void Resizing()
        {
            Point mousePos = Input.Mouse.GetWorldPosition(GameObject.Scene.MainCamera, Vector2.One).ToPoint();

            // Snaps the mouse offset d from the map origin down to whole tiles as (d - d % w) / w.
            // Example: d = 70 with w = 16 gives (70 - 6) / 16 = 4 columns. The C# remainder keeps
            // the sign of d, so the result truncates toward zero.
            m_numColumns = (mousePos.X - (int)GameObject.Position.X - 
                (mousePos.X - (int)GameObject.Position.X) % m_tileWidth) / m_tileWidth;
            m_numRows = (mousePos.Y - (int)GameObject.Position.Y - 
                (mousePos.Y - (int)GameObject.Position.Y) % m_tileHeight) / m_tileHeight;

            // The size fields change live during the drag, so Update and Render already show the
            // new grid. Layers are not resized here; on release, ResizeMapCommand receives the new
            // and previous sizes, but only if they differ.
            if (!Input.Mouse.LeftDown)
            {
                m_resizing = false;

                // Execute resize command only if grid size has changed
                if (m_numColumns != m_prevGridSize.X || m_numRows != m_prevGridSize.Y)
                {
                    m_inputManager.CommandStack.Execute(new ResizeMapCommand(
                        this, m_numColumns, m_numRows, m_prevGridSize.X, m_prevGridSize.Y));
                }
            }

            // The label sits 16 pixels right of and below the grid's bottom-right corner and shows
            // the size in tiles, for example [10,5].
            m_sizeLabel.Offset = new Vector2(m_numColumns * m_tileWidth + 16, m_numRows * m_tileHeight + 16);
            m_sizeLabel.Text = "[" + m_numColumns + "," + m_numRows + "]";
        }

        public void Resize(int _columns, int _rows)
        {
            // Sets the grid size in tiles, passes each layer its new pixel size, then fires
            // LEMapResized. Unlike Resizing, it pushes no command.
            if (m_numColumns != _columns)
            {
                m_numColumns = _columns;
            }
            if (m_numRows != _rows)
            {
                m_numRows = _rows;
            }

            foreach(LELayer layer in m_layers)
            {
                layer.Resize(m_numColumns * m_tileWidth, m_numRows * m_tileHeight);
            }

            EventManager.FireEvent(new LEMapEvent(EventType.LEMapResized, this));

            m_sizeLabel.Offset = new Vector2(m_numColumns * m_tileWidth + 16, m_numRows * m_tileHeight + 16);
            m_sizeLabel.Text = "[" + m_numColumns + "," + m_numRows + "]";
        }

        public override bool PointInside(Point _point)
        {
            // Counts the handle as inside even though it lies outside m_bounds, so a press on the
            // handle is a hit on the map.
            return m_bounds.Contains(_point) || m_resizeRect.Contains(_point);
        }

        /// <summary>
        /// Update - Called each update for game logic
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Rebuilt every frame, so size changes during a drag appear on the next frame.
            // Example: position (100, 50) and TotalSize (160, 80) give bounds (100, 50, 160, 80)
            // and an 8 by 8 handle at (260, 130).
            m_bounds = new Rectangle(GameObject.Position.ToPoint(), TotalSize);
            m_resizeRect = new Rectangle(m_bounds.X + m_bounds.Width, m_bounds.Y + m_bounds.Height, 
                m_borderWidth * 2, m_borderWidth * 2);
            
        }

        /// <summary>
        /// Render - Called each render to draw to screen
        /// </summary>
        /// <param name="_spriteBatch"></param>
        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);

            // The handle and the border turn yellow during a resize drag.
            Color rectColor = m_resizing ? Color.Yellow : Color.Black;

            DrawHelper.DrawRectangle(_spriteBatch, m_bounds, m_backColor);
            if (GridVisible)
            {
                // The <= bounds draw a closing line after the last row and the last column, so
                // there are numRows + 1 horizontal lines.
                for (int r = 0; r <= m_numRows; r++)
                {
                    DrawHelper.DrawRectangle(_spriteBatch, new Rectangle(0, r * m_tileHeight,
                        m_bounds.Width, 1), m_gridColor);
                    for (int c = 0; c <= m_numColumns; c++)
                    {
                        DrawHelper.DrawRectangle(_spriteBatch, new Rectangle(c * m_tileWidth, 0,
                            1, m_bounds.Height), m_gridColor);
                    }
                }
            }

            DrawHelper.DrawRectangle(_spriteBatch, m_resizeRect, rectColor);
            // The border rectangle is grown by m_borderWidth on every side, so the border
            // surrounds the grid instead of covering its edge tiles.
            DrawHelper.DrawBorder(_spriteBatch, new Rectangle(
                m_bounds.X - m_borderWidth,
                m_bounds.Y - m_borderWidth,
                m_bounds.Width + m_borderWidth * 2,
                m_bounds.Height + m_borderWidth * 2),
                m_borderWidth, rectColor);
        }
    }
}
