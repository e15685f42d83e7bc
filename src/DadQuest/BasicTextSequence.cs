/*
 * Displays a conversation as a text sequence whose message style is always Info, built either from
 * separate conversation, sequence and priority values or from one ConversationInfo.
 */
using DadQuest.src.components;

namespace DadQuest
{
    public class BasicTextSequence : TextSequence
    {
        public BasicTextSequence(ConversationTextEnum _conversation, TextSequenceType _sequenceType, TextSequencePriorityType _priorityType, bool _fullScreenFade = true) : base(_conversation, _sequenceType, _priorityType, _fullScreenFade)
        {
            
        }

        public BasicTextSequence(ConversationInfo _info, bool _fullscreenFade = true) : this(_info.Conversation, _info.SequenceType, _info.PriorityType, _fullscreenFade)
        {

        }

        /// <summary>
        /// Ignores conversation, sequence type and priority when choosing the style.
        /// </summary>
        protected override void DetermineMessageStyle()
        {
            this.MessageStyle = MessageStyle.Info;
        }
    }
}
