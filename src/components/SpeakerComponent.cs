// SpeakerComponent: lets an object say its conversation in a text box anchored above it.
using System;
using Microsoft.Xna.Framework;
using Dad;
using DadQuest.src.events;

namespace DadQuest.src.components
{
    /// <summary>
    /// Holds the conversation an object says and starts it anchored to the object. The object is
    /// speaking from the start until its conversation has closed or is stopped.
    /// </summary>
    public class SpeakerComponent : DQComponent
    {
        public ConversationInfo ConversationInfo { get; set; }
        public AnchoredTextSequence Conversation { get; protected set; }

        /// <summary>Called when a conversation of this speaker's object is over.</summary>
        public Action<ConversationOverEvent> HandleConversationOver;

        public bool IsSpeaking
        {
            get { return Conversation != null && !Conversation.Complete; }
        }

        /// <summary>
        /// Active conversations hold the player, so only one may run at a time; others can always
        /// begin.
        /// </summary>
        public bool CanBegin
        {
            get
            {
                return ConversationInfo != null
                    && (ConversationInfo.PriorityType != TextSequencePriorityType.Active || TextSequence.CanBeginActiveTextSequence);
            }
        }

        public SpeakerComponent(ConversationInfo _info)
        {
            ConversationInfo = _info;
            SubscribeToEvent(EventType.ConversationOverEvent);
        }

        /// <summary>
        /// Starts the conversation _offset from the object, unless it is already speaking or may
        /// not begin; returns the running conversation either way (null when none).
        /// </summary>
        public virtual AnchoredTextSequence StartAnchoredConversation(Vector2 _offset, bool _hasMessageBoxTail = true, bool _fullscreenFade = true)
        {
            if (!IsSpeaking && CanBegin)
            {
                Conversation = new AnchoredTextSequence(ConversationInfo, GameObject, _offset, _fullscreenFade);
                Conversation.HasMessageBoxTail = _hasMessageBoxTail;
                Dad.Sequence.Start(Conversation);
            }

            return Conversation;
        }

        /// <summary>Forgets the conversation; _abruptEnd also closes its text box at once.</summary>
        public void StopConversation(bool _abruptEnd)
        {
            if (Conversation != null)
            {
                if (_abruptEnd)
                {
                    Conversation.StopTextSequence();
                }
                Conversation = null;
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            if (_gameEvent.Type == EventType.ConversationOverEvent)
            {
                ConversationOverEvent overEvent = (ConversationOverEvent)_gameEvent;
                if (GameObject != null && overEvent.GameObject == GameObject)
                {
                    Conversation = null;
                    HandleConversationOver?.Invoke(overEvent);
                }
            }
        }
    }
}
