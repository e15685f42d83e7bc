// Totem: a level totem. One placed with the state "Inactive" sleeps until a connected button or
// trigger switches on; it stays awake for good (TotemData). Interacting with it tells the player
// how to use it, or that it is not awake yet.
using System.Linq;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;

namespace DadQuest.src.objects
{
    public class Totem : InteractableObject
    {
        private static readonly Color s_inactiveColor = Color.Gray;

        private TotemData m_data;
        private bool m_startActive = true;
        private SpeakerComponent m_speakerComponent;

        public Totem() : base(null, "Totem")
        {
            m_speakerComponent = new SpeakerComponent(new ConversationInfo(ConversationTextEnum.Info_TryActivateTotem, TextSequenceType.Regular, TextSequencePriorityType.Passive, false));
            AddComponent(m_speakerComponent);

            SubscribeToEvent(EventType.ButtonEvent);
        }

        private bool Activated
        {
            // Once Init has supplied saved data, that data decides; before then the state name
            // (via m_startActive) does.
            get { return m_data != null ? m_data.Activated : m_startActive; }
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_Totem));
            m_sprite.Origin = new Vector2(m_sprite.HalfWidth, m_sprite.Height);
            return m_sprite;
        }

        protected override void CreateHitBox()
        {
            // The sprite's origin is its bottom centre, so -Origin is the sprite's top-left corner
            // and the box covers exactly the drawn totem.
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

            // Only the exact, case-sensitive name "Inactive" starts the totem asleep; any other
            // name, including null, starts it awake.
            m_startActive = _stateName != "Inactive";
            UpdateSprite();
        }

        /// <summary>
        /// _data must not be null. On the first Init the start state is copied into the data, so
        /// InitState has to run before it. Later inits keep whatever was saved, so a woken totem
        /// stays awake.
        /// </summary>
        public void Init(TotemData _data)
        {
            m_data = _data;
            if (m_data.FirstInit)
            {
                m_data.Activated = m_startActive;
                m_data.FirstInit = false;
            }
            UpdateSprite();
        }

        protected override bool CanInteract()
        {
            // Dropping base's check in favour of this one stops Interact from restarting a
            // conversation that is still running. It also hides the indicator while the totem
            // speaks, because the display check goes through CanInteract.
            return Active && !m_speakerComponent.IsSpeaking;
        }

        protected override void HandleInteraction()
        {
            // The text is picked anew on each use, overwriting the constructor's default. The
            // anchor is one sprite height above the bottom-centre origin, which is the totem's
            // top.
            m_speakerComponent.ConversationInfo.Conversation = Activated ? ConversationTextEnum.Info_UseTotem : ConversationTextEnum.Info_TryActivateTotem;
            m_speakerComponent.StartAnchoredConversation(new Vector2(0, -m_sprite.Height));
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            if (_gameEvent.Type == EventType.ButtonEvent)
            {
                ButtonEvent buttonEvent = (ButtonEvent)_gameEvent;
                // Only an "on" event from a connected source wakes a sleeping totem. "Off" events
                // never put it back to sleep.
                if (buttonEvent.State && !Activated && HasConnections && Connections.Contains(buttonEvent.Source))
                {
                    // m_startActive is set as well, so Activated is true even before any data has
                    // been given.
                    m_startActive = true;
                    if (m_data != null)
                    {
                        m_data.Activated = true;
                    }
                    UpdateSprite();
                }
            }
        }

        /// <summary>A sleeping totem is greyed out.</summary>
        private void UpdateSprite()
        {
            // White leaves the texture untinted.
            m_sprite.Color = Activated ? Color.White : s_inactiveColor;
        }
    }

    /// <summary>The saved state of a Totem.</summary>
    public class TotemData : PersistentData
    {
        /// <summary>True until the totem has been set up once; then Activated counts.</summary>
        public bool FirstInit = true;
        public bool Activated;
    }
}
