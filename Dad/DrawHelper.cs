// DrawHelper: filled rectangles and outlines drawn with a one-pixel white texture.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    public static class DrawHelper
    {
        /// <summary>
        /// One cached texture serves every draw and is replaced only when needed.
        /// </summary>
        private static Texture2D s_whitePixel;

        /// <summary>A 1x1 white texture on the engine's graphics device.</summary>
        public static Texture2D WhitePixel
        {
            get { return GetWhitePixel(DadEngine.Instance.GraphicsDevice); }
        }

        internal static Texture2D GetWhitePixel(GraphicsDevice _device)
        {
            // A texture is tied to the device that created it. A disposed texture, or a request
            // for a different device, gets a fresh one, and only the latest device's texture is
            // kept.
            if (s_whitePixel == null || s_whitePixel.IsDisposed || s_whitePixel.GraphicsDevice != _device)
            {
                s_whitePixel = new Texture2D(_device, 1, 1);
                s_whitePixel.SetData(new[] { Color.White });
            }
            return s_whitePixel;
        }

        /// <summary>A straight-alpha colour, faded by _alpha, in the premultiplied form SpriteBatch blends.</summary>
        internal static Color Premultiply(Color _color, float _alpha = 1f)
        {
            // Alpha is clamped, so a fade factor outside 0 to 1 cannot raise the colour's own
            // alpha. Example: Color(255,0,0,128) with _alpha 0.5 gives a ≈ 0.251, so the result is
            // about (64,0,0,64).
            float a = _color.A / 255f * MathHelper.Clamp(_alpha, 0f, 1f);
            return new Color(_color.R / 255f * a, _color.G / 255f * a, _color.B / 255f * a, a);
        }

        public static void DrawRectangle(SpriteBatch _spriteBatch, Rectangle _rectangle, Color _color)
        {
            // Tinting the white pixel turns it into exactly the premultiplied colour. The batch's
            // own device is used, so the texture matches where it is drawn.
            _spriteBatch.Draw(GetWhitePixel(_spriteBatch.GraphicsDevice), _rectangle, Premultiply(_color));
        }

        /// <summary>An outline _thickness pixels wide, inside the rectangle.</summary>
        public static void DrawBorder(SpriteBatch _spriteBatch, Rectangle _rectangle, int _thickness, Color _color)
        {
            // Top and bottom strips span the full width; the side strips fit between them, so no
            // corner is drawn twice and translucent colours stay even. For a 10x10 rectangle with
            // thickness 2: rows 0-1 and 8-9, then sides over rows 2-7.
            DrawRectangle(_spriteBatch, new Rectangle(_rectangle.Left, _rectangle.Top, _rectangle.Width, _thickness), _color);
            DrawRectangle(_spriteBatch, new Rectangle(_rectangle.Left, _rectangle.Bottom - _thickness, _rectangle.Width, _thickness), _color);
            DrawRectangle(_spriteBatch, new Rectangle(_rectangle.Left, _rectangle.Top + _thickness, _thickness, _rectangle.Height - 2 * _thickness), _color);
            DrawRectangle(_spriteBatch, new Rectangle(_rectangle.Right - _thickness, _rectangle.Top + _thickness, _thickness, _rectangle.Height - 2 * _thickness), _color);
        }
    }
}
