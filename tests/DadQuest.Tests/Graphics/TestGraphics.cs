// A real graphics device for drawing tests (run under Xvfb without a display), and helpers to
// draw into a render target and read its pixels back.
using System;
using Dad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.Tests.Graphics
{
    internal static class TestGraphics
    {
        private static DadEngine s_engine;

        public static GraphicsDevice Device
        {
            get
            {
                if (s_engine == null)
                {
                    s_engine = new DadEngine(64, 64, 60);
                    s_engine.RunOneFrame();
                }
                return s_engine.GraphicsDevice;
            }
        }

        public static GameServiceContainer Services
        {
            get
            {
                GraphicsDevice device = Device;
                return s_engine.Services;
            }
        }

        public static Texture2D Texture(int _width, int _height, Func<int, int, Color> _pixel)
        {
            Color[] pixels = new Color[_width * _height];
            for (int y = 0; y < _height; y++)
            {
                for (int x = 0; x < _width; x++)
                    pixels[y * _width + x] = _pixel(x, y);
            }
            Texture2D texture = new Texture2D(Device, _width, _height);
            texture.SetData(pixels);
            return texture;
        }

        /// <summary>Draws with a plain SpriteBatch into a cleared target and returns its pixels.</summary>
        public static Color[,] Draw(int _width, int _height, Action<SpriteBatch> _draw)
        {
            return Capture(_width, _height, _spriteBatch =>
            {
                _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
                _draw(_spriteBatch);
                _spriteBatch.End();
            });
        }

        /// <summary>Hands a SpriteBatch that draws into a cleared target, for code that begins its own batches, and returns the target's pixels.</summary>
        public static Color[,] Capture(int _width, int _height, Action<SpriteBatch> _draw)
        {
            GraphicsDevice device = Device;
            using (RenderTarget2D target = new RenderTarget2D(device, _width, _height))
            using (SpriteBatch spriteBatch = new SpriteBatch(device))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                _draw(spriteBatch);
                device.SetRenderTarget(null);
                return Read(target);
            }
        }

        public static Color[,] Read(Texture2D _texture)
        {
            Color[] data = new Color[_texture.Width * _texture.Height];
            _texture.GetData(data);
            Color[,] pixels = new Color[_texture.Width, _texture.Height];
            for (int i = 0; i < data.Length; i++)
                pixels[i % _texture.Width, i / _texture.Width] = data[i];
            return pixels;
        }
    }
}
