/*
 * Builds one playable chunk of a level from LevelChunkData. Each tile layer becomes its own game
 * object holding a tilemap and, for collision layers, a grid collider. Each object-layer entry is
 * spawned from the "Objects" pool, and each decorator layer becomes a separate object. Spawned
 * objects and their data records sit in two parallel lists, with a null placeholder in both when a
 * class cannot be found, so index i always refers to the same entry. The constructor only spawns.
 * HandleObjectInitialization must be called afterwards to apply IDs, state, connections and
 * persistent spawn data. Added puts the layer objects into the scene, and the remaining methods
 * move, extend, toggle and query the chunk.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.leveleditor;
using DadQuest.src.components;
using Newtonsoft.Json;
using System.Linq;
using DadQuest.src.enemies;

namespace DadQuest.src.levelgeneration
{
    public class LevelChunk : DQGameObject
    {
        //The actual properties of the chunk itself
        private LevelChunkData m_chunkData;
        //Arguments to pass into spawned entities ie colors, etc
        private PersistentSpawnData m_spawnData;
        /// <summary>
        /// Tracks, per persistent type, how many stored spawn entries have been handed out. It is
        /// recreated in Init, so counting starts fresh for each chunk.
        /// </summary>
        private LevelChunkSpawnHelper m_spawnHelper;

        //the displayed layers
        private List<DQGameObject> m_tilesetLayers;
        private List<DQGameObject> m_decoratorLayers;
        //Instantiated objects
        private List<ObjectInstanceData> m_objectInstanceDatas;
        /// <summary>
        /// Index-aligned with m_objectInstanceDatas; holds null where the class could not be
        /// resolved.
        /// </summary>
        private List<DQGameObject> m_objectInstances;
        /// <summary>
        /// Only the spawned objects that are Enemy, used by AllEnemiesDead.
        /// </summary>
        private List<Enemy> m_enemyInstances;

        /// <summary>
        /// Sized to the chunk's width and height. Bounds, and therefore the entry points and the
        /// world-extension maths, are read from it.
        /// </summary>
        private HitBox m_hitbox;

        public LevelChunkData LevelChunkData { get { return m_chunkData; } }
        public PersistentSpawnData SpawnData { get { return m_spawnData; } set { m_spawnData = value; } }
        public Rectangle Bounds { get { return m_hitbox.Bounds; } }
        public Vector2 LeftEntryPoint
        {
            get
            {
                // The entry height is stored in tiles and converted to pixels down from the
                // chunk's top edge. For example, LeftY 5 with TileHeight 16 gives a point 80
                // pixels below Bounds.Top.
                Vector2 entrypoint = new Vector2(Bounds.Left, Bounds.Top);
                float yOffset = m_chunkData.Properties.LeftY * m_chunkData.Properties.TileHeight;

                entrypoint.Y += yOffset;
                return entrypoint;
            }
        }
        public Vector2 RightEntryPoint
        {
            get
            {
                Vector2 entrypoint = new Vector2(Bounds.Right, Bounds.Top);
                float yOffset = m_chunkData.Properties.RightY * m_chunkData.Properties.TileHeight;

                entrypoint.Y += yOffset;
                return entrypoint;
            }
        }

        public LevelChunk(LevelChunkData _chunkData, PersistentSpawnData _spawnData)
        {
            m_chunkData = _chunkData;
            m_spawnData = _spawnData;

            // Spawning happens here, but object state is not applied until
            // HandleObjectInitialization is called.
            Init();
        }

        public LevelChunk(string _json)
        {
            // This path does not assign m_spawnData.
            m_chunkData = LevelChunkData.Create(_json);
            Init();
        }

        public void Init()
        {
            m_spawnHelper = new LevelChunkSpawnHelper();

            // Layers are built in order: tile layers, then objects, then decorators. The hitbox is
            // created last.
            HandleGroundLayers();
            HandleObjectLayers();
            HandleDecoratorLayers();

            m_hitbox = new HitBox(0, 0, m_chunkData.Properties.Width, m_chunkData.Properties.Height);
            m_hitbox.DebugDraw = false;
            AddComponent(m_hitbox);
        }

        public void HandleGroundLayers()
        {
            int layerCount = m_chunkData.TileLayers.Count;
            m_tilesetLayers = new List<DQGameObject>(layerCount);
            for (int i = 0; i < layerCount; i++)
            {
                TileLayerData layer = m_chunkData.TileLayers[i];
                m_tilesetLayers.Add(CreateTilesetLayer(layer, layer.CollisionLayer, layer.RenderLayer));
            }
        }

        public List<ObjectInstanceData> FindInstanceDatasWithTag(string _tag)
        {
            List<ObjectInstanceData> result = new List<ObjectInstanceData>();
            // Skips null placeholders and returns an empty list when nothing matches.
            // FindInstanceDatasWithID works the same way with IDs.
            for(int i = 0; i < m_objectInstanceDatas.Count; i++)
            {
                if(m_objectInstanceDatas[i] != null && m_objectInstanceDatas[i].Tag == _tag)
                {
                    result.Add(m_objectInstanceDatas[i]);
                }
            }

            return result;
        }
        public List<ObjectInstanceData> FindInstanceDatasWithID(string _id)
        {
            List<ObjectInstanceData> result = new List<ObjectInstanceData>();
            for (int i = 0; i < m_objectInstanceDatas.Count; i++)
            {
                if (m_objectInstanceDatas[i] != null && m_objectInstanceDatas[i].ID == _id)
                {
                    result.Add(m_objectInstanceDatas[i]);
                }
            }

            return result;
        }
        public List<DQGameObject> FindGameObjectsWithTag(string _tag)
        {
            List<DQGameObject> result = new List<DQGameObject>();
            // Matches on the data record, then takes the spawned object at the same index in the
            // parallel list.
            for(int i = 0; i < m_objectInstanceDatas.Count; i++)
            {
                if(m_objectInstanceDatas[i] != null && m_objectInstanceDatas[i].Tag == _tag && i <= m_objectInstances.Count)
                {
                    result.Add(m_objectInstances[i]);
                }
            }

            return result;
        }
        public List<DQGameObject> FindGameObjectsWithID(string _id)
        {
            List<DQGameObject> result = new List<DQGameObject>();
            for (int i = 0; i < m_objectInstanceDatas.Count; i++)
            {
                if (m_objectInstanceDatas[i] != null && m_objectInstanceDatas[i].ID == _id && i <= m_objectInstances.Count)
                {
                    result.Add(m_objectInstances[i]);
                }
            }

            return result;
        }
        public List<DQGameObject> FindGameObjectsOfType(Type _type)
        {
            List<DQGameObject> result = new List<DQGameObject>();
            for(int i = 0; i < m_objectInstanceDatas.Count; i++)
            {
                // Entries for classes that failed to spawn are null and are skipped here.
                if(m_objectInstanceDatas[i] != null && m_objectInstanceDatas[i].ClassType.IsTypeOrSubclass(_type) && i <= m_objectInstances.Count)
                {
                    result.Add(m_objectInstances[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Compares by reference against every spawned object, skipping null placeholders.
        /// </summary>
        public bool ContainsGameObject(DQGameObject _gameObject)
        {
            int count = m_objectInstances.Count;
            for(int i = 0; i < count; i++)
            {
                if (m_objectInstances[i].IsNotNull() && m_objectInstances[i] == _gameObject)
                {
                    return true;
                }
            }

            return false;
        }

        public void HandleObjectLayers()
        {
            int layerCount = m_chunkData.ObjectLayers.Count;

            // The layer count is only an initial capacity. The lists grow to one entry per object
            // across all layers.
            m_objectInstances = new List<DQGameObject>(layerCount);
            m_enemyInstances = new List<Enemy>(layerCount / 2);
            m_objectInstanceDatas = new List<ObjectInstanceData>(layerCount);

            for(int l = 0; l < layerCount; l++)
            {
                int objectCount = m_chunkData.ObjectLayers[l].ObjectData.Count;
                for(int o = 0; o < objectCount; o++)
                {
                    ObjectInstanceData objectInstance = m_chunkData.ObjectLayers[l].ObjectData[o];
                    Type type = objectInstance.ClassType;

                    if(type != null)
                    {
                        // The shared pool is created lazily the first time any chunk spawns an
                        // object.
                        if(PoolManager.GetPool("Objects") == null)
                        {
                            PoolManager.CreatePool("Objects");
                        }

                        // The object takes its position from the record and its draw order from
                        // the layer it was placed on.
                        DQGameObject go = (DQGameObject)PoolManager.Spawn(type, "Objects", new Vector2(objectInstance.X, objectInstance.Y));
                        go.RenderLayer = m_chunkData.ObjectLayers[l].RenderLayer;

                        if(go is Enemy)
                        {
                            m_enemyInstances.Add((Enemy)go);
                        }

                        m_objectInstances.Add(go);
                        m_objectInstanceDatas.Add(objectInstance);
                    }
                    else
                    {
                        // Placeholders keep the two lists aligned, so lookups by index stay
                        // correct for the objects that did spawn.
                        m_objectInstances.Add(null);
                        m_objectInstanceDatas.Add(null);
                        Console.WriteLine("Failed to find class " + objectInstance.ClassName + ". Did not spawn.");
                    }
                    
                }
            }
        }

        /// <summary>
        /// Runs in two passes. The first gives every spawned object its ID, state, tag, connected
        /// objects and persistent data. The second calls PostInit, so when any PostInit runs, every
        /// other object in the chunk has already been initialised.
        /// </summary>
        public void HandleObjectInitialization()
        {
            int gameObjectCount = m_objectInstances.Count;
            for(int i = 0; i < gameObjectCount; i++)
            {
                DQGameObject object_i = m_objectInstances[i];
                ObjectInstanceData data_i = m_objectInstanceDatas[i];

                if (object_i.IsNotNull())
                {
                    object_i.ID = data_i.ID;

                    //This is slow heavy process but what else can you do
                    object_i.InitState(data_i.State, data_i.Tag, FindConnectedGameObjects(data_i));
                    HandleSpawnDataObject(object_i);
                }
            }

            gameObjectCount = m_objectInstances.Count;
            for (int i = 0; i < gameObjectCount; i++)
            {
                DQGameObject object_i = m_objectInstances[i];
                ObjectInstanceData data_i = m_objectInstanceDatas[i];

                if (object_i.IsNotNull())
                {

                    object_i.PostInit();
                }
            }
        }

        /// <summary>
        /// Each connection ID may match zero, one or several objects, and all matches are appended.
        /// Returns null, not an empty array, when the record has no connection list.
        /// </summary>
        private DQGameObject[] FindConnectedGameObjects(ObjectInstanceData _objectData)
        {
            if(_objectData.Connections != null)
            {
                int connectionCount = _objectData.Connections.Count;
                List<DQGameObject> connectedObject = new List<DQGameObject>(connectionCount);
                for (int j = 0; j < connectionCount; j++)
                {
                    connectedObject.AddRange(FindGameObjectsWithID(_objectData.Connections[j]));
                }

                return connectedObject.ToArray();
            }

            return null;
        }

        public void HandleDecoratorLayers()
        {
            int layerCount = m_chunkData.DecoratorLayers.Count;

            m_decoratorLayers = new List<DQGameObject>(layerCount);
            for(int i = 0; i < layerCount; i++)
            {
                DecoratorLayerData layer = m_chunkData.DecoratorLayers[i];
                m_decoratorLayers.Add(CreateDecorationLayer(layer, layer.RenderLayer));
                
            }
        }

        private DQGameObject CreateTilesetLayer(TileLayerData _layerData, string _collisionLayer = null, int _renderLayer = 0)
        {
            // The layer's image source must be a TextureEnum name exactly; Enum.Parse throws
            // otherwise.
            TextureEnum enumType = (TextureEnum)Enum.Parse(typeof(TextureEnum), _layerData.ImageSource);

            Texture2D tileSet = Assets.GetTexture2D(enumType);
            DQGameObject goLayer = new DQGameObject();
            goLayer.RenderLayer = _renderLayer;

            int[,] map = new int[0, 0];
            Point exportedDimensions = new Point();

            // The water tileset is drawn from the animated water sheet and the WaterAnim JSON, not
            // from the tileset texture loaded above.
            if (enumType == TextureEnum.Tileset_Water)
            {
                string assetString = Assets.GetJSON(JsonEnum.WaterAnim);
                AnimTilemapAnim anim = JsonConvert.DeserializeObject<AnimTilemapAnim>(assetString);
                AnimTilemap animTilemap = new AnimTilemap(Assets.GetTexture2D(TextureEnum.Tileset_WaterAnim), m_chunkData.Properties.NumColumns, m_chunkData.Properties.NumRows, 
                                                                new Point(m_chunkData.Properties.TileWidth, m_chunkData.Properties.TileHeight), 
                                                                _layerData.TileData, anim);
                goLayer.AddComponent(animTilemap);
                // Keeps the tile map and the dimensions the tilemap reports, so the collider fill
                // below walks the tilemap's own grid.
                map = animTilemap.GetMap();
                exportedDimensions = new Point(animTilemap.Columns, animTilemap.Rows);

            }
            else
            {
                StaticTilemap tilemap = new StaticTilemap(
                    tileSet,
                    m_chunkData.Properties.NumColumns,
                    m_chunkData.Properties.NumRows,
                    new Point(m_chunkData.Properties.TileWidth, m_chunkData.Properties.TileHeight),
                    _layerData.TileData);

                goLayer.AddComponent(tilemap);
                map = tilemap.GetMap();
                exportedDimensions = new Point(tilemap.Columns, tilemap.Rows);
            }


            if (_collisionLayer != null)
            {
                goLayer.CollisionTag = _collisionLayer;


                GridCollider gridCollider = new GridCollider(m_chunkData.Properties.NumColumns, m_chunkData.Properties.NumRows, m_chunkData.Properties.TileWidth, m_chunkData.Properties.TileHeight);
                if(_collisionLayer == "water")
                {

                    ParticleEmitter emitter = new ParticleEmitter();
                    ParticleDefinition particleDefinition = new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_24x24));

                    // A water pool with an initial size of 0, which the WaterListener is given
                    // alongside the collider.
                    emitter.CreatePool("water", particleDefinition, 0);
                    goLayer.AddComponent(emitter);

                    goLayer.AddComponent(new WaterListener(gridCollider, emitter, "water"));
                }

                for (int y = 0; y < exportedDimensions.Y; y++)
                {
                    for (int x = 0; x < exportedDimensions.X; x++)
                    {
                        // -1 marks an empty cell. Every other cell becomes a solid collider tile.
                        // The map is indexed row first, as [y, x].
                        if (map[y,x] != -1)
                        {
                            gridCollider.SetTile(x, y, true);
                        }
                    }
                }

                goLayer.AddComponent(gridCollider);
            }

            return goLayer;
        }
        private DQGameObject CreateDecorationLayer(DecoratorLayerData _layerData, int _renderLayer)
        {
            DQGameObject decoratorLayer = new DQGameObject();
            // The decorator layer covers the whole chunk rectangle, from 0,0 to the chunk's width
            // and height.
            decoratorLayer.AddComponent(new StaticDecoratorLayer(_layerData, new Rectangle(0, 0, m_chunkData.Properties.Width, m_chunkData.Properties.Height)));
            decoratorLayer.RenderLayer = _renderLayer;

            return decoratorLayer;
        }

        /// <summary>
        /// The tile and decorator layers are separate game objects, so they enter the scene here,
        /// when the chunk itself is added. Spawned objects are not added here.
        /// </summary>
        public override void Added()
        {
            base.Added();

            int length = m_tilesetLayers.Count;
            for (int i = 0; i < length; i++)
            {
                Scene.AddGameObject(m_tilesetLayers[i]);
            }

            length = m_decoratorLayers.Count;
            for (int i = 0; i < length; i++)
            {
                Scene.AddGameObject(m_decoratorLayers[i]);
            }

        }

        /// <summary>
        /// Moves the chunk, every spawned object and every layer by the same offset. Each resulting
        /// position is truncated to whole pixels on its own. For example, 3 + 10.7 gives 13.
        /// </summary>
        public void SetChunkOffset(Vector2 _offset)
        {
            Position += _offset;
            Position = new Vector2((int)Position.X, (int)Position.Y);
            Vector2 newPosition = new Vector2();

            GameObject obj = null;

            int count = m_objectInstances.Count;
            for(int i = 0; i < count; i++)
            {
                obj = m_objectInstances[i];
                if(obj != null)
                {
                    newPosition = obj.Position + _offset;
                    obj.Position = new Vector2((int)newPosition.X, (int)newPosition.Y);
                }
            }



            count = m_tilesetLayers.Count;
            for (int i = 0; i < count; i++)
            {
                obj = m_tilesetLayers[i];
                if (obj != null)
                {
                    newPosition = obj.Position + _offset;
                    obj.Position = new Vector2((int)newPosition.X, (int)newPosition.Y);
                }
            }

            count = m_decoratorLayers.Count;
            for (int i = 0; i < count; i++)
            {
                obj = m_decoratorLayers[i];
                if (obj != null)
                {
                    newPosition = obj.Position + _offset;
                    obj.Position = new Vector2((int)newPosition.X, (int)newPosition.Y);
                }
            }
        }

        /// <summary>
        /// Builds a new tilemap of _numRows rows, each a copy of the source's top row. It is
        /// attached as an extra component on the same layer object and offset upward by its own
        /// height, so it moves and toggles with that layer.
        /// </summary>
        private void ExtendTilemapUp(StaticTilemap _tileMap, int _numRows)
        {
            if (_tileMap.GameObject == null)
            {
                return;
            }

            int[,] copiedTileData = new int[_numRows, _tileMap.Columns];


            for (int y = 0; y < _numRows; y++)
            {
                for (int x = 0; x < _tileMap.Columns; x++)
                {
                    copiedTileData[y, x] = _tileMap.GetTile(x, 0);
                }
            }

            StaticTilemap extendedMap;
            // AnimTilemap is checked first so the extension keeps the source's animation data.
            if (_tileMap is AnimTilemap)
            {
                extendedMap = new AnimTilemap(_tileMap.SourceTexture, _tileMap.Columns, _numRows, _tileMap.TileSize, copiedTileData, ((AnimTilemap)_tileMap).AnimData);
            }
            else
            {
                extendedMap = new StaticTilemap(_tileMap.SourceTexture, _tileMap.Columns, _numRows, _tileMap.TileSize, copiedTileData);
            }



            extendedMap.Offset = new Vector2(_tileMap.Offset.X, -_numRows * _tileMap.TileSize.Y);
            _tileMap.GameObject.AddComponent(extendedMap);
            
        }
        /// <summary>
        /// Same as ExtendTilemapUp, but repeats the bottom row and places the new rows directly
        /// under the source, at its offset plus Rows times the tile height.
        /// </summary>
        private void ExtendTilemapDown(StaticTilemap _tileMap, int _numRows)
        {
            if (_tileMap.GameObject == null)
            {
                return;
            }

            int[,] copiedTileData = new int[_numRows, _tileMap.Columns];


            for (int y = 0; y < _numRows; y++)
            {
                for (int x = 0; x < _tileMap.Columns; x++)
                {
                    copiedTileData[y, x] = _tileMap.GetTile(x, _tileMap.Rows - 1);
                }
            }

            StaticTilemap extendedMap;
            if (_tileMap is AnimTilemap)
            {
                extendedMap = new AnimTilemap(_tileMap.SourceTexture, _tileMap.Columns, _numRows, _tileMap.TileSize, copiedTileData, ((AnimTilemap)_tileMap).AnimData);
            }
            else
            {
                extendedMap = new StaticTilemap(_tileMap.SourceTexture, _tileMap.Columns, _numRows, _tileMap.TileSize, copiedTileData);
            }

            extendedMap.Offset = new Vector2(_tileMap.Offset.X, _tileMap.Offset.Y + (_tileMap.Rows * _tileMap.TileSize.Y));
            _tileMap.GameObject.AddComponent(extendedMap);
        }

        public void ExtendCeilingToWorldCeiling(float _worldCeiling)
        {
            // The distance is converted to whole tiles and one extra row is added. For example,
            // ceiling 0, top 100 and TileHeight 32 give 3 + 1 = 4 rows, which is 128 pixels.
            int numRows = (int)(Math.Abs(_worldCeiling - Bounds.Top) / (float)m_chunkData.Properties.TileHeight) + 1;
            if (numRows <= 0)
            {
                return;
            }

            List<StaticTilemap> validTilemaps = new List<StaticTilemap>();
            for (int i = 0; i < m_chunkData.TileLayers.Count; i++)
            {
                TileLayerData layerData = m_chunkData.TileLayers[i];
                // Relies on m_tilesetLayers matching TileLayers index for index.
                StaticTilemap layerTilemap = (StaticTilemap)m_tilesetLayers[i].GetComponent(typeof(StaticTilemap));
                bool validLayerOccured = false;
                for (int x = 0; x < layerTilemap.Columns; x++)
                {
                    // A layer is extended only if its top row holds at least one tile, so layers
                    // with an empty top edge are not padded.
                    if (layerTilemap.GetTile(x, 0) != -1)
                    {
                        validLayerOccured = true;
                        break;
                    }
                }
                if (validLayerOccured)
                {
                    validTilemaps.Add(layerTilemap);
                }
            }

            for (int i = 0; i < validTilemaps.Count; i++)
            {
                ExtendTilemapUp(validTilemaps[i], numRows);
            }
        }
        public void ExtendGroundToWorldFloor(float _worldFloor)
        {
            // Same row count as the ceiling case, measured from Bounds.Bottom down to the floor.
            int numRows = (int)(Math.Abs(_worldFloor - Bounds.Bottom) / (float)m_chunkData.Properties.TileHeight) + 1;
            if (numRows <= 0)
            {
                return;
            }

            List<StaticTilemap> validTilemaps = new List<StaticTilemap>();
            for (int i = 0; i < m_chunkData.TileLayers.Count; i++)
            {
                TileLayerData layerData = m_chunkData.TileLayers[i];
                StaticTilemap layerTilemap = (StaticTilemap)m_tilesetLayers[i].GetComponent(typeof(StaticTilemap));
                bool validLayerOccured = false;
                for(int x = 0; x < layerTilemap.Columns; x++)
                {
                    // Only layers with a tile somewhere in their bottom row are extended downward.
                    if(layerTilemap.GetTile(x, layerTilemap.Rows - 1) != -1)
                    {
                        validLayerOccured = true;
                        break;
                    }
                }
                if(validLayerOccured)
                {
                    validTilemaps.Add(layerTilemap);
                }
            }

            for(int i = 0; i < validTilemaps.Count; i++)
            {
                ExtendTilemapDown(validTilemaps[i], numRows);
            }
        }

        /// <summary>
        /// Returns the position of the first object whose record has the tag, or null when none
        /// does.
        /// </summary>
        public Vector2? GetPositionOfObjectWithTag(string _tag)
        {
            ObjectInstanceData data;
            int objectCount = m_objectInstanceDatas.Count;
            for(int i = 0; i < objectCount; i++)
            {
                data = m_objectInstanceDatas[i];
                if(data != null && data.Tag == _tag)
                {
                    return m_objectInstances[i].Position;
                }
            }
            return null;
        }

        public void ToggleTilesetLayersActive()
        {
            int length = m_tilesetLayers.Count;
            for (int i = 0; i < length; i++)
            {
                // GetComponents picks up any extension tilemaps added by the Extend methods, so
                // they flip together with the original.
                List<StaticTilemap> tilemaps = m_tilesetLayers[i].GetComponents<StaticTilemap>();
                if (tilemaps != null)
                {
                    for (int j = 0; j < tilemaps.Count; j++)
                    {
                        StaticTilemap tilemap = tilemaps[j];
                        tilemap.Active = !tilemap.Active;
                        tilemap.Visible = !tilemap.Visible;
                    }
                }


                GridCollider gridCollider = m_tilesetLayers[i].GetComponent<GridCollider>();
                if (gridCollider != null)
                {
                    gridCollider.Active = !gridCollider.Active;
                }
            }
        }
        public void ToggleTilesetLayerActive(string _layerName)
        {
            int length = m_tilesetLayers.Count;
            for (int i = 0; i < length; i++)
            {
                // Every layer with the given name is flipped, so duplicate names are all affected.
                List<Component> tilemaps = m_tilesetLayers[i].GetComponents(typeof(StaticTilemap));
                if(m_chunkData.TileLayers[i].Name != _layerName)
                {
                    continue;
                }

                if (tilemaps != null)
                {
                    for (int j = 0; j < tilemaps.Count; j++)
                    {
                        StaticTilemap tilemap = (StaticTilemap)tilemaps[j];
                        tilemap.Active = !tilemap.Active;
                        tilemap.Visible = !tilemap.Visible;
                    }
                }
                
                GridCollider gridCollider = m_tilesetLayers[i].GetComponent<GridCollider>();
                if (gridCollider != null)
                {
                    gridCollider.Active = !gridCollider.Active;
                }
            }
        }
        /// <summary>
        /// Like ToggleTilesetLayerActive, but turns the named layers' tilemaps and collider on or
        /// off instead of flipping them.
        /// </summary>
        public void SetTilesetLayerActive(string _layerName, bool _active)
        {
            int length = m_tilesetLayers.Count;
            for (int i = 0; i < length; i++)
            {
                if (m_chunkData.TileLayers[i].Name != _layerName)
                {
                    continue;
                }

                List<StaticTilemap> tilemaps = m_tilesetLayers[i].GetComponents<StaticTilemap>();
                if (tilemaps != null)
                {
                    for (int j = 0; j < tilemaps.Count; j++)
                    {
                        tilemaps[j].Active = _active;
                        tilemaps[j].Visible = _active;
                    }
                }

                GridCollider gridCollider = m_tilesetLayers[i].GetComponent<GridCollider>();
                if (gridCollider != null)
                {
                    gridCollider.Active = _active;
                }
            }
        }
        /// <summary>
        /// Returns the first layer object whose TileLayers entry has the name, or null when none
        /// matches.
        /// </summary>
        public GameObject GetTilesetLayer(string _layerName)
        {
            int length = m_tilesetLayers.Count;
            for (int i = 0; i < length; i++)
            {
                List<Component> tilemaps = m_tilesetLayers[i].GetComponents(typeof(StaticTilemap));
                if (m_chunkData.TileLayers[i].Name == _layerName)
                {
                    return m_tilesetLayers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// For each persistent type the object is or derives from, the next unused stored entry for
        /// that type is taken from m_spawnData and passed to that type's public Init via
        /// reflection, and the counter then advances. Entries are therefore matched by spawn order.
        /// For example, the third object of a type gets Info[type][2]. An object matching several
        /// types receives one entry per type.
        /// </summary>
        private void HandleSpawnDataObject(GameObject _object)
        {
            int count = PersistentSpawnData.PersistentTypes.Length;
            for (int i = 0; i < count; i++)
            {
                Type type = PersistentSpawnData.PersistentTypes[i];
                if (_object.GetType().IsTypeOrSubclass(type))
                {
                    
                    PersistentData data = m_spawnData.Info[type][m_spawnHelper.Counter[type]];
                    System.Reflection.MethodInfo initMethod = type.GetMethod("Init");

                    initMethod.Invoke(_object, new object[] { data });
                    m_spawnHelper.Counter[type] += 1;
                }
            }
        }

        /// <summary>
        /// A spawner counts as dead only when its own spawned enemies are all dead. Other enemies
        /// are checked by Alive. A chunk with no enemies returns true.
        /// </summary>
        public bool AllEnemiesDead()
        {
            int count = m_enemyInstances.Count;
            for(int i = 0; i < count; i++)
            {
                Enemy enemy = m_enemyInstances[i];

                if(enemy.IsNotNull())
                {
                    if(enemy is EnemySpawner)
                    {
                        if(!((EnemySpawner)enemy).AllEnemiesDead())
                        {
                            return false;
                        }
                    }
                    else if(enemy.Alive)
                    {
                        return false;
                    }
                }

                //else -> Could have been null if it hasn't been instanced or has died already.
            }

            return true;
        }
    }
}
