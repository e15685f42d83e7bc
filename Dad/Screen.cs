/*
 * Holds the fixed-size drawing surface and the window it is scaled into, all reached through the
 * engine given to Setup. Setup must run before any other member is used. Width and Height are the
 * surface size, the window's back buffer may differ, and Scale gives the ratio between them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>
    /// The game's drawing surface: Width by Height pixels, drawn into ScreenBuffer and scaled to
    /// the window.
    /// </summary>
    public static class Screen
    {
        private static DadEngine s_engine;

        public static int Width { get; private set; }
        public static int Height { get; private set; }
        public static Vector2 Dimensions { get { return new Vector2(Width, Height); } }
        public static Color BackColor { get; set; } = Color.CornflowerBlue;
        public static RenderTarget2D ScreenBuffer { get; private set; }

        public static bool FullScreen { get { return s_engine.Graphics.IsFullScreen; } }

        public static bool BorderLess
        {
            get { return s_engine.Window.IsBorderless; }
            set { s_engine.Window.IsBorderless = value; }
        }

        /// <summary>How many window pixels one screen pixel takes.</summary>
        public static Vector2 Scale
        {
            // Back buffer size over screen size on each axis: a 1280x720 back buffer over a
            // 320x180 screen gives (4, 4).
            get
            {
                PresentationParameters parameters = s_engine.GraphicsDevice.PresentationParameters;
                return new Vector2((float)parameters.BackBufferWidth / Width, (float)parameters.BackBufferHeight / Height);
            }
        }

        internal static void Setup(DadEngine _engine, int _width, int _height)
        {
            s_engine = _engine;
            Width = _width;
            Height = _height;
        }

        internal static void CreateBuffers()
        {
            // The old target is disposed before it is replaced, and PreserveContents keeps its
            // pixels when other targets are bound in between.
            ScreenBuffer?.Dispose();
            ScreenBuffer = new RenderTarget2D(s_engine.GraphicsDevice, Width, Height, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents);
            EffectManager.ResizeBuffers();
        }

        /// <summary>Sets the window size; the screen keeps its size and is scaled to fit.</summary>
        public static void Resize(int _width, int _height)
        {
            // Only the back buffer changes; Width, Height and ScreenBuffer stay the same, so the
            // surface is stretched to the new size.
            s_engine.Graphics.PreferredBackBufferWidth = _width;
            s_engine.Graphics.PreferredBackBufferHeight = _height;
            s_engine.Graphics.ApplyChanges();
        }

        /// <summary>Sets the window and the screen to the same size.</summary>
        public static void ResizeWindow(int _width, int _height)
        {
            // Width and Height are set first so that CreateBuffers builds the target at the new
            // size.
            Width = _width;
            Height = _height;
            Resize(_width, _height);
            CreateBuffers();
        }

        public static void Center()
        {
            DisplayMode mode = s_engine.GraphicsDevice.Adapter.CurrentDisplayMode;
            PresentationParameters parameters = s_engine.GraphicsDevice.PresentationParameters;
            // Places the window at integer halves of the free space: a 1920x1080 display and a
            // 1280x720 window give (320, 180). A window larger than the display gets a negative
            // position.
            s_engine.Window.Position = new Point((mode.Width - parameters.BackBufferWidth) / 2, (mode.Height - parameters.BackBufferHeight) / 2);
        }

        public static void ActivateFullscreen()
        {
            // ApplyChanges runs only when the mode actually changes.
            if (!s_engine.Graphics.IsFullScreen)
            {
                s_engine.Graphics.IsFullScreen = true;
                s_engine.Graphics.ApplyChanges();
            }
        }

        public static void DeactivateFullscreen()
        {
            if (s_engine.Graphics.IsFullScreen)
            {
                s_engine.Graphics.IsFullScreen = false;
                s_engine.Graphics.ApplyChanges();
            }
        }

        public static void DeactivateBorderlessFullscreen()
        {
            // Borderless is cleared before leaving full screen.
            BorderLess = false;
            DeactivateFullscreen();
        }
    }
}
