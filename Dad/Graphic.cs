// Graphic: the base of the components that draw something at their object's position.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>
    /// A component drawn at WorldPos: its object's position plus Offset (or Offset alone when
    /// Relative is off), turned about Origin by Rotation, sized by Scale and tinted by Color.
    /// Colours are straight (not premultiplied); Alpha fades the whole graphic.
    /// </summary>
    public class Graphic : Component
    {
        protected Vector2 m_offset;
        protected Vector2 m_origin;
        protected Vector2 m_scale = Vector2.One;
        protected float m_rotation;

        /// <summary>Tint; a field so that single channels can be set (Color.A = ...).</summary>
        public Color Color = Color.White;
        public float Alpha = 1f;
        public SpriteEffects Flippage = SpriteEffects.None;
        /// <summary>When off, Offset is a world position of its own.</summary>
        public bool Relative = true;

        private tween.Tween m_tween;
        /// <summary>Starts tweens of this graphic's properties by name (see Tween.TweenTo).</summary>
        public tween.Tween Tween { get { return m_tween ?? (m_tween = new tween.Tween(this)); } }

        public virtual bool Visible { get; set; } = true;

        public Vector2 Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        /// <summary>The point, in unscaled pixels of the graphic, that sits on WorldPos.</summary>
        public Vector2 Origin
        {
            get { return m_origin; }
            set { m_origin = value; }
        }

        public Vector2 Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        /// <summary>Rotation in radians.</summary>
        public float Rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; }
        }

        public Vector2 WorldPos
        {
            get
            {
                if (!Relative || GameObject == null)
                    return m_offset;
                return GameObject.Position + m_offset;
            }
        }

        /// <summary>Unscaled size in pixels.</summary>
        public virtual int Width { get { return 0; } }
        public virtual int Height { get { return 0; } }

        public float ScaledWidth { get { return Width * m_scale.X; } }
        public float ScaledHeight { get { return Height * m_scale.Y; } }
        public Vector2 ScaledSize { get { return new Vector2(ScaledWidth, ScaledHeight); } }

        public void Rotate(float _radians)
        {
            m_rotation += _radians;
        }

        /// <summary>The colour to hand to a SpriteBatch drawing in premultiplied alpha.</summary>
        protected Color DrawColor(Color _color)
        {
            return DrawHelper.Premultiply(_color, Alpha);
        }
    }
}
