// Sprite: a texture, or a rectangle of one, drawn as a Graphic.
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad.components
{
    /// <summary>
    /// Draws SourceRect of SourceTexture at WorldPos. An empty source rectangle means the whole
    /// texture. Changing SourceTexture keeps SourceRect as it is.
    /// </summary>
    public class Sprite : Graphic
    {
        protected Texture2D m_sourceTex;
        protected Rectangle m_sourceRect;

        public Sprite(Texture2D _texture) : this(_texture, Rectangle.Empty)
        {
        }

        public Sprite(Texture2D _texture, Rectangle _sourceRect)
        {
            m_sourceTex = _texture;
            m_sourceRect = _sourceRect.IsEmpty && _texture != null ? _texture.Bounds : _sourceRect;
        }

        public Texture2D SourceTexture
        {
            get { return m_sourceTex; }
            set { m_sourceTex = value; }
        }

        public virtual Rectangle SourceRect
        {
            get { return m_sourceRect; }
            set { m_sourceRect = value; }
        }

        public override int Width { get { return SourceRect.Width; } }
        public override int Height { get { return SourceRect.Height; } }
        public float HalfWidth { get { return Width / 2f; } }
        public float HalfHeight { get { return Height / 2f; } }
        public Vector2 Size { get { return new Vector2(Width, Height); } }

        /// <summary>The sprite's scale on X rounded to a whole number, at least 1.</summary>
        public float IntegerScale
        {
            get { return System.Math.Max(1f, (float)System.Math.Round(m_scale.X)); }
        }

        /// <summary>Puts the origin in the middle of the source rectangle.</summary>
        public void CenterOrigin()
        {
            m_origin = new Vector2(Width / 2f, Height / 2f);
        }

        /// <summary>
        /// A coroutine that jolts Offset by up to _magnitude on each axis every frame for
        /// _duration seconds, then puts it back.
        /// </summary>
        public IEnumerator ShakeFor(float _duration, Vector2 _magnitude)
        {
            Vector2 rest = m_offset;
            float elapsed = 0f;
            while (elapsed < _duration)
            {
                m_offset = rest + new Vector2(DadMath.RandomRange(-1f, 1f) * _magnitude.X, DadMath.RandomRange(-1f, 1f) * _magnitude.Y);
                yield return null;
                elapsed += Time.DeltaTime;
            }
            m_offset = rest;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            if (!Visible || m_sourceTex == null)
                return;
            _spriteBatch.Draw(m_sourceTex, WorldPos, SourceRect, DrawColor(Color), m_rotation, m_origin, m_scale, Flippage, 0f);
        }
    }
}
