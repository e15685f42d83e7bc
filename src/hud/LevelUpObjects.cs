// The pictures the child level-up screen moves about on their own: an image, a filled box and a
// line of text, each an object with a position and a size.
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.hud
{
    /// <summary>A sprite of its own, drawn from its top left unless its origin is moved.</summary>
    internal class ImageObject : GameObject
    {
        private readonly Sprite m_sprite;

        public ImageObject(Vector2 _position, Texture2D _texture = null) : base(_position)
        {
            m_sprite = new Sprite(_texture);
            AddComponent(m_sprite);
        }

        public Texture2D SourceTexture
        {
            get { return m_sprite.SourceTexture; }
            set { m_sprite.SourceTexture = value; }
        }

        public Rectangle SourceRect
        {
            get { return m_sprite.SourceRect; }
            set { m_sprite.SourceRect = value; }
        }

        /// <summary>The sprite's uniform scale.</summary>
        public float TransformScale
        {
            get { return m_sprite.Scale.X; }
            set { m_sprite.Scale = Vector2.One * value; }
        }

        /// <summary>The drawn size in whole pixels.</summary>
        public Point Size
        {
            get { return m_sprite.ScaledSize.ToPoint(); }
        }
    }

    /// <summary>A rectangle filled with Color.</summary>
    internal class BoxObject : GameObject
    {
        public Color Color;
        public Point Size;

        public BoxObject(Point _size, Color _color)
        {
            Size = _size;
            Color = _color;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            DrawHelper.DrawRectangle(_spriteBatch, new Rectangle(Position.ToPoint(), Size), Color);
            base.Render(_spriteBatch);
        }
    }

    /// <summary>White text on no background, as big as the text.</summary>
    internal class TextObject : GameObject
    {
        private readonly TextBox m_text;

        public TextObject(string _text)
        {
            m_text = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), _text, Color.White);
            m_text.Size = m_text.TextSize;
            AddComponent(m_text);
        }

        public Vector2 Size
        {
            get { return m_text.Size; }
        }
    }
}
