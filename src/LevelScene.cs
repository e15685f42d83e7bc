/*
 * Builds and runs one playable scene of a level from its LevelData. The constructor only records
 * which scene to build. The first Init call adds the HUD and menus, picks the music and generates
 * the scene. Generation places the chunks left to right with matching ground heights, grows the
 * world bounds, sets the camera limits, then adds invisible walls, parallax backgrounds and region
 * particles. The player is placed only after the chunks exist, because spawn points come from the
 * chunks. Each Update checks whether the player has crossed a world edge to request a scene
 * transition, handles Ctrl-held debug keys, and switches enemies on or off by distance from the
 * camera.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Dad;
using Dad.components;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.inventory;
using DadQuest.src.objects;
using Dad.tween;
using DadQuest.src.hud;
using DadQuest.src.leveleditor;
using DadQuest.src.player.child;
using DadQuest.src.audio;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
namespace DadQuest.src
{
    /// <summary>
    /// Scene for a run of level chunks. Each step of Init depends on state left by the step before
    /// it.
    /// </summary>
    public class LevelScene : DQScene
    {
        /// <summary>
        /// Chunks in the order they were generated, which is left to right in the world. FirstChunk
        /// and LastChunk index into it, so both throw if the scene has no chunks.
        /// </summary>
        private List<LevelChunk> m_chunkList;
        public LevelChunk FirstChunk { get { return m_chunkList[0]; } }
        public LevelChunk LastChunk { get { return m_chunkList[m_chunkList.Count - 1]; } }

        private LevelData m_levelData;

        private LevelSceneData m_sceneData;
        public LevelSceneData SceneData { get { return m_sceneData; } set { m_sceneData = value; } }

        /// <summary>
        /// Scene index as reported by the scene data itself. It is used with the region and the
        /// chunk index to fetch each chunk's stored spawn data.
        /// </summary>
        private int m_sceneIndex;
        /// <summary>
        /// Running world position where the next chunk is placed. X grows by each chunk's width,
        /// and Y shifts so the chunks' ground heights meet.
        /// </summary>
        private Vector2 m_spawnOffset;
        /// <summary>
        /// While chunks are generated, Width holds the right edge and Height holds the lowest
        /// bottom edge. SetUpCamera turns them into a true width and height. Since the struct
        /// starts at zero, Y never ends above 0 and Height never ends below 0.
        /// </summary>
        private RectangleF m_worldBounds;
        public RectangleF WorldBounds { get { return m_worldBounds; } }

        /// <summary>
        /// Decides whether the default spawn is at the first chunk's left entry or the last chunk's
        /// right entry.
        /// </summary>
        Side m_entrySide;

        private Player m_player;
        public Player Player { get { return m_player; } }

        /// <summary>
        /// m_exit latches once a transition or editor jump is requested, so the exit checks request
        /// it only once. m_init lets the body of Init run on the first call only.
        /// </summary>
        private bool m_exit, m_init;

        /// <summary>
        /// Spawn overrides. Set them through MovePlayerToTagOnInit or MovePlayerToPositionOnInit
        /// before Init runs, because SetUpPlayer reads them only during Init.
        /// </summary>
        private string m_targetTag;
        private Vector2? m_targetPosition;

        /// <summary>
        /// Set on this scene by the previous scene's exit handler. SetUpPlayer subtracts it from
        /// the default spawn, so the player keeps its height relative to the entry point.
        /// </summary>
        private Vector2 m_entryOffset;
        public Vector2 EntryOffset { get { return m_entryOffset; } set { m_entryOffset = value; } }

        /// <summary>
        /// Debug zoom steps. The starting index 3 selects 1f, which is unzoomed.
        /// </summary>
        private List<float> m_zoomValues;
        private int m_zoomIndex;

        /// <summary>
        /// Last zoom tween started by the scroll wheel. Once one exists, the debug zoom follows its
        /// value every frame.
        /// </summary>
        private TweenInstance<float> m_zoomTween;

        DebugTerminal m_debugTerminal;

        public Hud Hud { get { return m_hud; } }
        private Hud m_hud;

        /// <summary>
        /// Stores the level data and the requested scene but builds nothing. Generation waits for
        /// Init.
        /// </summary>
        public LevelScene(LevelData _levelData , int _sceneIndex, Side _entrySide = Side.Left )
        {
            m_levelData = _levelData;
            m_sceneData = m_levelData.GetScene(_sceneIndex);
            m_sceneIndex = m_sceneData.IndexInLevel;
            // Capacity is preset to the number of chunk descriptions, which GenerateScene adds one
            // by one.
            m_chunkList = new List<LevelChunk>(m_sceneData.SceneChunks.Count);
            m_entrySide = _entrySide;
            m_targetTag = null;
            m_init = true;

            m_zoomValues = new List<float>() { 0.1f, 0.25f, 0.5f, 1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 5f, 6f, 7f, 8f };
            m_zoomIndex = 3;

        }

        /// <summary>
        /// Screen colour and cursor settings are applied on every call. Scene building only happens
        /// on the first call.
        /// </summary>
        public override void Init()
        {
            base.Init();

            Dad.Screen.BackColor = Color.White;
            DadGame.CursorVisible = false;
            Dad.input.Input.Mouse.IsVisible = true;

            if (m_init)
            {
                // The HUD is added before the scene is generated, and the menus and debug terminal
                // after it.
                AddGameObject(m_hud = new Hud());

                InitMusic();
                // This must run before SetUpPlayer, which looks up entry points and tagged objects
                // in m_chunkList.
                GenerateScene();

                AddGameObject(new ChildLevelUpMenu());
                AddGameObject(new ItemPickupMenu());
                AddGameObject(new TextEntryMenu());
                AddGameObject(new InventoryPopup());

                AddGameObject(new PauseMenu());
                AddGameObject(new ExitMenu());

                // The terminal starts closed. Ctrl+T in Update toggles it.
                AddGameObject(m_debugTerminal = new DebugTerminal());
                m_debugTerminal.Close();

                SetUpPlayer();

                // Object pools used during play. The "gravel" pool is pre-filled with 10
                // GravelPickup objects.
                PoolManager.CreatePool("gravel").CreateObjectPool<GravelPickup>(10);
                PoolManager.CreatePool(ObjectPoolDefines.Pools.AttackCollider);
                PoolManager.CreatePool(ObjectPoolDefines.Pools.ItemEffects);

                m_init = false;
            }
        }

        /// <summary>
        /// Chooses the background music. Each field comes from the scene's settings if set there,
        /// and otherwise from the level's. For example, a scene that sets only a volume of 0.5
        /// plays the level's track at 0.5. If that track is already the main music, only its volume
        /// changes and it keeps playing. Otherwise the old track is stopped and the new one
        /// started.
        /// </summary>
        public void InitMusic()
        {
            AudioInfo info = new AudioInfo(null);

            AudioInfo localInfo = SceneData.JSONParameters.BackgroundMusic;
            AudioInfo levelInfo = m_levelData.JSONParameters.BackgroundMusic;

            // The level-wide BackgroundMusic is read whenever the scene lacks a value, so it must
            // be non-null in that case.
            info.AudioName = localInfo != null && localInfo.AudioName != null ? localInfo.AudioName : levelInfo.AudioName;
            info.Volume = localInfo != null && localInfo.Volume != null ? localInfo.Volume : levelInfo.Volume;
            
            if(AudioInfo.HasAudio(info))
            {
                if(Audio.MainMusic != null)
                {
                    Debug.Log("old music: " + Audio.MainMusic.Name);

                    if (Audio.MainMusic.Name == info.AudioName.ToString())
                    {
                        // A null volume leaves the current volume unchanged.
                        Audio.MainMusic.Volume = info.Volume ?? Audio.MainMusic.Volume;
                        return;
                    }
                    else
                    {
                        Dad.Audio.StopMusic(Audio.MainMusic);
                    }
                }
                    // The volume falls back to 0.3 when neither the scene nor the level sets one.
                    Audio.MainMusic = Dad.Audio.PlayMusic(info.AudioName.ToString(), info.Volume ?? 0.3f, 0f, -1, 0f, 0f);
            }
            else
            {
                // When no audio is resolved, the main music reference is cleared.
                Audio.MainMusic = null;
            }
        }

        /// <summary>
        /// True only when the level's region is TrialsTower.
        /// </summary>
        public bool IsTower
        {
            get
            {
                RegionEnum region = m_levelData.Region;
                if(region == RegionEnum.TrialsTower)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// By the time this runs, Init has spawned the player. The camera then follows the player
        /// with the speed and offset from the player's stats.
        /// </summary>
        public override void PostInit()
        {
            base.PostInit();

            CameraControl.Target = new CameraTarget(Player, Player.Stats.CameraFollowSpeed, new Vector2(Player.Stats.CameraOffsetX, Player.Stats.CameraOffsetY));
            Debug.Log("# Game Objects: " + NumGameObjects);
        }

        /// <summary>
        /// Only has an effect if called before this scene's first Init. A tag that matches no
        /// object falls back to the entry-side spawn.
        /// </summary>
        public void MovePlayerToTagOnInit(string _tag)
        {
            m_targetTag = _tag;
        }

        /// <summary>
        /// Only has an effect if called before this scene's first Init. A tag set with
        /// MovePlayerToTagOnInit takes priority if the tag is found.
        /// </summary>
        public void MovePlayerToPositionOnInit( Vector2 _position)
        {
            m_targetPosition = _position;
        }

        //Level Scene Generation
            private bool GenerateScene()
        {

            //Generate the Level Chunks
            m_spawnOffset = new Vector2(0, Screen.Height * 0.5f);
            // Passed by ref so that each GenerateChunk call can align its chunk to the right-edge
            // height of the chunk before it.
            LevelChunkData prevChunkData = null;
            int chunkCount = m_sceneData.SceneChunks.Count;

            for (int i = 0; i < chunkCount; ++i)
            {

                // Each chunk also gets its stored spawn data for region, scene index and chunk
                // index. GenerateChunk appends the chunk to m_chunkList itself.
                LevelChunk newChunk = GenerateChunk(m_sceneData.SceneChunks[i],
                                                     LevelManager.GetStoredData(m_levelData.Region , m_sceneIndex, i),
                                                ref prevChunkData, i);
            }

            //Make sure all the game object are up to date with initialized values
                for (int i = 0; i < chunkCount; ++i)
                {
                    // Runs only after every chunk exists, so object initialization happens with
                    // the whole scene built.
                    m_chunkList[i].HandleObjectInitialization();
                }
            //------------------------------------------

            //Set Up the camera so we can extend last one
                SetUpCamera();
            //------------------------------------------

            chunkCount = m_chunkList.Count;
            //extend ground
            for (int i = 0; i < chunkCount; ++i)
            {
                // Uses the camera limits just set by SetUpCamera. Each chunk's ground is stretched
                // down to the lowest camera position and its ceiling up to the highest.
                m_chunkList[i].ExtendGroundToWorldFloor(MainCamera.MaxPosition.Y);
                m_chunkList[i].ExtendCeilingToWorldCeiling(MainCamera.MinPosition.Y);


                // Chunks are added to the scene only after their ground and ceiling have been
                // extended.
                AddGameObject(m_chunkList[i]);
            }

            // These three read the final bounds from SetUpCamera, so they must stay after it.
            GenerateInvisibleWalls();
            GenerateBackgrounds();
            GenerateParticles();

            return true;
        }

        /// <summary>
        /// Places four solid hitboxes, each 128 thick, just outside the world bounds. The top and
        /// bottom walls span the width plus both thicknesses so the corners are covered. For
        /// example, bounds from X 0 with width 3000 give a left wall from -128 to 0, a right wall
        /// from 3000 to 3128, and top and bottom walls from -128 to 3128.
        /// </summary>
        private void GenerateInvisibleWalls()
        {
            int thickness = 128;

            GameObject invisibleWalls = new GameObject(null, "solid");
            invisibleWalls.AddComponent(new HitBox(m_worldBounds.Left - thickness, 
                                                    m_worldBounds.Top - thickness,
                                                    thickness,
                                                    m_worldBounds.Height + (thickness * 2)));
            invisibleWalls.AddComponent(new HitBox(m_worldBounds.Right, 
                                                    m_worldBounds.Top - thickness,
                                                    thickness,
                                                    m_worldBounds.Height + (thickness * 2)));
            invisibleWalls.AddComponent(new HitBox(m_worldBounds.Left - thickness,
                                                    m_worldBounds.Top - thickness,
                                                     m_worldBounds.Width + (thickness * 2),
                                                    thickness));
            invisibleWalls.AddComponent(new HitBox(m_worldBounds.Left - thickness, 
                                                     m_worldBounds.Bottom,
                                                     m_worldBounds.Width + (thickness * 2),
                                                    thickness));
            AddGameObject(invisibleWalls);
        }

        /// <summary>
        /// Adds a particle layer drawn one layer above the HUD. The choice follows
        /// LevelManager.CurrentRegion: the desert family of regions gets desert particles, plus
        /// dust with 1.1 parallax when the scene is not an interior, and the Underworld gets its
        /// own layer. Any other region gets no particles.
        /// </summary>
        private void GenerateParticles()
        {
            RegionEnum region = LevelManager.CurrentRegion.Region;
            switch(region)
            {
                case RegionEnum.Desert:
                case RegionEnum.Burbs:
                case RegionEnum.Suburbs:
                case RegionEnum.Overworld:
                    DesertParticleLayer dpl = new DesertParticleLayer();
                    dpl.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HUD) + 1;
                    AddGameObject(dpl);

                    if (!m_sceneData.JSONParameters.IsInterior)
                    {
                        DesertDust dust = new DesertDust();
                        dust.RenderSetting.Parallax = new Vector2(1.1f, 1.1f);
                        dust.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HUD) + 1;
                        AddGameObject(dust);
                    }
                    break;
                case RegionEnum.Underworld:
                    UnderworldParticleLayer upl = new UnderworldParticleLayer();
                    upl.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HUD) + 1;
                    AddGameObject(upl);
                    break;
            }

        }

        /// <summary>
        /// Spawn priority: a tagged object if the tag is found, then the explicit target position,
        /// then the entry-side point. The player comes from the pool only on the first call. The
        /// camera is then snapped to the player.
        /// </summary>
        private void SetUpPlayer()
        {
            Vector2 position = m_targetPosition ?? Vector2.Zero;
            
            if(m_player == null)
            {
                PoolManager.CreatePool("Player");
                m_player = PoolManager.Spawn<Player>("Player", position);
            }

            if (m_targetTag != null)
            {
                int chunkCount = m_chunkList.Count;
                Vector2? possiblePosition = null;

                for (int i = 0; i < chunkCount; ++i)
                {
                    // The first chunk, in left-to-right order, that has an object with the tag
                    // wins.
                    possiblePosition = m_chunkList[i].GetPositionOfObjectWithTag(m_targetTag);
                    if (possiblePosition != null)
                    {
                        position = possiblePosition.Value;
                        // Raises the spawn by just over half the sprite's height so the player
                        // starts above the tagged object's position.
                        position.Y -= m_player.Sprite.Height * 0.51f;
                        break;
                    }
                }

                if(possiblePosition == null)
                {
                    // Clearing the tag lets the entry-side fallback run, as long as no target
                    // position was given either.
                    m_targetTag = null;
                }
            }

            if(m_targetTag == null && m_targetPosition == null)
            {
                if(m_entrySide == Side.Left)
                {
                    // Example: a left entry point of (0, 500), a scaled height of 64 and a zero
                    // EntryOffset give a spawn of (64, 467), 64 pixels in and just above the
                    // ground.
                    position = FirstChunk.LeftEntryPoint;
                    position.X += 64 + m_entryOffset.X;
                    position.Y -= (m_player.Sprite.ScaledHeight * 0.5f) + 1 + m_entryOffset.Y;
                }
                else if (m_entrySide == Side.Right)
                {
                    // Mirror of the left case: 64 pixels left of the last chunk's right entry
                    // point, with EntryOffset.X subtracted rather than added.
                    position = LastChunk.RightEntryPoint;
                    position.X -= 64 + m_entryOffset.X;
                    position.Y -= (m_player.Sprite.ScaledHeight * 0.5f) + 1 + m_entryOffset.Y;
                }
            }
            m_player.Position = position;
            // The camera starts on the player instead of panning to it.
            MainCamera.Position = m_player.Position;
        }

        /// <summary>
        /// Turns the accumulated bounds into camera limits and a real rectangle. It enforces at
        /// least one screen in each direction. Example: X 0, Y -200, right edge 1000, bottom 900 on
        /// a 1280x720 screen gives dimensions of 1000 by 1100. The width is too small, so the right
        /// edge becomes 1280. MaxPosition is then (1280, 1200), and the bounds become (0, -200,
        /// 1280, 1100).
        /// </summary>
        private void SetUpCamera()
        {
            MainCamera.Origin = Screen.Dimensions / 2;

            {
                MainCamera.MinPosition = new Vector2(m_worldBounds.X, m_worldBounds.Y);

                // At this point Width and Height still hold the right and bottom edges, so these
                // differences are the real extents.
                Vector2 worldDimensions = new Vector2(System.Math.Abs(m_worldBounds.X - m_worldBounds.Width), System.Math.Abs(m_worldBounds.Y - m_worldBounds.Height));

                m_worldBounds.Width = (worldDimensions.X < Screen.Width) ? m_worldBounds.X + Screen.Width : m_worldBounds.Width;
                m_worldBounds.Height = (worldDimensions.Y < Screen.Height) ? m_worldBounds.Y + Screen.Height : m_worldBounds.Height;

                // The extra 300 lets the camera travel below the lowest chunk bottom.
                MainCamera.MaxPosition = new Vector2(m_worldBounds.Width , m_worldBounds.Height + 300);

                // After this line, Width and Height are true sizes, so Left, Right, Top and Bottom
                // give the world edges used by the walls, exits and backgrounds.
                m_worldBounds = new RectangleF(m_worldBounds.X, m_worldBounds.Y, m_worldBounds.Width - m_worldBounds.X, m_worldBounds.Height - m_worldBounds.Y); //sets height max is above the ground
            }
        }
        //------------------------------------------

        //Find GameObjects
            public List<DQGameObject> FindGameObjectsWithTag(string _tag)
            {

                // Results are gathered chunk by chunk in left-to-right order. The list is empty
                // when no chunk matches.
                List<DQGameObject> tagedObjects = new List<DQGameObject>();
                for(int i = 0; i < m_chunkList.Count; ++i)
                {
                    List<DQGameObject> chunkObjects = m_chunkList[i].FindGameObjectsWithTag(_tag);
                    if(chunkObjects.Count > 0)
                    {
                        tagedObjects.AddRange(chunkObjects);
                    }
                }
                return tagedObjects;
            }
            public DQGameObject FindGameObjectWithTag(string _tag)
            {
                List<DQGameObject> tagedObjects = FindGameObjectsWithTag(_tag);
                // Returns the match from the leftmost chunk, or null if there is none.
                return (tagedObjects != null && tagedObjects.Count > 0) ? tagedObjects[0] : null;
            }
            /// <summary>
            /// Same gathering, but over the chunks' instance data rather than their live objects.
            /// </summary>
            public List<ObjectInstanceData> FindObjectInstancesWithTag(string _tag)
            {

                List<ObjectInstanceData> tagedObjects = new List<ObjectInstanceData>();
                for (int i = 0; i < m_chunkList.Count; ++i)
                {
                    List<ObjectInstanceData> chunkObjects = m_chunkList[i].FindInstanceDatasWithTag(_tag);
                    if (chunkObjects.Count > 0)
                    {
                        tagedObjects.AddRange(chunkObjects);
                    }
                }
                return tagedObjects;
            }
            /// <summary>
            /// Same as the tag search, but matches instance data by ID.
            /// </summary>
            public List<ObjectInstanceData> FindObjectInstancesWithID(string _id)
            {

                List<ObjectInstanceData> tagedObjects = new List<ObjectInstanceData>();
                for (int i = 0; i < m_chunkList.Count; ++i)
                {
                    List<ObjectInstanceData> chunkObjects = m_chunkList[i].FindInstanceDatasWithID(_id);
                    if (chunkObjects.Count > 0)
                    {
                        tagedObjects.AddRange(chunkObjects);
                    }
                }
                return tagedObjects;
            }

            /// <summary>
            /// Live objects with the given ID, across all chunks in order.
            /// </summary>
            public List<DQGameObject> FindGameObjectsWithID(string _id)
            {

                List<DQGameObject> tagedObjects = new List<DQGameObject>();
                for (int i = 0; i < m_chunkList.Count; ++i)
                {
                    List<DQGameObject> chunkObjects = m_chunkList[i].FindGameObjectsWithID(_id);
                    if (chunkObjects.Count > 0)
                    {
                        tagedObjects.AddRange(chunkObjects);
                    }
                }
                return tagedObjects;
            }
            /// <summary>
            /// First ID match in chunk order, or null.
            /// </summary>
            public DQGameObject FindGameObjectWithID(string _id)
            {
                List<DQGameObject> tagedObjects = FindGameObjectsWithID(_id);
                return (tagedObjects != null && tagedObjects.Count > 0) ? tagedObjects[0] : null;
            }
            /// <summary>
            /// Delegates to each chunk's search by type and joins the results.
            /// </summary>
            public List<DQGameObject> FindGameObjectsOfType(Type _type)
            {
                List<DQGameObject> typedObjects = new List<DQGameObject>();
                for (int i = 0; i < m_chunkList.Count; ++i)
                {
                    List<DQGameObject> chunkObjects = m_chunkList[i].FindGameObjectsOfType(_type);
                    if (chunkObjects.Count > 0)
                    {
                        typedObjects.AddRange(chunkObjects);
                    }
                }
                return typedObjects;
            }
            /// <summary>
            /// First object of the type in chunk order, or null.
            /// </summary>
            public DQGameObject FindGameObjectOfType(Type _type)
            {
                List<DQGameObject> typedObjects = FindGameObjectsOfType(_type);
                return (typedObjects != null && typedObjects.Count > 0) ? typedObjects[0] : null;
            }

            /// <summary>
            /// Returns the first chunk that reports containing the object, or null if none does.
            /// </summary>
            public LevelChunk FindLevelChunkWithGameObject(DQGameObject _gameObject)
            {
                for(int i = 0; i < m_chunkList.Count; ++i)
                {
                    if(m_chunkList[i].ContainsGameObject(_gameObject))
                    {
                        return m_chunkList[i];
                    }
                }
                return null;
            }
        //------------------------------------------

        //Generate Chunks and Backgrounds 
            private LevelChunk GenerateChunk(LevelChunkData _chunkData, PersistentSpawnData _spawnData , ref LevelChunkData _previousChunkData , int _index)
            {
                // The first chunk has no previous chunk, so 0 is used, and the height shift is
                // skipped below anyway.
                int prevRightY = _previousChunkData?.Properties.RightY ?? 0;
                LevelChunk levelChunk = new LevelChunk(_chunkData , _spawnData);
                // Aligns this chunk's left ground row with the previous chunk's right row.
                // Example: a previous RightY of 10, a LeftY of 12 and a tile height of 32 give
                // -64. The chunk moves up 64, so row 12 lands where the previous row 10 was.
                float heightDifference = (prevRightY - _chunkData.Properties.LeftY) * _chunkData.Properties.TileHeight;

                if(_index != 0)
                {
                    m_spawnOffset.Y += heightDifference;
                }

                // The placement is cast to whole pixels, but the running offset keeps its exact
                // value.
                Vector2 worldPosOffset = new Vector2((int)m_spawnOffset.X, (int)m_spawnOffset.Y);
                // The offset is set before Bounds is read below, so Bounds are in world
                // coordinates.
                levelChunk.SetChunkOffset(worldPosOffset);

                //Update Offsets for Next Chunk
                {
                    m_spawnOffset.X += _chunkData.Properties.Width;

                    // Width and Height act here as the right edge and the lowest bottom. Y tracks
                    // the highest top.
                    m_worldBounds.Width += _chunkData.Properties.Width;
                    m_worldBounds.Height = m_worldBounds.Height > levelChunk.Bounds.Bottom ? m_worldBounds.Height : levelChunk.Bounds.Bottom;
                    m_worldBounds.Y = m_worldBounds.Y < levelChunk.Bounds.Top ? m_worldBounds.Y : levelChunk.Bounds.Top;

                    _previousChunkData = _chunkData;
                }
                m_chunkList.Add(levelChunk);

                return levelChunk;
            }

            /// <summary>
            /// The scene's parallax settings win, and any field the scene leaves null is filled
            /// from the level. Layers get render depths counting up from 10000, and the sky gets
            /// the next depth after the last layer.
            /// </summary>
            private bool GenerateBackgrounds()
            {

                ParallaxInfo parallaxInfo = m_sceneData.JSONParameters.ParallaxInfo;

                if (parallaxInfo == null)
                {
                    parallaxInfo = m_levelData.JSONParameters.ParallaxInfo;
                }
                else
                {
                    // Fills the scene's own ParallaxInfo object in place.
                    parallaxInfo.ParallaxLayers = parallaxInfo.ParallaxLayers ?? m_levelData.JSONParameters.ParallaxInfo.ParallaxLayers;
                    parallaxInfo.Sky = parallaxInfo.Sky ?? m_levelData.JSONParameters.ParallaxInfo.Sky;
                    parallaxInfo.Offset = parallaxInfo.Offset ?? m_levelData.JSONParameters.ParallaxInfo.Offset;
                }

                int renderDepth = 10000;
                CreateParallaxLayers(ref parallaxInfo, ref renderDepth);
                CreateSky(ref parallaxInfo, ref renderDepth);
                return true;
            }

            void CreateSky(ref ParallaxInfo _parallaxInfo, ref int _renderDepth)
            {
                GameObject objSky = PoolManager.Create<GameObject>(Vector2.Zero);

                // The sky name must match a TextureEnum member, because Enum.Parse throws
                // otherwise.
                Sprite skySprite = new Sprite(Assets.GetTexture2D((TextureEnum)Enum.Parse(typeof(TextureEnum), _parallaxInfo.Sky)));
                // The sprite is scaled by the screen's width and height and drawn with the
                // parallax render type.
                skySprite.Scale = new Vector2(Screen.Width, Screen.Height);
                objSky.AddComponent(skySprite);
                objSky.RenderLayer = _renderDepth;
                objSky.RenderSetting.Type = RenderSettingType.Parallax;
            }

            /// <summary>
            /// Each layer starts one screen width left of the world and sits at its bottom edge,
            /// shifted by the optional offset. The parallax factor starts at 0.85 and drops by 0.75
            /// divided by the layer count. For 3 layers the factors are 0.85, 0.6 and 0.35.
            /// </summary>
            void CreateParallaxLayers(ref ParallaxInfo _parallaxInfo, ref int _renderDepth)
            {
                if (_parallaxInfo.ParallaxLayers != null)
                {
                    int layers = _parallaxInfo.ParallaxLayers.Length;
                    for (int i = 0; i < layers; ++i)
                    {
                        ParallaxLayerInfo layerInfo = _parallaxInfo.ParallaxLayers[i];
                        Vector2 position = new Vector2(WorldBounds.Left - Screen.Width, WorldBounds.Bottom);
                        Vector2 offset = _parallaxInfo.Offset ?? Vector2.Zero;
                        ParallaxLayer parallaxLayer = PoolManager.Create<ParallaxLayer>(new Vector2(position.X + offset.X, position.Y + offset.Y));

                        float startVal = 0.85f;
                        float stepDown = 0.75f / (float)_parallaxInfo.ParallaxLayers.Length;
                        float val = startVal - stepDown * i;
                        val = MathHelper.Clamp(val, 0f, 1f);
                        Vector2 parallax = new Vector2(val, val);
                        parallaxLayer.Init(layerInfo, parallax, _renderDepth);

                        // 2 - (1 - val) equals 1 + val, so layers that scroll faster get more
                        // tiles. Example: a world 4000 wide at 0.6 adds tiles until the layer is
                        // wider than 6400, then adds one more.
                        while (parallaxLayer.Width <= m_worldBounds.Width * ( 2 - (1 - val)))
                        {
                            parallaxLayer.AddTile();
                        }
                        parallaxLayer.AddTile();
                        parallaxLayer.CreateBottomSprite();

                        // Each later layer gets the next render depth.
                        _renderDepth += 1;
                    }
                }
            } 
        //------------------------------------------

        public override void Update()
        {
            base.Update();

            // Both edges are checked every frame. m_exit inside the handlers keeps the transition
            // from being requested again.
            CheckPlayerExitLeft();
            CheckPlayerExitRight();

            if (Dad.input.Input.Keyboard.Check(Keys.LeftControl) && Dad.input.Input.Keyboard.Pressed(Keys.T))
            {
                if(m_debugTerminal.IsOpen)
                {
                    m_debugTerminal.Close();
                }
                else
                {
                    m_debugTerminal.Open();
                }
            }

            // All other debug keys only work while Left Control is held.
            if (Dad.input.Input.Keyboard.Check(Keys.LeftControl))
            {
                DebugInput();
            }

            // Enemy culling is skipped while the game is paused.
            if (!Pause.Paused)
            {
                ToggleEnemyActive();
            }
        }

        /// <summary>
        /// Enemies inside a box twice the viewport's size, with the same centre, are active and
        /// visible. All others are switched off. Example: a viewport of (1000, 0, 1280, 720) gives
        /// the box (360, -360, 2560, 1440).
        /// </summary>
        void ToggleEnemyActive()
        {
            IList<GameObject> enemies = FindAllGameObjects("Enemy");
            int viewableEnemies = 0;
            for (int i = 0; i < enemies.Count; ++i)
            {
                Rectangle camBounds = MainCamera.Viewport;
                Rectangle paddedBounds = new Rectangle(camBounds.X - camBounds.Width / 2, camBounds.Y - camBounds.Height / 2, camBounds.Width * 2, camBounds.Height * 2);
                if (paddedBounds.Contains(enemies[i].Position))
                {
                    enemies[i].Active = enemies[i].Visible = true;
                    viewableEnemies++;
                }
                else
                {
                    enemies[i].Active = enemies[i].Visible = false;
                }
            }
        }

        private void DebugInput()
        {
            // H shows or hides the instance named "Hud".
            if (Dad.input.Input.Keyboard.Pressed(Keys.H))
            {
                GameObject hud = GetInstance("Hud");
                if (hud != null)
                {
                    hud.Visible = !hud.Visible;
                }
            }

            if (Dad.input.Input.Keyboard.Pressed(Keys.NumPad1))
            {
                // Keys 1 to 4 on the number pad each toggle one region badge: remove it if held,
                // add it otherwise.
                BadgeData data = Inventory.HasBadge(BadgeEnum.Badge_Desert);
                if(data != null)
                {
                    Inventory.RemoveBadgeImmediate(data);
                }
                else
                {
                    Inventory.AddBadge(Inventory.CreateBadgeInfo(BadgeEnum.Badge_Desert));
                }
            }

            if (Dad.input.Input.Keyboard.Pressed(Keys.NumPad2))
            {
                BadgeData data = Inventory.HasBadge(BadgeEnum.Badge_Forest);
                if (data != null)
                {
                    Inventory.RemoveBadgeImmediate(data);
                }
                else
                {
                    Inventory.AddBadge(Inventory.CreateBadgeInfo(BadgeEnum.Badge_Forest));
                }
            }

            if (Dad.input.Input.Keyboard.Pressed(Keys.NumPad3))
            {
                BadgeData data = Inventory.HasBadge(BadgeEnum.Badge_Mountain);
                if (data != null)
                {
                    Inventory.RemoveBadgeImmediate(data);
                }
                else
                {
                    Inventory.AddBadge(Inventory.CreateBadgeInfo(BadgeEnum.Badge_Mountain));
                }
            }
            if (Dad.input.Input.Keyboard.Pressed(Keys.NumPad4))
            {
                BadgeData data = Inventory.HasBadge(BadgeEnum.Badge_Underworld);
                if (data != null)
                {
                    Inventory.RemoveBadgeImmediate(data);
                }
                else
                {
                    Inventory.AddBadge(Inventory.CreateBadgeInfo(BadgeEnum.Badge_Underworld));
                }
            }
            

            if (Dad.input.Input.Keyboard.Pressed(Keys.NumPad9))
            {
                // NumPad9 saves the flags.
                Flags.Save();
            }
            if (Dad.input.Input.Keyboard.Pressed(Keys.D0))
            {
                // 0 toggles debug drawing.
                Dad.Debug.DebugDraw = !Dad.Debug.DebugDraw;
            }


            if (Dad.input.Input.Keyboard.Pressed(Keys.NumPad5))
            {
                // NumPad5 jumps to Suburbs scene 1. D8 jumps to TestRegion scene 0.
                LevelManager.GotoLevelTransition(RegionEnum.Suburbs, Side.Left, 1, TransitionEffect.FadeToBlack, 0.2f);
            }
            if (Dad.input.Input.Keyboard.Pressed(Keys.D8))
            {
                LevelManager.GotoLevelTransition(RegionEnum.TestRegion, Side.Left, (0), TransitionEffect.FadeToBlack, 0.5f);
            }
            // Check rather than Pressed, so holding 9 adds 2 experience every frame.
            if (Dad.input.Input.Keyboard.Check(Keys.D9))
            {
                ChildStats.Child.AddExp(2);
            }
            if (Dad.input.Input.Keyboard.Pressed(Keys.Right))
            {
                // The arrow keys move to the neighbouring scene, clamped to the level's scene
                // range, so at either end they reload the same scene.
                LevelManager.GotoLevelTransition(m_levelData.Region, MathHelper.Clamp(LevelManager.SceneIndex + 1, 0, m_levelData.LevelScenes.Count - 1), TransitionEffect.FadeToBlack, 0.25f);
            }
            else if (Dad.input.Input.Keyboard.Pressed(Keys.Left))
            {
                LevelManager.GotoLevelTransition(m_levelData.Region, MathHelper.Clamp(LevelManager.SceneIndex - 1, 0, m_levelData.LevelScenes.Count - 1), TransitionEffect.FadeToBlack, 0.25f);
            }

            if (Dad.input.Input.Keyboard.Pressed(Keys.NumPad0))
            {
                // Sets every flag whose name contains "Visited".
                for (int i = 0; i < (int)FlagType.Flag_Num; ++i)
                {
                    FlagType flag = (FlagType)i;
                    // Matches flags by their enum names.
                    if (flag.ToString().Contains("Visited"))
                    {
                        Flags.SetBool(flag, true);
                    }
                }
            }

            if (Dad.input.Input.Keyboard.Pressed(Keys.Back))
            {
                // Backspace returns to the previous level scene at its player's last position, and
                // latches m_exit so no edge exit fires as well.
                LevelManager.GotoPreviousLevelAtPosition(LevelManager.PreviousLevelScene.Player.Position, TransitionEffect.FadeToBlack, 0.5f);
                m_exit = true;
            }

            if( Dad.input.Input.Mouse.RightDown)
            {
                // Right-drag pans the camera. The mouse delta is divided by zoom so the world
                // moves with the cursor at any zoom level.
                MainCamera.Position += (Dad.input.Input.Mouse.PositionOld - Dad.input.Input.Mouse.Position) / MainCamera.Zoom;
            }

            //mouse scroll debugging
            {
                if (Dad.input.Input.Mouse.ScrollWheelValue > Dad.input.Input.Mouse.ScrollWheelValueOld)
                {
                    // Scrolling steps the zoom index within the list's range and tweens to the new
                    // value over 0.1 seconds.
                    m_zoomIndex = Math.Min(m_zoomValues.Count - 1, m_zoomIndex + 1);
                    m_zoomTween = new TweenInstance<float>(MainCamera.Zoom, m_zoomValues[m_zoomIndex], 0.1f, Ease.Linear);
                    Dad.tween.Tween.StartFloat(m_zoomTween);
                }
                else if(Dad.input.Input.Mouse.ScrollWheelValue < Dad.input.Input.Mouse.ScrollWheelValueOld)
                {
                    m_zoomIndex = Math.Max(0, m_zoomIndex - 1);
                    m_zoomTween = new TweenInstance<float>(MainCamera.Zoom, m_zoomValues[m_zoomIndex], 0.1f, Ease.Linear);
                    Dad.tween.Tween.StartFloat(m_zoomTween);
                }
                // After the first scroll, the zoom follows the tween's value. Before that, it is
                // set to the indexed step, which is 1 by default.
                if (m_zoomTween != null)
                {
                    MainCamera.Zoom = m_zoomTween.Value;
                }
                else
                {
                    MainCamera.Zoom = m_zoomValues[m_zoomIndex];
                }
            }
            //-------------------------------------
            
            if(Dad.input.Input.Keyboard.Pressed(Keys.N))
            {
                // N toggles the tileset layers of every chunk.
                ToggleTilesetLayersActive();
            }

            if(Dad.input.Input.Keyboard.Pressed(Keys.OemTilde))
            {
                SceneManager.GotoScene(new MainMenuScene(MainMenuScene.MenuState.GameSelection));
            }

            if (Dad.input.Input.Keyboard.Pressed(Keys.L))
            {
                LevelChunkData data = GetCurrentChunkData();
                // L prints the name and path of the chunk under the player.
                Console.WriteLine(data.Properties.Name + ": " + LevelChunkData.GetPath(data));
            }

            // O opens the level editor on the chunk under the player, and only once thanks to
            // m_exit.
            if (Dad.input.Input.Keyboard.Pressed(Keys.O))
            {
                if (!m_exit)
                {
                    SceneManager.GotoLevelEditor(GetCurrentChunkData().Properties.Name);
                    m_exit = true;
                }
            }
        }

        private bool CheckPlayerExitLeft()
        {
            // Fires once the player comes within 24 units of the world's left edge. Since the
            // invisible walls sit outside the bounds, this margin triggers before the player
            // reaches a wall.
            if(Player != null && Player.Position.X < m_worldBounds.Left + 24) //24 - offset
            {
                HandlePlayerExitLeft(Player);
                return true;
            }
            return false;
        }
        private bool CheckPlayerExitRight()
        {
            if (Player != null && Player.Position.X > m_worldBounds.Right - 24)//24 - offset
            {
                HandlePlayerExitRight(Player);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requests the scene to the left, entered from its right side. By default that is the
        /// previous scene index in the same region. A named scene in the left TransitionInfo
        /// overrides it.
        /// </summary>
        private void HandlePlayerExitLeft(Player _player)
        {
            if (!m_exit)
            {
                {
                    RegionEnum region = m_levelData.Region;
                    TransitionEffect transType = TransitionEffect.FadeToBlack;
                    Side entrySide = Side.Right;
                    int sceneIndex = LevelManager.SceneIndex - 1;
                    float transTime = 0.5f;

                    {
                        LevelSceneData specificSceneData = null;
                        if (SceneData.TransitionInfo != null && SceneData.TransitionInfo.Left != null)
                        {
                            specificSceneData = LevelManager.LevelSceneDictionary[SceneData.TransitionInfo.Left.SceneName];
                        }

                        if (specificSceneData == null)
                        {
                            LevelManager.GotoLevelTransition(region, entrySide, sceneIndex, transType, transTime);
                        }
                        else
                        {
                            LevelManager.GotoLevelSceneTransition(specificSceneData, entrySide, transType, transTime);
                        }
                    }
                    //------------------------------------------
                    Vector2 entryOffset = FirstChunk.LeftEntryPoint - new Vector2(0, Player.HitBox.Bounds.Bottom);
                    entryOffset.X = 0;
                    LevelManager.TargetLevelScene.EntryOffset = entryOffset;
                }
                // Latches so that later frames past the edge do not start a second transition.
                m_exit = true;
            }
        }
        /// <summary>
        /// Mirror of the left exit: goes to the next scene index, or to a named right-side scene,
        /// entered from its left side.
        /// </summary>
        private void HandlePlayerExitRight(Player _player)
        {
            if (!m_exit)
            {
                {
                    RegionEnum region = m_levelData.Region;
                    TransitionEffect transType = TransitionEffect.FadeToBlack;
                    Side entrySide = Side.Left;
                    int sceneIndex = LevelManager.SceneIndex + 1;
                    float transTime = 0.5f;
                    {
                        LevelSceneData specificSceneData = null;
                        if (SceneData.TransitionInfo != null && SceneData.TransitionInfo.Right != null)
                        {
                            specificSceneData = LevelManager.LevelSceneDictionary[SceneData.TransitionInfo.Right.SceneName];
                        }

                        if (specificSceneData == null)
                        {
                            LevelManager.GotoLevelTransition(region, entrySide, sceneIndex, transType, transTime);
                        }
                        else
                        {
                            LevelManager.GotoLevelSceneTransition(specificSceneData, entrySide, transType, transTime);
                        }
                    }
                    //------------------------------------------

                    Vector2 entryOffset = LastChunk.RightEntryPoint - new Vector2(0, Player.HitBox.Bounds.Bottom);
                    entryOffset.X = 0;
                    LevelManager.TargetLevelScene.EntryOffset = entryOffset;
                }
                m_exit = true;
            }
        }

        /// <summary>
        /// Returns null when the current scene is not a LevelScene.
        /// </summary>
        public static Player GetPlayer()
        {
            LevelScene levelScene = SceneManager.CurrentScene as LevelScene;
            if (levelScene != null)
            {
                return levelScene.Player;
            }
            return null;
        }
        /// <summary>
        /// True only when every chunk reports all its enemies dead. This is also true when there
        /// are no chunks.
        /// </summary>
        public bool AllEnemiesDead()
        {
            for (int i = 0, c = m_chunkList.Count; i < c; ++i)
            {
                if(!m_chunkList[i].AllEnemiesDead())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each chunk toggles its own layers, so the layers do not change to a single shared state.
        /// </summary>
        public void ToggleTilesetLayersActive()
        {
            for(int i = 0, c = m_chunkList.Count; i < c; ++i)
            {
                m_chunkList[i].ToggleTilesetLayersActive();
            }
        }
        public void ToggleTilesetLayerActive(string _layerName)
        {
            for (int i = 0, c = m_chunkList.Count; i < c; ++i)
            {
                m_chunkList[i].ToggleTilesetLayerActive(_layerName);
            }
        }

        /// <summary>
        /// Sets the named layer to one state in every chunk.
        /// </summary>
        public void SetTilesetLayerActive(string _layerName, bool _active)
        {
            for (int i = 0, c = m_chunkList.Count; i < c; ++i)
            {
                m_chunkList[i].SetTilesetLayerActive(_layerName, _active);
            }
        }

        /// <summary>
        /// Returns the data of the first chunk whose bounds contain the player's position truncated
        /// to a point. Returns null when the player is outside every chunk. Player must already
        /// exist.
        /// </summary>
        public LevelChunkData GetCurrentChunkData()
        {
            for(int i = 0, c = m_chunkList.Count; i < c; i++)
            {
                LevelChunk chunk = m_chunkList[i];
                Rectangle bounds = chunk.Bounds;
                if(bounds.Contains(Player.Position.ToPoint()))
                {
                    return chunk.LevelChunkData;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as GetCurrentChunkData, but returns the chunk itself.
        /// </summary>
        public LevelChunk GetCurrentChunk()
        {
            for (int i = 0, c = m_chunkList.Count; i < c; i++)
            {
                LevelChunk chunk = m_chunkList[i];
                Rectangle bounds = chunk.Bounds;
                if (bounds.Contains(Player.Position.ToPoint()))
                {
                    return chunk;
                }
            }
            return null;
        }
    }
}
