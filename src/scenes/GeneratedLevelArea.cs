/*
 * Runs a scene built around a single level chunk whose JSON comes either from an asset or from a
 * file on disk. Init turns that JSON into a LevelChunk, gives its objects spawn data the way a
 * level does, then adds parallax backgrounds, the HUD and the level menus. Update handles debug
 * keys, and LateUpdate moves the camera toward the object named "player" and snaps it to whole
 * pixels.
 */
using System.IO;
using System.Drawing;
using System;

using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DadQuest.src.levelgeneration;
using Dad.input;


namespace DadQuest.src.scenes {
    public class GeneratedLevelArea : DQScene {
        private string m_chunkJSON;

        public GeneratedLevelArea(JsonEnum _chunkName) {
            m_chunkJSON = Assets.GetJSON(_chunkName);
        }

        /// <summary>
        /// Converts the path to a system path and reads the whole file as the chunk's JSON text.
        /// </summary>
        public GeneratedLevelArea(string _chunkPath) {
            _chunkPath = Files.SystemPath(_chunkPath);
            using (StreamReader st = File.OpenText(_chunkPath)) {
                if (st == null) { throw new FileLoadException("Chunk JSON File not found"); }
                m_chunkJSON = st.ReadToEnd();
            }
        }

        public override void Init() {
            base.Init();
            Dad.Screen.BackColor = Microsoft.Xna.Framework.Color.White;
            Input.Mouse.IsVisible = true;

            LevelChunk chunk = new LevelChunk(m_chunkJSON);
            // Its objects get their state, tags, connections and kept data as in a level.
            LevelChunkData chunkData = chunk.LevelChunkData;
            chunk.SpawnData = new PersistentSpawnData(null, null, chunkData, 0);
            // The spawn data is filled in before HandleObjectInitialization, so the chunk's
            // objects are set up from it.
            chunk.SpawnData.GeneratedPersistentData(ref chunkData);
            chunk.HandleObjectInitialization();
            AddGameObject(chunk);

            // Camera position and bounds setup
            MainCamera.Origin = Screen.Dimensions/2f;
            MainCamera.ConstraintBounds = new RectangleF(0, 0, 200 * 32, chunk.LevelChunkData.Properties.Height);

            // Background setup
            #region Background Setup
            // Mountains
            AddBackground(TextureEnum.Background_Forest_Parallax1, new Vector2(-Screen.Width /2, 64), 1000, new Vector2(0.4f, 0.4f), 4);
            // The three mountain layers use parallax factors of 0.4, 0.3 and 0.1 on render layers
            // 1000, 1100 and 1200, so farther layers move less. Each repeats its texture four
            // times side by side.
            AddBackground(TextureEnum.Background_Forest_Parallax2, new Vector2(-Screen.Width /2, -64), 1100, new Vector2(0.3f, 0.3f), 4);
            AddBackground(TextureEnum.Background_Forest_Parallax3, new Vector2(-Screen.Width /2, -72), 1200, new Vector2(0.1f, 0.1f), 4);

            // Sky
            AddBackground(TextureEnum.Background_Forest_Sky, -Screen.Dimensions / 2, 2000, Vector2.Zero);
            #endregion

            // HUD setup
            AddGameObject(new src.hud.Hud());
            AddGameObject(new src.hud.InventoryMenu());
            // The menus a level has for picking up, giving and levelling up.
            AddGameObject(new src.hud.ItemPickupMenu());
            AddGameObject(new src.hud.InventoryPopup());
            AddGameObject(new src.hud.ChildLevelUpMenu());
        }

        /// <summary>
        /// Builds one object on the given render layer holding _loopNum copies of the texture laid
        /// end to end, each offset by the texture width. Four copies of a 512-wide texture get
        /// offsets 0, 512, 1024 and 1536; the default of 1 gives a single sprite.
        /// </summary>
        public GameObject AddBackground(TextureEnum _texEnum, Vector2 _position, int _renderLayer, Vector2 _parallax, int _loopNum = 1) {
            GameObject bg = new GameObject();
            bg.RenderLayer = _renderLayer;
            bg.RenderSetting.Parallax = _parallax;
            Texture2D tex = Assets.GetTexture2D(_texEnum);

            for (int i = 0; i < _loopNum; i++) {
                Sprite sprite = new Sprite(tex);
                sprite.Offset = Vector2.UnitX * (i * tex.Width);
                bg.AddComponent(sprite);
            }
            AddGameObject(bg, _position);
            return bg;
        }

        public override void Update() {
            base.Update();

            // Escape returns to the main menu's game selection with a 0.25 fade to white.
            if (Input.Keyboard.Pressed(Keys.Escape)) {
                SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.GameSelection), TransitionEffect.FadeToWhite, 0.25f);
            }

            if (Input.Keyboard.Pressed(Keys.D0)) {
                Debug.DebugDraw = !Debug.DebugDraw;
            }

            // Holding left Ctrl and pressing 1 opens the level editor on a fixed chunk name.
            if ((Input.Keyboard.Check(Keys.LeftControl)) && Input.Keyboard.Pressed(Keys.D1)) {
                SceneManager.GotoScene(new LevelEditorScene("Chunk_PlayerTestArea"));
                
            }

            // Left halves and Right doubles the time scale, with no floor or cap; three Left
            // presses starting from 1 give 0.125.
            if (Input.Keyboard.Pressed(Keys.Left)) {
                Time.TimeScale /= 2f;
                System.Console.WriteLine("Timescale: "+Time.TimeScale);
            }
            if (Input.Keyboard.Pressed(Keys.Right)) {
                Time.TimeScale *= 2f;
                System.Console.WriteLine("Timescale: "+Time.TimeScale);
            }
        }

        public override void LateUpdate() {
            base.LateUpdate();

            // Each frame the camera moves 10 × DeltaTime of the way toward the player; at 60
            // frames per second that is about a sixth of the gap.
            MainCamera.Position = Vector2.Lerp(MainCamera.Position, GetInstance("player").Position, 10 * Time.DeltaTime);
            // Rounding keeps the camera on whole pixels, and the next frame's lerp starts from
            // this rounded position.
            MainCamera.Position = new Vector2((float) Math.Round(MainCamera.Position.X), (float) Math.Round(MainCamera.Position.Y));

            // Debug stuff
            if (Input.Keyboard.Check(Keys.LeftControl)) {
                // While left Ctrl is held, the change in the scroll wheel value divided by 64 is
                // added to the zoom.
                MainCamera.Zoom += (Input.Mouse.ScrollWheelValue - Input.Mouse.ScrollWheelValueOld) / 64;
                if (Input.Mouse.ScrollWheelValue != Input.Mouse.ScrollWheelValueOld) {
                    System.Console.WriteLine("Camera zoom: "+MainCamera.Zoom);
                }
            }
        }
    }
}
