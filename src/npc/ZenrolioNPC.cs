/*
 * A talking NPC with a fixed name and texture, whatever data is passed in. Interacting opens a
 * full-screen conversation showing the player's and this NPC's portraits.
 */
using Dad;

namespace DadQuest.src.npc
{
    public class ZenrolioNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Marla","Penrose"), TextureEnum.NPC_Zenrolio);
            base.Init(_data);
        }

        protected override void HandleInteraction()
        {
            StartConversation(ConversationTextEnum.NPC_ZenrolioConversation, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, true, true);
            m_conversation.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_Zenrolio);
        }
    }
}
