// OneWayHitBox: a hit box that is solid from one side only, such as a platform you can jump up
// through and stand on.
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;

namespace DadQuest.src.components
{
    /// <summary>
    /// Physics bodies are stopped by it only when they touch CollisionSide (Top: landing on it
    /// from above); from every other side they pass through.
    /// </summary>
    public class OneWayHitBox : HitBox
    {
        public CollisionSide CollisionSide { get; set; }

        public OneWayHitBox(Vector2 _offset, Vector2 _size, CollisionSide _collisionSide) : base(_offset, _size)
        {
            CollisionSide = _collisionSide;
        }
    }
}
