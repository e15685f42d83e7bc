// LineSegment: a straight line between two points, and where it crosses a rectangle's border.
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
    public class LineSegment
    {
        public Vector2 Start { get; private set; }
        public Vector2 End { get; private set; }

        public LineSegment(Vector2 _start, Vector2 _end)
        {
            Start = _start;
            End = _end;
        }

        /// <summary>
        /// The point where the segment crosses the rectangle's border nearest to Start, or null
        /// when it does not cross it.
        /// </summary>
        public Vector2? IntersectsRectangle(Rectangle _rectangle)
        {
            Vector2 topLeft = new Vector2(_rectangle.Left, _rectangle.Top);
            Vector2 topRight = new Vector2(_rectangle.Right, _rectangle.Top);
            Vector2 bottomLeft = new Vector2(_rectangle.Left, _rectangle.Bottom);
            Vector2 bottomRight = new Vector2(_rectangle.Right, _rectangle.Bottom);

            Vector2? nearest = null;
            foreach (LineSegment edge in new[] { new LineSegment(topLeft, topRight), new LineSegment(topRight, bottomRight),
                                                 new LineSegment(bottomRight, bottomLeft), new LineSegment(bottomLeft, topLeft) })
            {
                Vector2? point = Intersects(edge);
                if (point.HasValue && (!nearest.HasValue || Vector2.DistanceSquared(Start, point.Value) < Vector2.DistanceSquared(Start, nearest.Value)))
                {
                    nearest = point;
                }
            }
            return nearest;
        }

        /// <summary>The point where this segment crosses the other, or null; parallel ones never cross.</summary>
        private Vector2? Intersects(LineSegment _other)
        {
            Vector2 direction = End - Start;
            Vector2 otherDirection = _other.End - _other.Start;
            float denominator = Cross(direction, otherDirection);
            if (denominator == 0f)
            {
                return null;
            }

            Vector2 between = _other.Start - Start;
            float t = Cross(between, otherDirection) / denominator;
            float u = Cross(between, direction) / denominator;
            if (t < 0f || t > 1f || u < 0f || u > 1f)
            {
                return null;
            }
            return Start + direction * t;
        }

        private static float Cross(Vector2 _a, Vector2 _b)
        {
            return _a.X * _b.Y - _a.Y * _b.X;
        }
    }
}
