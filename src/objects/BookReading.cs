/*
 * An invisible reading spot that the player can interact with to open a fullscreen conversation.
 * The conversation is picked by parsing the state name into a ConversationTextEnum. The hitbox is
 * sized from the sprite with its centred origin. The interact box reports that it can be used only
 * while a speaker exists and can begin.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace DadQuest.src.objects
{
    public class BookReading : InteractableObject
    {

        protected SpeakerComponent m_speakerComponent;

        protected override Dad.components.Sprite CreateSprite()
        {
            m_sprite = new Dad.components.Sprite(Assets.GetTexture2D(TextureEnum.Object_BookReadingEditor), new Rectangle());
            m_sprite.Visible = false;
            m_sprite.CenterOrigin();
            return m_sprite;
        }

        protected override void CreateHitBox()
        {
            // Using the negated centred origin as the offset makes the box cover the sprite
            // centred on the object's position.
            m_hitbox = new HitBox(-m_sprite.Origin, m_sprite.Size);
            AddComponent(m_hitbox);
        }

        protected override void CreateInteraction()
        {
            m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, HandleInteraction), CanInteract);
            AddComponent(m_interact);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);

            ConversationTextEnum textEnum;
            // If the name does not parse, no speaker is added, so CanInteract stays false and
            // HandleInteraction does nothing. Enum.TryParse also accepts a numeric string such as
            // "3".
            if(Enum.TryParse<ConversationTextEnum>(_stateName, out textEnum))
            {
                m_speakerComponent = new SpeakerComponent(new ConversationInfo(textEnum, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false));
                AddComponent(m_speakerComponent);
            }
        }

        protected override bool CanInteract()
        {
            return m_speakerComponent != null && m_speakerComponent.CanBegin;
        }

        protected override void HandleInteraction()
        {
            if(m_speakerComponent != null)
            {
                m_speakerComponent.StartAnchoredConversation(Vector2.Zero, false, true);
            }
        }


        protected override void CreateInteractionIndicator()
        {
            CreateDefaultInteractionIndicator(new Vector2(0, 0));
        }
    }
}
