// A circle collider, centred on its object's position plus an offset.
using System;
using Microsoft.Xna.Framework;

namespace Dad.components
{
    /// <summary>A circle whose centre is its object's position plus Offset.</summary>
    public class CircleCollider : Collider
    {
        public int Radius { get; set; }

        public CircleCollider(Vector2 _offset, int _radius)
        {
            Offset = _offset;
            Radius = _radius;
        }

        public override Vector2 Size { get { return new Vector2(Radius * 2); } }

        internal override FloatRect GetWorldRect(Vector2 _offset)
        {
            Vector2 centre = WorldPos + _offset;
            return new FloatRect(centre.X - Radius, centre.Y - Radius, Radius * 2, Radius * 2);
        }

        internal override bool OverlapsRect(Vector2 _offset, FloatRect _rect)
        {
            Vector2 centre = WorldPos + _offset;
            Vector2 nearest = new Vector2(Math.Clamp(centre.X, _rect.X, _rect.Right), Math.Clamp(centre.Y, _rect.Y, _rect.Bottom));
            return Vector2.DistanceSquared(centre, nearest) <= Radius * Radius;
        }
    }
}
