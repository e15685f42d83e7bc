/*
 * Draws a fixed set of decoration images from level editor layer data as one graphic. The
 * constructor resolves each stored texture name to a TextureEnum and then to a loaded texture. It
 * also converts each stored centre position into a top-left position. Render draws every decorator
 * untinted at that position shifted by the layer's world position.
 */
using System;
using System.Collections.Generic;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.components
{
    public class DecoratorInstance
    {
        public Texture2D SourceTex;
        public Vector2 Position;
        public Rectangle SourceRect;

        public DecoratorInstance(Texture2D _sourceTex, Rectangle _sourceRect, Vector2 _position)
        {
            SourceTex = _sourceTex;
            SourceRect = _sourceRect;
            Position = _position;
        }
    }

    public class DecoratorLayer : Graphic
    {
        private List<DecoratorInstance> m_decorators;

        public DecoratorLayer(leveleditor.DecoratorLayerData _data)
        {
            m_decorators = new List<DecoratorInstance>();

            for (int i = 0; i < _data.Decorators.Count; ++i)
            {
                // Enum.Parse throws if a stored name matches no TextureEnum member. Halving the
                // source size turns a centre into a corner: a 32x16 rectangle centred at (100,50)
                // is stored at (84,42).
                m_decorators.Add(new DecoratorInstance(
                    Assets.GetTexture2D((TextureEnum)(Enum.Parse(typeof(TextureEnum), _data.Decorators[i].SourceTex))),
                    _data.Decorators[i].SourceRect,
                    _data.Decorators[i].Position - _data.Decorators[i].SourceRect.Size.ToVector2() / 2.0f));
            }
        }

        public override void Render(Microsoft.Xna.Framework.Graphics.SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);

            for (int i = 0; i < m_decorators.Count; ++i)
            {
                _spriteBatch.Draw(
                    m_decorators[i].SourceTex,
                    m_decorators[i].Position + WorldPos,
                    m_decorators[i].SourceRect, Color.White);
            }
        }
    }
}
