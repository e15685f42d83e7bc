/*
 * Plain data holders for background editor content: a chunk with a width, a height and a list of
 * sprites, where each sprite carries a texture, source rectangle, offset, origin and rotation
 * values.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DadQuest.src.bgeditor
{
    public class BGChunkData
    {
        public int Width;
        public int Height;

        public List<BGSpriteData> Sprites;

        public BGChunkData()
        {
            // The list starts empty rather than null, so sprites can be added right after
            // construction.
            Sprites = new List<BGSpriteData>();
        }
    }

    public class BGSpriteData
    {
        public String Name;
        public Vector2 Offset;
        public TextureEnum Texture;
        public Rectangle SourceRect;
        public Vector2 Origin;
        public float Rotation;
        public float RotateSpeed;

        public BGSpriteData()
        {

        }
    }
}
