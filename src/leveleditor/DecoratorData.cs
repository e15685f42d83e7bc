/*
 * Plain data for one decoration: a texture name that LEDecoratorToken parses as a TextureEnum
 * member, a source rectangle and a position.
 */
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor
{
    public class DecoratorData
    {
        public string SourceTex;
        public Rectangle SourceRect;
        public Vector2 Position;

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        public DecoratorData()
        {

        }

        public DecoratorData(string _sourceTex, Rectangle _sourceRect)
        {
            SourceTex = _sourceTex;
            SourceRect = _sourceRect;
        }

        public DecoratorData(string _sourceTex, Rectangle _sourceRect, Vector2 _position) :
            this(_sourceTex, _sourceRect)
        {
            Position = _position;
        }
    }
}
