/*
 * Shows a conversation tied to a game object. The constructors store the object and an offset,
 * then run one shared setup step that turns on the message-box tail and, for overhead sequences
 * only, targets the object at that offset. CreateAnchor can later swap in a pooled object at a
 * given position and rerun the same setup. When the conversation ends, the anchor travels with the
 * over event so listeners know which object spoke.
 */
using DadQuest.src.components;
using DadQuest.src.events;
using Dad;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace DadQuest
{
    public class AnchoredTextSequence : TextSequence
    {

        protected GameObject m_gameObject;
        /// <summary>
        /// Kept so CreateAnchor can reapply the same offset to a new anchor.
        /// </summary>
        protected Vector2 m_cachedOffset;

        #region Constructors

        public AnchoredTextSequence(ConversationTextEnum _conversation, TextSequenceType _sequenceType,
            TextSequencePriorityType _priorityType, GameObject _gameObject, Vector2 _offset, bool _fullScreenFade = true) :
            base(_conversation, _sequenceType, _priorityType, _fullScreenFade)
        {
            m_gameObject = _gameObject;
            m_cachedOffset = _offset;

            InitAnchoredTextSequence();
        }

        public AnchoredTextSequence(ConversationInfo _info, GameObject _gameObject, Vector2 _offset, bool _fullscreenFade = true) :
            base(_info.Conversation, _info.SequenceType, _info.PriorityType, _fullscreenFade)
        {
            m_gameObject = _gameObject;
            m_cachedOffset = _offset;

            InitAnchoredTextSequence();
        }
        #endregion

        public void CreateAnchor(Vector2 _position)
        {
            // Replaces any existing anchor; the setup below reuses m_cachedOffset from
            // construction.
            m_gameObject = PoolManager.Create<GameObject>(_position);
            InitAnchoredTextSequence();
        }

        private void InitAnchoredTextSequence()
        {
            HasMessageBoxTail = true;

            if (m_gameObject != null)
            {
                // Other sequence types keep the tail but are not attached to the object here.
                if (SequenceType == TextSequenceType.Overhead)
                {
                    SetTarget(m_gameObject, m_cachedOffset);
                }
            }
        }

        protected override void FireConversationOverEvent(DialogueReader _reader)
        {
            // Stays null when no reader is given, so the event then carries no progress.
            List<Dialogue> progress = null;
            if (_reader != null)
                progress = _reader.CurrentConversationProgress;

            EventManager.FireEvent(new ConversationOverEvent(EventType.ConversationOverEvent, progress, m_gameObject));

            // The item event always follows the conversation-over event, so listeners see the end
            // of the conversation first.
            if (_reader != null && _reader.GivenItem != null)
            {
                EventManager.FireEvent(new ItemEvent(EventType.ItemReceived, _reader.GivenItem));
            }
        }

        protected override void DetermineMessageStyle()
        {
            if (PriorityType == TextSequencePriorityType.Normal)
            {
                MessageStyle = MessageStyle.Dialogue;
            }
            else
            {
                MessageStyle = MessageStyle.Passive;
            }
        }
    }
}
