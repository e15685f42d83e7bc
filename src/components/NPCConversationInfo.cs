/*
 * Conversation settings for an NPC: on top of the base text, layout, priority and movement flag,
 * it carries an event string, a delay, whether to turn toward the player and a volume. When these
 * are left out, it is a full-screen, active, non-moving talk that turns toward the player at
 * volume 1.
 */
using Dad;
using DadQuest.src.events;

namespace DadQuest.src.components
{
    public class NPCConversationInfo : ConversationInfo
    {
        public string EventTriggerString;
        public float TriggerDelay;
        public bool TurnTowardsPlayer;
        public float Volume;

        public NPCConversationInfo(
            ConversationTextEnum _conversation, 
            TextSequenceType _type = TextSequenceType.Fullscreen, 
            TextSequencePriorityType _priority = TextSequencePriorityType.Active, 
            bool _canMove = false, 
            string _eventTriggerString = null, 
            float _triggerDelay = 0f, 
            bool _turnTowardsPlayer = true, 
            float _volume = 1f)
            : base(_conversation, _type, _priority, _canMove)
        {
            this.CanMove = _canMove;
            this.EventTriggerString = _eventTriggerString;
            this.TriggerDelay = _triggerDelay;
            this.TurnTowardsPlayer = _turnTowardsPlayer;
            this.Volume = _volume;
        }

    }
}
