using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>
    /// The game: a window of the given size, stepped at a fixed frame rate. Each frame reads input,
    /// runs coroutines and tweens and the current scene, then draws the scene into the screen
    /// buffer, passes that through the screen effects, and scales it to the window.
    /// </summary>
    public class DadEngine : Game
    {
        protected SpriteBatch m_spriteBatch;

        public static DadEngine Instance { get; private set; }
        public GraphicsDeviceManager Graphics { get; private set; }

        public DadEngine(int _width, int _height, int _frameRate)
        {
            Instance = this;
            Graphics = new GraphicsDeviceManager(this);
            Graphics.PreferredBackBufferWidth = _width;
            Graphics.PreferredBackBufferHeight = _height;
            Content.RootDirectory = "Content";
            IsFixedTimeStep = true;
            TargetElapsedTime = System.TimeSpan.FromSeconds(1.0 / _frameRate);
            Screen.Setup(this, _width, _height);
        }

        /// <summary>Steps the game this many times a second.</summary>
        public void SetTargetFrameRate(int _frameRate)
        {
            System.TimeSpan frame = System.TimeSpan.FromSeconds(1.0 / _frameRate);
            // A frame may not be longer than the longest step the game takes (half a second at
            // first), so a slow rate raises it.
            if (frame > MaxElapsedTime)
                MaxElapsedTime = frame;
            TargetElapsedTime = frame;
        }

        protected override void Initialize()
        {
            Screen.CreateBuffers();
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            RunFrame((float)gameTime.ElapsedGameTime.TotalSeconds, IsActive);
            base.Update(gameTime);
        }

        /// <summary>
        /// One frame of the game's logic: the clock, input, a pending scene switch, coroutines,
        /// sequences, tweens, screen effects, the scene, and audio.
        /// </summary>
        public static void RunFrame(float _seconds, bool _readInput)
        {
            Time.Step(_seconds);
            input.Input.Update(_readInput);
            SceneManager.SwitchScene();
            Coroutine.UpdateAll();
            Sequence.UpdateAll();
            tween.Tween.Update();
            EffectManager.Update();
            if (SceneManager.CurrentScene != null)
            {
                SceneManager.CurrentScene.ApplyChanges();
                SceneManager.CurrentScene.Update();
                SceneManager.CurrentScene.LateUpdate();
                SceneManager.CurrentScene.ApplyChanges();
            }
            Audio.Update();
        }

        protected override void Draw(GameTime gameTime)
        {
            Time.CountFrame(gameTime);
            GraphicsDevice.SetRenderTarget(Screen.ScreenBuffer);
            GraphicsDevice.Clear(Screen.BackColor);
            SceneManager.CurrentScene?.Render(m_spriteBatch);

            RenderTarget2D result = EffectManager.Apply(m_spriteBatch, Screen.ScreenBuffer);

            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointClamp, null, null);
            m_spriteBatch.Draw(result, GraphicsDevice.Viewport.Bounds, Color.White);
            m_spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
