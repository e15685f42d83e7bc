/*
 * A talking NPC with a fixed name and texture that, after base setup, takes an active fullscreen
 * conversation as its default and cannot be hit.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.npc
{
    public class SkilletBoyNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Skillet", "Boy"), TextureEnum.NPC_SkilletBoy);
            base.Init(_data);
        }

        public override void PostInit()
        {
            base.PostInit();
            ConversationInfo = new components.NPCConversationInfo(ConversationTextEnum.NPC_SkilletBoy_0, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
            m_canHit = false;
        }
    }
}
