/*
 * Describes a parallax background layer: its texture, offset, separate horizontal and vertical
 * scroll speeds, and an optional list of decorator sprites. Each decorator carries its own offset,
 * texture, source rectangle, origin, rotation and rotation speed.
 */
using DadQuest.src.particles;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace DadQuest.src.objects
{
    public struct ParallaxDecoratorInfo
    {
        public Vector2 Offset;
        public TextureEnum Texture;
        public Rectangle SourceRect;
        public Vector2 Origin;
        public float Rotation;
        public float RotateSpeed;
    }

    public struct ParallaxLayerInfo
    {
        public TextureEnum Layer;
        public Vector2 Offset;

        public float ScrollSpeedX, ScrollSpeedY;

        // THis field is optional
        public List<ParallaxDecoratorInfo> Decorators;
    }
}
