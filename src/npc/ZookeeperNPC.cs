/*
 * A talking zookeeper that uses Data.StoredID as a one-shot trigger. The first PostInit seeds it
 * with the object ID. A fire node event whose Tag equals StoredID and trims to "LevelTwo" starts a
 * fullscreen conversation, switches the passive conversation to the post-level text and clears
 * StoredID to "". Because of that cleared value, later PostInit calls restore the post-level
 * passive conversation, and the trigger cannot fire again.
 */
using Dad.components;
using Dad;
using DadQuest.src.components;
using DadQuest.src.events;

namespace DadQuest.src.npc
{

    public class ZookeeperNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Name = new Name("Zoo", "Keeper");
            _data.NPCSprite = TextureEnum.NPC_Scientist;
            base.Init(_data);
        }

        protected override void HandleFireNodeEvent(FireNodeEvent _fireNodeEvent)
        {
            // StoredID is compared with the untrimmed Tag, while only the "LevelTwo" check uses
            // the trimmed one.
            if (m_data.StoredID == _fireNodeEvent.Tag && _fireNodeEvent.Tag.Trim() == "LevelTwo")
            {
                StartConversation(ConversationTextEnum.NPC_ZooChildLevelActive, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ZooChildLevelPassive, TextSequenceType.Regular, TextSequencePriorityType.Passive, false);
                // The empty value both blocks this event from matching again and tells PostInit
                // the conversation has already happened.
                m_data.StoredID = "";
            }
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // Only the state name and tags are passed on; _connections is not forwarded.
            base.InitState(_stateName, _tags);
            ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ZooPreChildLevelPassive, TextSequenceType.Regular, TextSequencePriorityType.Passive, false);
        }

        public override void PostInit()
        {
            base.PostInit();

            // Seeding only when null keeps an empty, already-used value from being overwritten.
            if (m_data.StoredID == null)
            {
                m_data.StoredID = ID;
            }
            else if (m_data.StoredID == "")
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ZooChildLevelPassive, TextSequenceType.Regular, TextSequencePriorityType.Passive, false);
            }
        }
    }

}
