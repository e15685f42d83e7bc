/*
 * One stored child hold pose, an offset and a rotation. The hold position editor keeps offsets in
 * unscaled pixels and rotations in degrees.
 */
using Dad;
using Dad.components;
using DadQuest.src.menu;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;

namespace DadQuest.src.components
{
    public class HoldPosition
    {
        public Vector2 Offset;
        public float Rotation;

        public HoldPosition(Vector2 _offset, float _rotation)
        {
            Offset = _offset;
            Rotation = _rotation;
        }
    }
}
