/*
 * Extension helpers: a type test that includes the type itself, a null test on GameObject,
 * rectangle corners as vectors, and texture work. The texture methods copy every pixel into an
 * array with GetData. Scale then builds a new nearest-neighbour texture from that array. The two
 * trim methods find the span of columns or rows that hold any pixel with nonzero alpha. Their cost
 * grows with the texture's pixel count.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    public static class Extensions
    {
        public static bool IsTypeOrSubclass(this Type _type, Type _other)
        {
            // IsSubclassOf is false for the type itself, hence the equality test. It does not
            // cover implemented interfaces.
            return _type == _other || _type.IsSubclassOf(_other);
        }

        /// <summary>True when the reference is set; safe to call on null.</summary>
        public static bool IsNotNull(this GameObject _gameObject)
        {
            return _gameObject != null;
        }

        public static Vector2 TopLeft(this Rectangle _rectangle)
        {
            return new Vector2(_rectangle.Left, _rectangle.Top);
        }

        public static Vector2 TopRight(this Rectangle _rectangle)
        {
            // Right is X + Width, one past the last column. Rectangle(10,20,30,40) gives (40,20).
            return new Vector2(_rectangle.Right, _rectangle.Top);
        }

        /// <summary>A new texture, the given times as wide and high, each pixel repeated.</summary>
        public static Texture2D Scale(this Texture2D _texture, Vector2 _scale)
        {
            // Sizes are truncated and kept at least 1. For example, 3 px at scale 1.5 gives 4 px,
            // and 3 px at scale 0.1 gives 1 px.
            int width = Math.Max(1, (int)(_texture.Width * _scale.X));
            int height = Math.Max(1, (int)(_texture.Height * _scale.Y));
            Color[] source = new Color[_texture.Width * _texture.Height];
            _texture.GetData(source);
            Color[] scaled = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                // Each target pixel maps back by dividing by the scale. The Min keeps the source
                // index inside the texture. At scale 1.5 with 4 target columns, x=3 gives 3/1.5 =
                // 2, the last source column.
                int sourceY = Math.Min(_texture.Height - 1, (int)(y / _scale.Y));
                for (int x = 0; x < width; x++)
                {
                    int sourceX = Math.Min(_texture.Width - 1, (int)(x / _scale.X));
                    scaled[y * width + x] = source[sourceY * _texture.Width + sourceX];
                }
            }
            // The result is a new texture on the same device; the source is left unchanged.
            Texture2D result = new Texture2D(_texture.GraphicsDevice, width, height);
            result.SetData(scaled);
            return result;
        }

        /// <summary>The columns that hold any visible pixel, at the texture's full height.</summary>
        public static Rectangle CalculateTrimmedWidthRectangle(this Texture2D _texture)
        {
            Color[] pixels = new Color[_texture.Width * _texture.Height];
            _texture.GetData(pixels);
            // left starts past the last column and right before the first, so the first visible
            // pixel sets both. If right is still -1, no pixel had nonzero alpha.
            int left = _texture.Width, right = -1;
            for (int y = 0; y < _texture.Height; y++)
            {
                for (int x = 0; x < _texture.Width; x++)
                {
                    // Only fully transparent pixels are ignored; any nonzero alpha counts as
                    // visible.
                    if (pixels[y * _texture.Width + x].A == 0)
                        continue;
                    left = Math.Min(left, x);
                    right = Math.Max(right, x);
                }
            }
            // A wholly transparent texture gives its full bounds rather than an empty rectangle.
            if (right < 0)
                return new Rectangle(0, 0, _texture.Width, _texture.Height);
            // The width is inclusive: columns 3 to 7 give width 5.
            return new Rectangle(left, 0, right - left + 1, _texture.Height);
        }

        /// <summary>The rows that hold any visible pixel, at the texture's full width.</summary>
        public static Rectangle CalculateTrimmedHeightRectangle(this Texture2D _texture)
        {
            Color[] pixels = new Color[_texture.Width * _texture.Height];
            _texture.GetData(pixels);
            // Same scheme as the width version, over rows: top and bottom start outside, and
            // bottom stays -1 when nothing is visible.
            int top = _texture.Height, bottom = -1;
            for (int y = 0; y < _texture.Height; y++)
            {
                for (int x = 0; x < _texture.Width; x++)
                {
                    if (pixels[y * _texture.Width + x].A == 0)
                        continue;
                    top = Math.Min(top, y);
                    bottom = Math.Max(bottom, y);
                }
            }
            if (bottom < 0)
                return new Rectangle(0, 0, _texture.Width, _texture.Height);
            // Inclusive height: rows 2 to 9 give height 8.
            return new Rectangle(0, top, _texture.Width, bottom - top + 1);
        }
    }
}
