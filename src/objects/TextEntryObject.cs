// TextEntryObject: a button the player works by typing: Interact opens the text entry menu, and
// the entered text is judged by EvaluatePassword (by default: switched on by the right password).
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.player;

namespace DadQuest.src.objects
{
    /// <summary>
    /// The password is the level state name (compared without case). Its sprite shows whether it
    /// is untouched, was tried with a wrong text, or is switched on.
    /// </summary>
    public class TextEntryObject : ButtonBase
    {
        private const string MenuTitle = "Password";

        private string m_password;
        private bool m_attempted;

        public TextEntryObject() : base(null, null)
        {
            SubscribeToEvent(EventType.TextEntryConfirm);
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_TextEntryObject));
            m_sprite.Origin = new Vector2(m_sprite.HalfWidth, m_sprite.Height);
            return m_sprite;
        }

        protected override void CreateHitBox()
        {
            m_hitbox = new HitBox(-m_sprite.Origin, m_sprite.Size);
            AddComponent(m_hitbox);
        }

        protected override void CreateInteraction()
        {
            m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, HandleInteraction), CanInteract);
            AddComponent(m_interact);
        }

        protected override void CreateInteractionIndicator()
        {
            CreateDefaultInteractionIndicator();
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
            m_password = _stateName;
        }

        protected override bool CanInteract()
        {
            return base.CanInteract() && !m_state;
        }

        /// <summary>Opens the text entry menu for this object.</summary>
        protected override void HandleInteraction()
        {
            EventManager.FireEvent(new ObjectMessageEvent(EventType.TextEntryMenuOpen, this, MenuTitle));
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            if (_gameEvent.Type == EventType.TextEntryConfirm)
            {
                EvaluatePassword((ObjectMessageEvent)_gameEvent);
            }
        }

        /// <summary>Judges text entered into the menu; only text sent for this object counts.</summary>
        protected virtual void EvaluatePassword(ObjectMessageEvent _objectMessageEvent)
        {
            if (_objectMessageEvent.Object == this)
            {
                if (string.Equals(_objectMessageEvent.Message, m_password, StringComparison.OrdinalIgnoreCase))
                {
                    SetState(true);
                }
                else
                {
                    m_attempted = true;
                }
            }
        }

        public override void Update()
        {
            base.Update();

            TextureEnum texture = m_state ? TextureEnum.Object_TextEntryObjectUSed
                : m_attempted ? TextureEnum.Object_TextEntryObjectAttempt : TextureEnum.Object_TextEntryObject;
            m_sprite.SourceTexture = Assets.GetTexture2D(texture);
        }
    }
}
