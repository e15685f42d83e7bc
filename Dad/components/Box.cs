// Box and BorderBox: a filled rectangle, and a rectangle drawn nine-slice from a texture.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad.components
{
    /// <summary>A rectangle of Size pixels filled with Color, its top left at WorldPos.</summary>
    public class Box : Graphic
    {
        public Point Size;

        public Box(Point _size, Color _color, Vector2 _offset = default(Vector2))
        {
            Size = _size;
            Color = _color;
            m_offset = _offset;
        }

        public override int Width { get { return Size.X; } }
        public override int Height { get { return Size.Y; } }

        public override void Render(SpriteBatch _spriteBatch)
        {
            if (!Visible)
                return;
            _spriteBatch.Draw(DrawHelper.GetWhitePixel(_spriteBatch.GraphicsDevice), WorldPos, null, DrawColor(Color), m_rotation, Vector2.Zero, ScaledSize, Flippage, 0f);
        }
    }

    /// <summary>
    /// A box of Size pixels drawn from a texture cut in nine: the four corners of the corner size are
    /// drawn as they are, the edges are stretched along the box and the middle fills the rest.
    /// </summary>
    public class BorderBox : Graphic
    {
        public Point Size;
        public Texture2D SourceTexture;
        private readonly Point m_cornerSize;

        public BorderBox(Point size, Texture2D texture, Point cornerSize, Color color)
        {
            Size = size;
            SourceTexture = texture;
            m_cornerSize = cornerSize;
            Color = color;
        }

        public BorderBox(Point size, Texture2D texture, Point cornerSize) : this(size, texture, cornerSize, Color.White)
        {
        }

        public override int Width { get { return Size.X; } }
        public override int Height { get { return Size.Y; } }

        public Rectangle Bounds { get { return new Rectangle(WorldPos.ToPoint(), Size); } }

        public override void Render(SpriteBatch _spriteBatch)
        {
            if (!Visible || SourceTexture == null)
                return;

            Point position = WorldPos.ToPoint();
            int[] sourceX = { 0, m_cornerSize.X, SourceTexture.Width - m_cornerSize.X, SourceTexture.Width };
            int[] sourceY = { 0, m_cornerSize.Y, SourceTexture.Height - m_cornerSize.Y, SourceTexture.Height };
            int[] destX = { 0, m_cornerSize.X, Size.X - m_cornerSize.X, Size.X };
            int[] destY = { 0, m_cornerSize.Y, Size.Y - m_cornerSize.Y, Size.Y };
            Color color = DrawColor(Color);

            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    Rectangle source = new Rectangle(sourceX[column], sourceY[row], sourceX[column + 1] - sourceX[column], sourceY[row + 1] - sourceY[row]);
                    Rectangle dest = new Rectangle(position.X + destX[column], position.Y + destY[row], destX[column + 1] - destX[column], destY[row + 1] - destY[row]);
                    if (dest.Width > 0 && dest.Height > 0 && source.Width > 0 && source.Height > 0)
                        _spriteBatch.Draw(SourceTexture, dest, source, color);
                }
            }
        }
    }
}
