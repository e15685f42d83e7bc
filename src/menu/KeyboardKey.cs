/*
 * A bordered box that draws a text label centred inside it, in TextColor. Setting Text re-measures
 * the string and stores half its size as the draw origin, so the label stays centred at any
 * length. Each update, a tween's value is copied into the text offset if one is set, and Render
 * adds that offset to the centre point.
 */
using System;
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.menu
{
    public class KeyboardKey : BorderBox
    {
        SpriteFont m_font;
        string m_text;
        Vector2 m_textOffset = Vector2.Zero;
        Vector2 m_textOrigin;
        TweenInstance<Vector2> m_offsetTween;
        public Color TextColor = Color.Black;


        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
                // The origin is recomputed with the text so the centre of the string, not its
                // top-left, lands on the box centre.
                m_textOrigin = m_font.MeasureString(m_text) / 2;
            }
        }

        public KeyboardKey(string _text, SpriteFont _font, Point _size, Texture2D _texture, Point _cornerSize) : base( _size, _texture, _cornerSize)
        {
            // Both are needed at once, because the constructor measures the text with the font.
            if(_font == null || _text == null)
            {
                throw new ArgumentNullException();
            }

            m_text = _text;
            m_font = _font;
            m_textOrigin = m_font.MeasureString(m_text) / 2;
        }

        public override void Update()
        {
            base.Update();

            if (m_offsetTween != null)
            {
                m_textOffset = m_offsetTween.Value;
            }
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);
            // The anchor is the box centre plus the offset, drawn at layer depth 0.5. For example,
            // a 40x40 box with a 20x10 string puts the anchor at WorldPos+(20,20) with origin
            // (10,5), so the text spans x 10–30 and y 15–25 within the box.
            _spriteBatch.DrawString(m_font, m_text, WorldPos + Size.ToVector2() / 2 + m_textOffset, TextColor, 0, m_textOrigin, Vector2.One, SpriteEffects.None, 0.5f);
        }
    }
}
