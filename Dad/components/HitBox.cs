// An axis-aligned box collider, placed by an offset from its object's position.
using Microsoft.Xna.Framework;

namespace Dad.components
{
    /// <summary>A box whose top left is its object's position plus Offset.</summary>
    public class HitBox : Collider
    {
        /// <summary>
        /// Width and height in pixels as floats; the int Width and Height properties truncate, so
        /// 10.7 reads as 10.
        /// </summary>
        private Vector2 m_size;

        public HitBox(Vector2 _offset, Vector2 _size)
        {
            Reset(_offset, _size);
        }

        public HitBox(Vector2 _offset, int _width, int _height)
            : this(_offset, new Vector2(_width, _height))
        {
        }

        public HitBox(float _x, float _y, float _width, float _height)
            : this(new Vector2(_x, _y), new Vector2(_width, _height))
        {
        }

        public override Vector2 Size { get { return m_size; } }

        public int Width
        {
            get { return (int)m_size.X; }
            set { m_size.X = value; }
        }

        public int Height
        {
            get { return (int)m_size.Y; }
            set { m_size.Y = value; }
        }

        /// <summary>The centre of the box in the world.</summary>
        public Vector2 WorldPosCenter { get { return WorldPos + m_size / 2f; } }

        /// <summary>Places and sizes the box anew.</summary>
        public void Reset(Vector2 _offset, Vector2 _size)
        {
            // Every Reset overload and every constructor comes here to set the offset and size.
            Offset = _offset;
            m_size = _size;
        }

        public void Reset(float _x, float _y, float _width, float _height)
        {
            Reset(new Vector2(_x, _y), new Vector2(_width, _height));
        }

        public void Reset(Vector2 _offset, int _width, int _height)
        {
            Reset(_offset, new Vector2(_width, _height));
        }

        public void Reset(Rectangle _rectangle)
        {
            // The rectangle's location becomes the offset from the object, and its size becomes
            // the box size.
            Reset(_rectangle.Location.ToVector2(), _rectangle.Size.ToVector2());
        }

        internal override FloatRect GetWorldRect(Vector2 _offset)
        {
            // The world rectangle is WorldPos moved by _offset; GridCollider passes a shape offset
            // here to find the tiles a shape would cover.
            Vector2 position = WorldPos + _offset;
            return new FloatRect(position.X, position.Y, m_size.X, m_size.Y);
        }

        internal override bool OverlapsRect(Vector2 _offset, FloatRect _rect)
        {
            // For a box, its world rectangle is the exact shape, so a plain rectangle overlap is
            // enough, unlike the circle's nearest-point test.
            return GetWorldRect(_offset).Overlaps(_rect);
        }
    }
}
