// InteractionIndicator: the marker shown above an object while the player can interact with it.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.player;

namespace DadQuest.src.ui
{
    /// <summary>
    /// A scene object of its own that keeps itself PositionOffset from the top centre of an
    /// interact box's collider, and shows its sprite while CanDisplayInteractionIndicator passes
    /// (by default: the player is in the box and the box's check allows interacting).
    /// </summary>
    public class InteractionIndicator : GameObject
    {
        protected Sprite m_sprite;
        protected PlayerInteractBox m_interactBox;

        public Vector2 PositionOffset;

        /// <summary>Decides each frame whether the sprite shows.</summary>
        public InteractCheck CanDisplayInteractionIndicator;

        /// <summary>Called each time the sprite goes from hidden to shown.</summary>
        public Action Appeared;

        public AnimatedSprite AnimatedSprite
        {
            get { return m_sprite as AnimatedSprite; }
        }

        public InteractionIndicator(PlayerInteractBox _interactBox, Vector2 _offset, TextureEnum _texture = TextureEnum.InteractMarker)
            : base("InteractionIndicator", null)
        {
            m_interactBox = _interactBox;
            PositionOffset = _offset;
            CanDisplayInteractionIndicator = DefaultCanDisplayInteractionIndicator;
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.InteractionIndicator);

            m_sprite = CreateSprite();
            InitSprite(_texture);
            m_sprite.Visible = false;
            AddComponent(m_sprite);
        }

        protected virtual Sprite CreateSprite()
        {
            m_sprite = new Sprite(null);
            return m_sprite;
        }

        /// <summary>Gives the sprite the texture, standing on its bottom centre.</summary>
        protected virtual void InitSprite(TextureEnum _texture)
        {
            Texture2D texture = Assets.GetTexture2D(_texture);
            m_sprite.SourceTexture = texture;
            m_sprite.SourceRect = texture != null ? texture.Bounds : Rectangle.Empty;
            m_sprite.Origin = new Vector2(m_sprite.HalfWidth, m_sprite.Height);
        }

        public virtual void ChangeSprite(TextureEnum _texture)
        {
            InitSprite(_texture);
        }

        protected virtual bool DefaultCanDisplayInteractionIndicator()
        {
            return m_interactBox.Active && m_interactBox.PlayerHover()
                && (m_interactBox.InteractCheck == null || m_interactBox.InteractCheck());
        }

        public override void Update()
        {
            base.Update();

            Collider collider = m_interactBox.Collider;
            if (collider != null && collider.GameObject != null)
            {
                Rectangle bounds = collider.Bounds;
                Position = new Vector2(bounds.Center.X, bounds.Top) + PositionOffset;
            }

            bool show = CanDisplayInteractionIndicator != null && CanDisplayInteractionIndicator();
            if (show && !m_sprite.Visible)
            {
                m_sprite.Visible = true;
                Appeared?.Invoke();
            }
            else if (!show)
            {
                m_sprite.Visible = false;
            }
        }
    }
}
