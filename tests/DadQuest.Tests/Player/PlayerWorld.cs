// Test setup for the player: the game's content and data loaded as the game loads them, and a
// scene with a floor for a real Player to stand on, stepped frame by frame with chosen keys held.
using Dad;
using Dad.components;
using DadQuest.Data;
using DadQuest.src;
using DadQuest.src.inventory;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.Tests.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.Tests.Player
{
    internal static class PlayerWorld
    {
        public const float Frame = 1f / 60f;
        /// <summary>Top of the floor every scene gets; the dad's feet (y + 32) stand on it.</summary>
        public const float FloorY = 200f;

        private static bool s_loaded;

        /// <summary>Loads textures and data once, and resets flags, inventory and stats.</summary>
        public static void Load()
        {
            if (!s_loaded)
            {
                ContentManager content = new ContentManager(TestGraphics.Services, "Content");
                for (int i = 0; i < TextureClass.pathArray.Length; i++)
                    Assets.AddTexture2D(((TextureEnum)i).ToString(), content.Load<Texture2D>(TextureClass.pathArray[i].Split('.')[0]));
                for (int i = 0; i < FontClass.pathArray.Length; i++)
                    Assets.AddSpriteFont(((FontEnum)i).ToString(), content.Load<SpriteFont>(FontClass.pathArray[i].Split('.')[0]));
                DadGame.LoadAllJSONAssets();
                GameInput.Init();
                RenderLayerDefines.Init();
                s_loaded = true;
            }
            // Sounds are left out: the player's states only start them.
            Dad.Audio.Enabled = false;
            ThrowHeld = false;
            Flags.Init();
            Inventory.Init();
            PlayerManager.Init();
            DadStats.Init();
            ChildStats.Init();
        }

        /// <summary>A fresh scene with a wide floor, run for a frame so it is current.</summary>
        public static Scene NewScene()
        {
            Load();
            SceneManager.GotoScene(new Scene());
            // Two frames with the mouse where Run keeps it, so no mouse move left by another test
            // turns the dad's aim.
            Run(2);
            Scene scene = SceneManager.CurrentScene;
            scene.AddGameObject(Block(-2000, FloorY, 4000, 64, "solid"));
            return scene;
        }

        /// <summary>An object whose one hit box, on _layer, covers the given world rectangle.</summary>
        public static GameObject Block(float _x, float _y, float _width, float _height, string _layer)
        {
            GameObject block = new GameObject(new Vector2(_x, _y));
            HitBox box = block.AddComponent(new HitBox(0, 0, _width, _height));
            box.CollisionLayer = _layer;
            return block;
        }

        /// <summary>A player standing on the floor at _x, settled for a few frames.</summary>
        public static DadQuest.src.player.Player NewPlayer(Scene _scene, float _x = 0)
        {
            DadQuest.src.player.Player player = new DadQuest.src.player.Player();
            _scene.AddGameObject(player, new Vector2(_x, FloorY - 32));
            Run(5);
            return player;
        }

        /// <summary>Whether the left mouse button (throw) is held in the frames Run steps.</summary>
        public static bool ThrowHeld;

        public static void Run(int _frames, params Keys[] _held)
        {
            for (int i = 0; i < _frames; i++)
            {
                Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
                ButtonState left = ThrowHeld ? ButtonState.Pressed : ButtonState.Released;
                Dad.input.Input.Mouse.SetState(new MouseState(0, 0, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
                DadEngine.RunFrame(Frame, false);
            }
        }

        /// <summary>Runs until the player's state has the given name, or fails after _maxFrames.</summary>
        public static int RunUntil(DadQuest.src.player.Player _player, PlayerStateName _state, int _maxFrames, params Keys[] _held)
        {
            for (int i = 1; i <= _maxFrames; i++)
            {
                Run(1, _held);
                if (_player.CurrentState.Name == _state)
                    return i;
            }
            throw new Xunit.Sdk.XunitException("never reached " + _state + ", still " + _player.CurrentState.Name);
        }
    }
}
