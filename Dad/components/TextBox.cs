// TextBox: SpriteFont text laid out inside a padded box, with Alignment and Padding.
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad.components
{
    /// <summary>Where text sits inside its box. Left and CenterLeft centre it vertically.</summary>
    public enum Alignment
    {
        TopLeft,
        Left,
        Center,
        BottomLeft,
        BottomRight,
        CenterLeft = Left,
        LEFT = Left,
        CENTER = Center,
    }

    /// <summary>Space kept clear inside a box's edges, in pixels.</summary>
    public class Padding
    {
        public int Left;
        public int Right;
        public int Top;
        public int Bottom;

        public Padding(int _left, int _right, int _top, int _bottom)
        {
            Left = _left;
            Right = _right;
            Top = _top;
            Bottom = _bottom;
        }
    }

    /// <summary>
    /// Text drawn in a box of Size pixels at WorldPos: the box is filled with BackColor, and each
    /// line of the text is placed by Alignment inside the box less its Padding. Scale sizes the
    /// text; Rotation turns it about the box's top left.
    /// </summary>
    public class TextBox : Graphic
    {
        private SpriteFont m_font;
        private string m_text;

        public Color TextColor;
        public Color BackColor = Color.Transparent;
        public Alignment Alignment = Alignment.TopLeft;
        public Padding Padding = new Padding(0, 0, 0, 0);
        public Vector2 Size;

        public TextBox(SpriteFont _font, string _text, Color _textColor) : this(_font, _text, _textColor, Color.Transparent)
        {
        }

        public TextBox(SpriteFont _font, string _text, Color _textColor, Color _backColor)
        {
            m_font = _font;
            m_text = _text ?? "";
            TextColor = _textColor;
            BackColor = _backColor;
        }

        public SpriteFont SpriteFont { get { return m_font; } }

        public string Text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        /// <summary>Size of the text as drawn, at Scale.</summary>
        public Vector2 TextSize { get { return m_font.MeasureString(m_text) * m_scale; } }

        public override int Width { get { return (int)Size.X; } }
        public override int Height { get { return (int)Size.Y; } }

        public Rectangle Bounds { get { return new Rectangle(WorldPos.ToPoint(), Size.ToPoint()); } }

        public void SetFont(SpriteFont _font)
        {
            m_font = _font;
        }

        /// <summary>
        /// Breaks the text into lines, between words, so that each fits the box's width less its
        /// padding. A word too long for a line gets a line of its own.
        /// </summary>
        public void WrapText()
        {
            float width = Size.X - Padding.Left - Padding.Right;
            StringBuilder result = new StringBuilder();
            string[] paragraphs = m_text.Replace("\r", "").Split('\n');
            for (int p = 0; p < paragraphs.Length; p++)
            {
                if (p > 0)
                    result.Append('\n');
                string line = "";
                foreach (string word in paragraphs[p].Split(' '))
                {
                    string tried = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && m_font.MeasureString(tried).X * m_scale.X > width)
                    {
                        result.Append(line).Append('\n');
                        line = word;
                    }
                    else
                    {
                        line = tried;
                    }
                }
                result.Append(line);
            }
            m_text = result.ToString();
        }

        /// <summary>Top left of each line, from the box's top left, as laid out by Alignment.</summary>
        private List<Vector2> GetLinePositions()
        {
            string[] lines = m_text.Split('\n');
            Vector2 area = new Vector2(Size.X - Padding.Left - Padding.Right, Size.Y - Padding.Top - Padding.Bottom);
            float lineHeight = m_font.LineSpacing * m_scale.Y;
            float blockHeight = TextSize.Y;
            Vector2 align = GetAlignFactors(Alignment);

            List<Vector2> positions = new List<Vector2>(lines.Length);
            float y = Padding.Top + (area.Y - blockHeight) * align.Y;
            foreach (string line in lines)
            {
                float lineWidth = m_font.MeasureString(line).X * m_scale.X;
                positions.Add(new Vector2(Padding.Left + (area.X - lineWidth) * align.X, y));
                y += lineHeight;
            }
            return positions;
        }

        private static Vector2 GetAlignFactors(Alignment _alignment)
        {
            switch (_alignment)
            {
                case Alignment.Left:
                    return new Vector2(0f, 0.5f);
                case Alignment.Center:
                    return new Vector2(0.5f, 0.5f);
                case Alignment.BottomLeft:
                    return new Vector2(0f, 1f);
                case Alignment.BottomRight:
                    return new Vector2(1f, 1f);
                default:
                    return Vector2.Zero;
            }
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            if (!Visible)
                return;

            Vector2 position = WorldPos;
            if (BackColor.A > 0)
            {
                _spriteBatch.Draw(DrawHelper.GetWhitePixel(_spriteBatch.GraphicsDevice), position, null, DrawColor(BackColor), m_rotation, Vector2.Zero, Size, SpriteEffects.None, 0f);
            }
            if (m_font == null || m_text.Length == 0)
                return;

            string[] lines = m_text.Split('\n');
            List<Vector2> linePositions = GetLinePositions();
            Color color = DrawColor(TextColor);
            for (int i = 0; i < lines.Length; i++)
            {
                // Every line turns about the box's top left: the origin is that corner, seen
                // from the line, in unscaled font pixels.
                Vector2 origin = -linePositions[i] / m_scale;
                _spriteBatch.DrawString(m_font, lines[i], position, color, m_rotation, origin, m_scale, Flippage, 0f);
            }
        }
    }
}
