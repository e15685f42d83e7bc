/*
 * A talking NPC that replaces its data with a fixed name and texture, wanders within a range of
 * 20, and opens an active fullscreen hint conversation on interaction.
 */
using Dad.components;

namespace DadQuest.src.npc
{
    public class LedgeGrabHintNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Wall", "HangTeach"), TextureEnum.NPC_Power_5);
            base.Init(_data);
            
            // These are set after base.Init, so they are the values in place once Init returns.
            CanWander = true;
            WanderRange = 20;
        }

        protected override void HandleInteraction()
        {
            StartConversation(ConversationTextEnum.NPC_LedgeGrabHinter, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
        }

        protected override void HandleConversationOverEvent(events.ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);
        }
    }
}
