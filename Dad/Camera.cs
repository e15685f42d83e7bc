using Microsoft.Xna.Framework;

namespace Dad
{
    /// <summary>
    /// Looks at Position, which is drawn at Origin on the screen, scaled by Zoom. Where
    /// MinPosition and MaxPosition are set, the view is kept inside them.
    /// </summary>
    public class Camera
    {
        private const float Unbounded = 1e7f;
        private Vector2 m_position;

        public Vector2 Origin;
        public float Zoom = 1f;
        public Vector2 MinPosition = new Vector2(-Unbounded);
        public Vector2 MaxPosition = new Vector2(Unbounded);
        /// <summary>Offset added for one frame at a time by camera shakes.</summary>
        public Vector2 ShakeOffset;

        public Vector2 Position
        {
            get { return m_position; }
            set { m_position = Clamp(value); }
        }

        /// <summary>The world area this camera sees.</summary>
        public Rectangle Viewport
        {
            get
            {
                Vector2 topLeft = ScreenToWorld(Vector2.Zero);
                return new Rectangle((int)topLeft.X, (int)topLeft.Y, (int)(Screen.Width / Zoom), (int)(Screen.Height / Zoom));
            }
        }

        public System.Drawing.RectangleF ConstraintBounds
        {
            set
            {
                MinPosition = new Vector2(value.Left, value.Top);
                MaxPosition = new Vector2(value.Right, value.Bottom);
            }
        }

        public Matrix TransformMatrix
        {
            get { return GetTransform(Vector2.One); }
        }

        public Matrix GetTransform(Vector2 _parallax)
        {
            Vector2 position = (m_position + ShakeOffset) * _parallax;
            return Matrix.CreateTranslation(-position.X, -position.Y, 0f)
                * Matrix.CreateScale(Zoom, Zoom, 1f)
                * Matrix.CreateTranslation(Origin.X, Origin.Y, 0f);
        }

        public Vector2 WorldToScreen(Vector2 _world)
        {
            return Vector2.Transform(_world, TransformMatrix);
        }

        public Vector2 ScreenToWorld(Vector2 _screen)
        {
            return Vector2.Transform(_screen, Matrix.Invert(TransformMatrix));
        }

        private Vector2 Clamp(Vector2 _position)
        {
            Vector2 view = new Vector2(Screen.Width, Screen.Height) / Zoom;
            Vector2 before = Origin / Zoom;
            Vector2 after = view - before;
            Vector2 min = MinPosition + before;
            Vector2 max = MaxPosition - after;
            // Where the bounds are smaller than the view, the view keeps to their top left.
            _position = Vector2.Min(_position, Vector2.Max(max, min));
            return Vector2.Max(_position, min);
        }
    }
}
