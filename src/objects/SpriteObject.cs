/*
 * Base for game objects built around one sprite. Subclasses supply the sprite through
 * CreateSprite, and the base adds it as a component and offers texture swapping and alpha changes,
 * which do nothing when no sprite exists.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.objects
{
    public abstract class SpriteObject : DQGameObject
    {
        protected Sprite m_sprite;
        protected abstract Sprite CreateSprite();
        public Sprite Sprite { get { return m_sprite; } }
        public AnimatedSprite AnimatedSprite { get { return m_sprite as AnimatedSprite; } }

        public SpriteObject(string _name = null, string _tag = null) : base(_name, _tag)
        {
            // Called from the base constructor, before the derived constructor body runs;
            // returning null is allowed.
            m_sprite = CreateSprite();
            if (m_sprite != null)
            {
                AddComponent(m_sprite);
            }
        }

        public virtual void ChangeSprite(TextureEnum _texture)
        {
            if (m_sprite != null)
            {
                m_sprite.SourceTexture = Assets.GetTexture2D(_texture);
                m_sprite.SourceRect = m_sprite.SourceTexture.Bounds;
            }
        }

        public void SetAlpha(float _alpha)
        {
            if (m_sprite != null)
            {
                var color = m_sprite.Color;
                // Scales alpha from 0..1 to a byte and keeps the RGB channels: 0.5 gives 127 after
                // truncation.
                color.A = (byte)((float)byte.MaxValue * _alpha);
                m_sprite.Color = color;
            }
        }
    }
}
