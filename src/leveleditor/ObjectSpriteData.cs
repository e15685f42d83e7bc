/*
 * Sprite description for an editor object: a texture name plus a source rectangle and an origin,
 * stored as separate integer fields.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor
{
    public class ObjectSpriteData
    {
        public string SourceTex;
        public int SourceX;
        public int SourceY;
        public int SourceWidth;
        public int SourceHeight;
        public int SourceOriginX;
        public int SourceOriginY;
    }
}
