/*
 * A guard NPC that keeps a passive speech bubble running and offers an active fullscreen
 * conversation on interaction. PostInit stores the active conversation as ConversationInfo and
 * then starts the passive one. Whenever a conversation belonging to this NPC ends, the passive one
 * is started again. On interaction, a running passive conversation is stopped before the base
 * interaction handling runs, so the passive bubble is not left open alongside whatever the base
 * starts.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.cutscenes;
using DadQuest.src.events;

namespace DadQuest.src.npc
{
    public class GuardHinterNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Guard", "Hinter"), TextureEnum.NPC_GuardHinter);
            base.Init(_data);
        }

        public override void PostInit()
        {
            base.PostInit();
            ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_GuardHinter_Active, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
            StartConversation(ConversationTextEnum.NPC_GuardHinter_Passive, TextSequenceType.Regular, TextSequencePriorityType.Passive, false, true, true, null, 0f);
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);

            if (_event.GameObject == this)
            {
                StartConversation(ConversationTextEnum.NPC_GuardHinter_Passive, TextSequenceType.Regular, TextSequencePriorityType.Passive, false, true, true, null, 0f);
            }
        }

        protected override void HandleInteraction()
        {
            if (m_conversation != null && m_conversation.PriorityType == TextSequencePriorityType.Passive)
            {
                StopConversation();
            }
            base.HandleInteraction();
        }
    }
}
