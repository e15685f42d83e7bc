/*
 * Message sequence anchored to an enemy. Both constructors hand their arguments to the base, store
 * the game object and offset again, then drop the message box tail and anchor the box to the
 * object at that offset, but only when SequenceType is First. Normal and other priorities both get
 * the Info style, and the regular message box gets its own padding after the base has built it.
 */
using Dad;
using Microsoft.Xna.Framework;
using System.Linq;

namespace DadQuest
{
    /// <summary>
    /// This subclass is used for enemies with messages that should not interrupt the game 
    /// or take over the screen while spawning and despawning.
    /// </summary>
    public class EnemyAnchoredTextSequence : AnchoredTextSequence
    {
        public EnemyAnchoredTextSequence(ConversationTextEnum _conversation, TextSequenceType _sequenceType, TextSequencePriorityType _priorityType, GameObject _gameObject, Vector2 _offset, bool _fullScreenFade = true)
            : base(_conversation, _sequenceType, _priorityType, _gameObject, _offset, _fullScreenFade)
        {
            m_gameObject = _gameObject;
            m_cachedOffset = _offset;

            InitEnemyAnchoredTextSequence();
        }

        public EnemyAnchoredTextSequence(DadQuest.src.components.ConversationInfo _info, GameObject _gameObject, Vector2 _offset, bool _fullscreenFade = true)
            : base(_info, _gameObject, _offset, _fullscreenFade)
        {
            m_gameObject = _gameObject;
            m_cachedOffset = _offset;

            InitEnemyAnchoredTextSequence();
        }

        /// <summary>
        /// Shared by both constructors so the anchoring rule lives in one place.
        /// </summary>
        private void InitEnemyAnchoredTextSequence()
        {
            this.HasMessageBoxTail = false;
            if (m_gameObject != null && this.SequenceType == TextSequenceType.First)
            {
                SetTarget(m_gameObject, m_cachedOffset);
            }
        }

        protected override void DetermineMessageStyle()
        {
            if (this.PriorityType == TextSequencePriorityType.Normal)
                this.MessageStyle = MessageStyle.Info;
            else
                this.MessageStyle = MessageStyle.Info;
        }

        protected override void CreateRegularMessageBox(MessageStyle _messageStyle, ref float _scale)
        {
            base.CreateRegularMessageBox(_messageStyle, ref _scale);
            // Applied after the base call, so it overrides any padding on the box the base just
            // created.
            this.MessageBox.SetPadding(new Vector4(7f, 1f, 10f, 9f));
        }
    }
}
