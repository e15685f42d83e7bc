/*
 * An anchored text sequence drawn in the Info message style. When its conversation ends, it fires
 * a ConversationOverEvent carrying the list of dialogues the reader went through.
 */
using Dad;
using DadQuest.src.events;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest
{
    public class InfoTextSequence : AnchoredTextSequence
    {
        public InfoTextSequence(ConversationTextEnum _conversation, TextSequenceType _sequenceType, TextSequencePriorityType _priorityType, GameObject _anchorObject, Microsoft.Xna.Framework.Vector2 _offset, bool _fullScreenFade = true) : base(_conversation, _sequenceType, _priorityType, _anchorObject, _offset, _fullScreenFade)
        {
            // Also keeps the offset in the inherited m_cachedOffset field, besides passing it to
            // the base constructor.
            m_cachedOffset = _offset;
        }

        protected override void CompleteConversation(DialogueReader _reader)
        {
            base.CompleteConversation(_reader);
        }

        protected override void FireConversationOverEvent(DialogueReader _reader)
        {
            System.Collections.Generic.List<Dialogue> conversationProgress = null;

            // With no reader, the event is still fired, but its progress is null.
            if(_reader != null)
            {
                conversationProgress = _reader.CurrentConversationProgress;
            }

            EventManager.FireEvent(new ConversationOverEvent(EventType.ConversationOverEvent, conversationProgress));
        }

        protected override void DetermineMessageStyle()
        {
            MessageStyle = MessageStyle.Info;
        }
    }
}
