/*
 * Plain holder for a conversation, its sequence type and priority, and a CanMove flag that
 * defaults to false.
 */
namespace DadQuest.src.components
{
    public class ConversationInfo
    {
        public ConversationTextEnum Conversation;
        public TextSequenceType SequenceType;
        public TextSequencePriorityType PriorityType;
        public bool CanMove;

        public ConversationInfo(ConversationTextEnum _conversation, TextSequenceType _type, TextSequencePriorityType _priority, bool _canMove = false)
        {
            this.Conversation = _conversation;
            this.SequenceType = _type;
            this.PriorityType = _priority;
            this.CanMove = _canMove;
        }
    }
}
