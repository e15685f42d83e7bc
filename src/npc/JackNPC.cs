/*
 * A talking NPC that ignores the data passed to Init and builds a new record with a fixed name and
 * texture. On interaction it starts an active fullscreen conversation, then sets up player and NPC
 * portraits on the conversation just started.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.npc
{
    public class JackNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Owen", "Carter"), TextureEnum.NPC_Jack);
            base.Init(_data);
        }

        protected override void HandleInteraction()
        {
            StartConversation(ConversationTextEnum.NPC_JackConversation, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
            m_conversation.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_Jack, 0.2f, true, events.PortraitSide.Right);
        }
    }
}
