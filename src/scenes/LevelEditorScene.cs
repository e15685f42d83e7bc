/*
 * Level editor scene. Init builds the editor: input manager, tile map, property window, task bar,
 * list windows and layer tool windows, placed in screen pixels with fixed render layers. PostInit
 * then loads the first chunk from JSON. Update handles keyboard shortcuts for leaving the editor,
 * loading, saving, debug drawing and moving layers. LoadScene finds a chunk file, falling back to
 * a recursive search by file name, and records its subfolder in the property window. Save later
 * writes back to that subfolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dad;
using Dad.input;
using DadQuest.src.leveleditor;
using DadQuest.src.leveleditor.objects;
using System.IO;
using DadQuest.src.leveleditor.windows;
using Microsoft.Xna.Framework;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;

namespace DadQuest.src.scenes
{
    public class LevelEditorScene : DQScene
    {
        /// <summary>
        /// Created in Init and passed to the map, so map layers can register as input targets.
        /// </summary>
        LEInputManager m_inputManager;
        LEMap m_map;
        LELayerManagerWindow m_layerManagerWindow;
        LEObjectInstanceWindow m_objectInstanceWindow;
        LEMapPropertyWindow m_mapPropertyWindow;

        /// <summary>
        /// Top-left anchor for the tool windows, just below the map property window.
        /// </summary>
        Vector2 m_defaultWindowPosition;

        /// <summary>
        /// Chunk name without extension, loaded in PostInit from the levelchunks folder.
        /// </summary>
        string m_initialChunk;

        public LEObjectInstanceWindow ObjectInstanceWindow { get { return m_objectInstanceWindow; } }

        /// <summary>
        /// New member for the Level Editor scene.
        /// </summary>
        /// <param name="_initialChunk">Initial chunk to be loaded into the scene.</param>
        public LevelEditorScene(string _initialChunk = "DefaultChunk")
        {
            m_initialChunk = _initialChunk;

        }

        /// <summary>
        /// Uses the enum member's name as the chunk file name.
        /// </summary>
        public LevelEditorScene(JsonEnum _initialChunk)
        {
            m_initialChunk = _initialChunk.ToString();
        }

        public override void GameObjectAdded(GameObject _gameObject)
        {
            base.GameObjectAdded(_gameObject);
        }

        public override void End()
        {
            base.End();

            // Restores the normal cursor when leaving the editor.
            LevelEditor.SetCursor(LevelEditor.CursorType.Default);
        }

        public override void Init()
        {
            base.Init();


            // Centres the window after the resize that GotoLevelEditor does before the transition.
            Screen.Center();


            PoolManager.CreatePool("LevelEditor");
            
            // The ScrollEntry pool may still exist from an earlier visit, so it is created only
            // when missing.
            if(!PoolManager.CheckIfPoolExists("ScrollEntry"))
            {
                PoolManager.CreatePool("ScrollEntry");
            }

            // Fills the pool with 15 scroll button entries up front.
            PoolManager.GetPool("ScrollEntry").CreateObjectPool<LEScrollButtonEntry>(15);

            Screen.BackColor = Color.LightSlateGray;
            // The system mouse is hidden and the game's own cursor is shown in its place.
            Input.Mouse.IsVisible = false;
            DadGame.CursorVisible = true;

            GameObject inputManagerObj = new GameObject();

            // Command stack of size 100, handed to the input manager.
            inputManagerObj.AddComponent(m_inputManager = new LEInputManager(new CommandStack(100)));

            AddGameObject(inputManagerObj);

            // Maps are 32 by 32 tiles, each tile 16 wide and 10 high.
            Point tileSize = new Point(16, 10);
            Point mapSize = new Point(32, 32);

            GameObject mapObj = new GameObject();
            mapObj.AddComponent(m_map = new LEMap(m_inputManager, tileSize.X, tileSize.Y, mapSize.X, mapSize.Y));
            // Render layer 100 puts the map behind the editor windows, which all use negative
            // layers.
            mapObj.RenderLayer = 100;
            AddGameObject(mapObj);

            // Full screen width and 64 high; the other windows are laid out below its height.
            m_mapPropertyWindow = new LEMapPropertyWindow(m_map, Screen.Width, 64);
            m_mapPropertyWindow.RenderLayer = -100;
            AddGameObject(m_mapPropertyWindow);

            LETaskBar taskBar = new LETaskBar(new Point(Screen.Width, 28));
            taskBar.RenderLayer = -100;
            taskBar.RenderSetting.Type = RenderSettingType.screenSpace;
            // The 28-pixel task bar sits along the bottom edge in screen space.
            AddGameObject(taskBar, new Vector2(0, Screen.Height - 28));

            m_defaultWindowPosition = new Vector2(8, m_mapPropertyWindow.Window.Height + 8);

            // ========================
            // CREATE WINDOWS
            // ========================

            int windowWidth = (int)(Screen.Width * .2f);

            // Chunk list window: 20% of screen width, a quarter of its height, right-aligned just
            // below the property window.
            LEChunkListWindow chunkListWindow = new LEChunkListWindow(m_mapPropertyWindow, windowWidth, (int)(Screen.Height * .25));

            chunkListWindow.RenderLayer = -103;

            AddGameObject(chunkListWindow, new Vector2(Screen.Width - windowWidth, m_mapPropertyWindow.Window.Height + 2));
            // The property window keeps a reference to the chunk list window.
            m_mapPropertyWindow.ChunkListWindow = chunkListWindow;


            LERegionListWindow regionListWindow = new LERegionListWindow(m_mapPropertyWindow, 160, (int)(Screen.Height * .25));
            regionListWindow.RenderLayer = -101;
            // Region list window: 160 wide, placed directly left of the chunk list window with a
            // 2-pixel gap.
            AddGameObject(regionListWindow, chunkListWindow.Position + new Vector2(-regionListWindow.Window.Width - 2, 0));

            
            // ========================


            m_layerManagerWindow = CreateLayerManagerWindow(new Vector2(Screen.Width - windowWidth - 3, m_mapPropertyWindow.Window.Height + chunkListWindow.Window.Height + 4), new Point(windowWidth, (int)(Screen.Height * .25f)), -150);

            // ======================
            // Create specialized windows

            LETilesetWindow tilesetWindow = CreateTilesetWindow(m_defaultWindowPosition, -200);
            // The tileset window is registered as the control window for tileset layers.
            m_layerManagerWindow.AddLayerControlWindow(LEMapLayerType.Tileset, tilesetWindow);
            
            PrefabListWindow objectPrefabWindow = CreateObjectWindow(m_defaultWindowPosition, new Point(192, 256), -110);
            // Object layers get the prefab list as their control window.
            m_layerManagerWindow.AddLayerControlWindow(LEMapLayerType.Object, objectPrefabWindow);

            // Placed just below the layer manager window, same width, 30% of screen height.
            m_objectInstanceWindow = CreateObjectInstanceWindow(m_layerManagerWindow.Position + new Vector2(0, m_layerManagerWindow.Window.Height + 8), new Point(m_layerManagerWindow.Window.Width, (int)(Screen.Height * .3f)), -200);

            // The prefab list is given the instance window.
            objectPrefabWindow.ObjectInstanceWindow = m_objectInstanceWindow;

            // Starts 256 pixels below the default position, under the prefab list, which is also
            // 256 high.
            LEDecoratorWindow decorationWindow = CreateDecoratorWindow(m_defaultWindowPosition + Vector2.UnitY * 256, -200);
            decorationWindow.LoadTilesetOptions(LevelEditor.GetDecoratorTextures());

            m_layerManagerWindow.AddLayerControlWindow(LEMapLayerType.Decoration, decorationWindow);

            // ======================

            LEMouseLabel mouseLabel = new LEMouseLabel(m_map);
            // Render layer -200 puts the mouse label in the same layer as the front tool windows.
            mouseLabel.RenderLayer = -200;
            AddGameObject(mouseLabel);

        }

        public override void PostInit()
        {
            base.PostInit();

            // Loading waits until PostInit, after Init has created the map and windows that
            // LoadScene uses.
            LoadScene("Content\\Assets\\json\\levelchunks\\" + m_initialChunk);
        }

        public void LoadObjectPrefabs(PrefabListWindow _objectPrefabWindow)
        {
            // Adds one entry per prefab, both to the window and to the scene so it updates and
            // renders.
            for(int i = 0; i < LevelEditor.GetAllPrefabs().Count; ++i)
            {
                LEObjectPrefabEntry entry = new LEObjectPrefabEntry(LevelEditor.GetAllPrefabs()[i]);
                
                _objectPrefabWindow.AddEntry(entry);
                AddGameObject(entry);
            }
        }

        public void DeleteLayer(LELayer _layer)
        {
            // Takes the layer out of the map, the scene and the layer manager list.
            m_map.RemoveLayer(_layer);
            RemoveGameObject(_layer.GameObject);
            m_layerManagerWindow.RemoveEntry(m_layerManagerWindow.GetLayerEntry(_layer));
        }

        public void AddLayerEntry(LELayer _layer)
        {
            // Render layer equals the number of entries before this one, so the first layer gets
            // 0, the second 1, and so on.
            LELayerEntry layerEntry = new LELayerEntry(_layer);

            // Set the layer's render layer to its position in the layer list.
            _layer.GameObject.RenderLayer = m_layerManagerWindow.LayerEntries.Count;

            m_layerManagerWindow.AddEntry(layerEntry);
            AddGameObject(layerEntry);
        }

        public void AddTilesetLayer(string _name)
        {
            // Create the layer object
            GameObject tilemapLayerObj = m_map.CreateTilemapLayer(_name);
            
            // The tilemap component is taken from the new layer object so it can be added to the
            // map and registered for input.
            LETilemapLayer tilemap = tilemapLayerObj.GetComponent<LETilemapLayer>();

            // Add the layer to the map
            m_map.AddLayer(tilemap);

            // register the newly-instantiated layer with the InputManager as a UI element so brushes can be placed.
            m_inputManager.RegisterUI(tilemap);

            // Add the game object for the layer to the scene for updating and rendering.
            AddGameObject(tilemapLayerObj);

        }

        public void AddObjectLayer(string _name)
        {
            // Same steps as AddTilesetLayer, and also adds a layer-list entry whose render layer
            // is its position in the list.
            GameObject objectHolderObj = m_map.CreateObjectLayer(_name);

            LEObjectLayer objectHolder = objectHolderObj.GetComponent<LEObjectLayer>();

            m_map.AddLayer(objectHolder);

            m_inputManager.RegisterUI(objectHolder);

            AddGameObject(objectHolderObj);
            AddLayerEntry(objectHolder);
        }

        public LETilesetWindow CreateTilesetWindow(Vector2 _position, int _renderLayer)
        {
            LETilesetWindow window = new LETilesetWindow(Assets.GetTexture2D(TextureEnum.Tileset_Forest_Ground));
            window.RenderLayer = _renderLayer;
            window.RenderSetting.Type = RenderSettingType.screenSpace;
            AddGameObject(window, _position);

            // The tileset list sits directly below the tileset window, same width, 320 high, in
            // the same render layer.
            LETilesetListWindow tilesetListWindow = CreateTilesetListWindow(window, window.Position + new Vector2(0, window.Window.Height), new Point(window.Window.Width, 320), _renderLayer);

            window.SetListWindow(tilesetListWindow);
            // Starts closed.
            window.SetOpen(false);

            return window;
        }

        

        public LEDecoratorWindow CreateDecoratorWindow(Vector2 _position, int _renderLayer)
        {
            // Starts with the underworld ground texture; Init then loads the decorator texture
            // options.
            LEDecoratorWindow window = new LEDecoratorWindow(TextureEnum.Tileset_Underworld_Ground);
            window.RenderLayer = _renderLayer;
            window.RenderSetting.Type = RenderSettingType.screenSpace;

            AddGameObject(window, _position);

            return window;
        }

        public LEObjectInstanceWindow CreateObjectInstanceWindow(Vector2 _position, Point _size, int _renderLayer)
        {
            LEObjectInstanceWindow window = new LEObjectInstanceWindow(_size.X, _size.Y);
            window.RenderLayer = _renderLayer;
            window.RenderSetting.Type = RenderSettingType.screenSpace;
            AddGameObject(window, _position);

            // State list: 192x256, placed 192 pixels left of the instance window so their edges
            // meet. It always uses render layer -210, whatever _renderLayer is.
            LEStateListWindow stateListWindow = CreateStateListWindow(window, window.Position + new Vector2(-192, 0), new Point(192, 256), -210);
            window.SetStateListWindow(stateListWindow);

            window.SetOpen(false);
            return window;
        }

        public LEStateListWindow CreateStateListWindow(LEObjectInstanceWindow _objectWindow, Vector2 _position, Point _size, int _renderLayer)
        {
            LEStateListWindow window = new LEStateListWindow(_objectWindow, _size.X, _size.Y);
            window.RenderLayer = _renderLayer;
            AddGameObject(window, _position);

            return window;
        }

        public LETilesetListWindow CreateTilesetListWindow(LETilesetWindow _tilesetWindow, Vector2 _position, Point _size, int _renderLayer)
        {
            LETilesetListWindow window = new LETilesetListWindow(_tilesetWindow, _size.X, _size.Y);
            window.RenderLayer = _renderLayer;
            AddGameObject(window, _position);

            return window;
        }

        public LELayerManagerWindow CreateLayerManagerWindow(Vector2 _position, Point _size, int _renderLayer)
        {
            LELayerManagerWindow window = new LELayerManagerWindow(m_map, _size.X, _size.Y);
            // The window is given the name "LayerManagerWindow".
            window.Name = "LayerManagerWindow";
            window.RenderLayer = _renderLayer;
            AddGameObject(window, _position);

            return window;
        }

        public PrefabListWindow CreateObjectWindow(Vector2 _position, Point _size, int _renderLayer)
        {
            // Prefabs are loaded before the window is closed, so the list is full when it is first
            // opened.
            PrefabListWindow window = new PrefabListWindow(_size.X, _size.Y);
            window.RenderLayer = _renderLayer;

            AddGameObject(window, _position);

            // Load all available object prefabs from file.
            LoadObjectPrefabs(window);

            // close the window
            window.SetOpen(false);

            return window;
        }

        

        public override void Update()
        {
            base.Update();

            // Escape leaves the editor. In fullscreen it switches from borderless to regular
            // fullscreen. Otherwise it restores a bordered, centred 800x450 window. Then it fades
            // to white over 0.25 s to game selection. Update carries on for the rest of this
            // frame.
            if(Input.Keyboard.Pressed(Keys.Escape))
            {
                if(DadEngine.Instance.Graphics.IsFullScreen)
                {
                    Screen.DeactivateBorderlessFullscreen();
                    Screen.ActivateFullscreen();
                }
                else
                {
                    Screen.ResizeWindow(800, 450);
                    Screen.BorderLess = false;
                    Screen.Center();
                }

                SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.GameSelection), TransitionEffect.FadeToWhite, .25f, true);
            }

            if(Input.Keyboard.Check(Keys.LeftControl))
            {
                if(Input.Keyboard.Pressed(Keys.N))
                {
                    // Ctrl+N reloads the default chunk.
                    LoadScene("Content\\Assets\\json\\levelchunks\\DefaultChunk");
                }

                if(Input.Keyboard.Pressed(Keys.L))
                {
                    m_mapPropertyWindow.LoadMap();
                }

                if(Input.Keyboard.Pressed(Keys.D1))
                {

                    // Ctrl+1 jumps straight to a generated test level, with no transition.
                    SceneManager.GotoScene(new GeneratedLevelArea("Content\\Assets\\json\\levelchunks\\Chunk_PlayerTestArea.JSON"));

                }

                // With Shift, arrows move all layers; without it, only the selected ones. The
                // else-if chain handles at most one arrow per frame, and Up is -1 because y grows
                // downward.
                if(Input.Keyboard.Check(Keys.LeftShift))
                {
                    if(Input.Keyboard.Pressed(Keys.Right))
                    {
                        m_map.OffsetAllLayers(1, 0);
                    }
                    else if(Input.Keyboard.Pressed(Keys.Left))
                    {
                        m_map.OffsetAllLayers(-1, 0);
                    }
                    else if(Input.Keyboard.Pressed(Keys.Up))
                    {
                        m_map.OffsetAllLayers(0, -1);
                    }
                    else if(Input.Keyboard.Pressed(Keys.Down))
                    {
                        m_map.OffsetAllLayers(0, 1);
                    }
                }
                else if(Input.Keyboard.Pressed(Keys.Right))
                {
                    m_map.OffsetSelectedLayers(1, 0);
                }
                else if(Input.Keyboard.Pressed(Keys.Left))
                {
                    m_map.OffsetSelectedLayers(-1, 0);
                }
                else if(Input.Keyboard.Pressed(Keys.Up))
                {
                    m_map.OffsetSelectedLayers(0, -1);
                }
                else if(Input.Keyboard.Pressed(Keys.Down))
                {
                    m_map.OffsetSelectedLayers(0, 1);
                }

                if(Input.Keyboard.Pressed(Keys.D0))
                {
                    // Ctrl+0 turns debug drawing on or off.
                    Debug.DebugDraw = !Debug.DebugDraw;
                }

                if(Input.Keyboard.Pressed(Keys.S))
                {
                    // An empty directory resolves to the levelchunks folder itself. A missing
                    // folder logs a message and returns from Update before saving.
                    if(!Directory.Exists(Files.SystemPath("Content\\Assets\\json\\levelchunks\\" + m_mapPropertyWindow.GetDirectory())))
                    {
                        Console.WriteLine("Level Editor : Failed to save to specified directory \"" + m_mapPropertyWindow.GetDirectory() + "\".Did not save.");
                        return;
                    }

                    string fileName;

                    // Directory "forest" with chunk name "Cave1" saves to
                    // levelchunks\forest\Cave1.JSON; an empty directory gives
                    // levelchunks\Cave1.JSON.
                    if(m_mapPropertyWindow.GetDirectory() != null && m_mapPropertyWindow.GetDirectory() != "")
                    {
                        fileName = "Content\\Assets\\json\\levelchunks\\" + m_mapPropertyWindow.GetDirectory() + "\\" + m_map.ChunkProperties.Name + ".JSON";
                    }
                    else
                    {
                        fileName = "Content\\Assets\\json\\levelchunks\\" + m_map.ChunkProperties.Name + ".JSON";
                    }

                    SaveScene(fileName);

                    Console.WriteLine("Level Editor : Saved chunk to \"" + fileName + "\"");
                }

            }
        }

        public void LoadScene(string _fileName)
        {
            // _fileName has no extension; ".JSON" is appended here.
            _fileName = Files.SystemPath(_fileName);
            // Add file extension
            string filePath = _fileName + ".JSON";
            string searchName = Path.GetFileName(filePath);

            // Display search name to debug output
            Console.WriteLine("LevelEditor : Search file name : " + searchName);

            // Check if file name was an exact match
            if(!File.Exists(filePath))
            {
                Console.WriteLine("LevelEditor : Failed to load chunk " + _fileName);
                Console.WriteLine("Performing secondary chunk search");

                // If it's not an exact match - perform a secondary search for the chunk name given
                string[] chunkPaths = Directory.GetFiles(Files.SystemPath("Content\\Assets\\json\\levelchunks\\chunks\\"), "*.json", new EnumerationOptions { RecurseSubdirectories = true, MatchCasing = MatchCasing.CaseInsensitive });

                // Iterate over each chunk path found
                for(int i = 0; i <chunkPaths.Length; ++i)
                {
                    // Extract the file name of the chunk
                    string chunkName = Path.GetFileName(chunkPaths[i]);

                    // Compare it to the search string
                    if(searchName == chunkName)
                    {
                        // If it matches- interpret it as the correct filypath.
                        filePath = chunkPaths[i];
                        Console.WriteLine("Found Chunk Name Match for " + chunkName);
                        break; // Break the loop. 
                    }
                }
            }

            // If there was no match - display debug error message
            if(!File.Exists(filePath))
            {
                // Neither the direct path nor the search found a file, so the map is left as it
                // was.
                Console.WriteLine("LevelEditor : Failed to load chunk " + filePath);
                return;
            }

            Console.WriteLine("LevelEditor : Loading Chunk from path " + filePath);

            using (StreamReader sr = File.OpenText(filePath))
            {
                if(sr == null)
                {
                    Console.WriteLine("LevelEditor : Failed to load chunk " + _fileName);
                    return;
                }

                // Loads the chunk into the existing map.
                LevelChunkData data = (LevelChunkData)new JsonSerializer().Deserialize(sr, typeof(LevelChunkData));

                m_map.Load(data);

                string folder = filePath;
                
                // Removes as many leading characters as the levelchunks prefix has. For
                // levelchunks\chunks\forest\Cave1.JSON this leaves chunks\forest\Cave1.JSON.
                folder = folder.Remove(0, "Content\\Assets\\json\\levelchunks\\".Length);

                string[] folders = folder.Split('\\', '/');

                folder = "";

                // Joins all segments but the last (the file name) with backslashes, giving
                // "chunks\forest". A file directly in levelchunks gives "".
                for(int i = 0; i < folders.Length - 1; ++i)
                {
                    folder += folders[i];
                    if(i < folders.Length - 2)
                    {
                        folder += "\\";
                    }
                }

                // Saving with Ctrl+S uses this directory, so the chunk is written back to the
                // folder it came from.
                m_mapPropertyWindow.SetDirectory(folder);

                Console.WriteLine("folder: " + folder);
            }
        }

        public void SaveScene(string _fileName)
        {
            _fileName = Files.SystemPath(_fileName);
            
            // FileMode.Create replaces any existing file of that name.
            using (FileStream fileStream = File.Open(_fileName, FileMode.Create))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream))
                {
                    using (JsonWriter jsonWriter = new JsonTextWriter(streamWriter))
                    {
                        // Writes indented JSON of the map data; the nested usings flush and close
                        // the writers in turn.
                        jsonWriter.Formatting = Formatting.Indented;

                        JsonSerializer serializer = new JsonSerializer();

                        serializer.Serialize(jsonWriter, m_map.Serialize());
                    }
                }
            }
        }
    }
}
