// InteractableObject: base of the level objects the player can use with Interact (NPCs, doors,
// chests, pedestals, buttons, crates): a sprite, a hit box, an interact box and an indicator.
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.player;
using DadQuest.src.ui;

namespace DadQuest.src.objects
{
    /// <summary>
    /// Builds itself on construction through CreateSprite, CreateHitBox, CreateInteraction and
    /// CreateInteractionIndicator, in that order. While the player stands in the interact box and
    /// CanInteract allows it, pressing Interact runs HandleInteraction, and the indicator (if the
    /// object made one) shows above the box.
    /// </summary>
    public class InteractableObject : DQGameObject
    {
        protected Sprite m_sprite;
        protected HitBox m_hitbox;
        protected PlayerInteractBox m_interact;
        protected InteractionIndicator m_indicator;

        public Sprite Sprite
        {
            get { return m_sprite; }
        }

        public AnimatedSprite AnimatedSprite
        {
            get { return m_sprite as AnimatedSprite; }
        }

        public HitBox HitBox
        {
            get { return m_hitbox; }
        }

        public InteractableObject(string _name = null, string _tag = null) : base(_name, _tag)
        {
            m_sprite = CreateSprite();
            if (m_sprite != null)
            {
                AddComponent(m_sprite);
            }

            CreateHitBox();
            CreateInteraction();
            CreateInteractionIndicator();
        }

        /// <summary>Returns the object's sprite, or null for none; it is added as a component.</summary>
        protected virtual Sprite CreateSprite()
        {
            return null;
        }

        /// <summary>Sets and adds m_hitbox; none by default.</summary>
        protected virtual void CreateHitBox()
        {
        }

        /// <summary>Sets and adds m_interact; none by default.</summary>
        protected virtual void CreateInteraction()
        {
        }

        /// <summary>Makes m_indicator, usually with CreateDefaultInteractionIndicator; none by default.</summary>
        protected virtual void CreateInteractionIndicator()
        {
        }

        /// <summary>What Interact does with this object.</summary>
        protected virtual void HandleInteraction()
        {
        }

        protected virtual bool CanInteract()
        {
            return Active;
        }

        /// <summary>Whether the indicator may show while the player is in the interact box.</summary>
        protected virtual bool CanDisplayInteractionIndicator()
        {
            return Active && Visible && CanInteract();
        }

        /// <summary>Called each time the indicator appears.</summary>
        protected virtual void InteractIndicatorAppear()
        {
        }

        protected void CreateDefaultInteractionIndicator(Vector2 _offset)
        {
            CreateDefaultInteractionIndicator(TextureEnum.InteractMarker, _offset);
        }

        /// <summary>
        /// Makes the indicator _texture, shown _offset from the top centre of the interact box. An
        /// object without an interact box gets none.
        /// </summary>
        protected void CreateDefaultInteractionIndicator(TextureEnum _texture = TextureEnum.InteractMarker, Vector2? _offset = null)
        {
            if (m_interact == null)
            {
                return;
            }

            if (m_indicator != null && m_indicator.Scene != null)
            {
                m_indicator.Scene.RemoveGameObject(m_indicator);
            }

            m_indicator = new InteractionIndicator(m_interact, _offset ?? Vector2.Zero, _texture);
            m_indicator.CanDisplayInteractionIndicator = ShowInteractionIndicator;
            m_indicator.Appeared = InteractIndicatorAppear;

            if (Scene != null)
            {
                Scene.AddGameObject(m_indicator);
            }
        }

        private bool ShowInteractionIndicator()
        {
            return m_interact.PlayerHover() && CanDisplayInteractionIndicator();
        }

        /// <summary>The indicator is a scene object of its own and joins and leaves with this one.</summary>
        public override void Added()
        {
            base.Added();

            if (m_indicator != null)
            {
                Scene.AddGameObject(m_indicator);
            }
        }

        public override void Removed()
        {
            base.Removed();

            if (m_indicator != null && m_indicator.Scene != null)
            {
                m_indicator.Scene.RemoveGameObject(m_indicator);
            }
        }
    }
}
