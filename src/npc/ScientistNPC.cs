/*
 * A tutorial scientist whose one-shot conversations are triggered by FireNodeEvents. On first load
 * PostInit stores the object's ID in m_data.StoredID; a fire node whose tag equals that value
 * starts the conversation chosen by the tag and then sets the value to an empty string. InitState
 * picks the default conversation from the object's ID.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.cutscenes;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.npc
{
    public class ScientistNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Name = new Name("TM", "Scientist");
            _data.NPCSprite = TextureEnum.NPC_Scientist;
            base.Init(_data);
        }

        public override void PostInit()
        {
            base.PostInit();

            if (m_data.StoredID == null)
            {
                m_data.StoredID = this.ID;
            }
        }

        protected override void HandleFireNodeEvent(events.FireNodeEvent _fireNodeEvent)
        {
            // The base handler runs for every fire node, before the stored-ID check.
            base.HandleFireNodeEvent(_fireNodeEvent);

            // Matching against the stored ID ties each scientist to the fire node sharing its ID;
            // the scientist with ID ScientistTwo answers only the ScientistTwo tag, and once the
            // value is empty no non-empty tag matches again.
            if (m_data.StoredID == _fireNodeEvent.Tag)
            {
                if (_fireNodeEvent.Tag == "ScientistOne")
                {
                    StartConversation(ConversationTextEnum.NPC_ScientistConversation_MovementRoomEntrance, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
                }            
                else if (_fireNodeEvent.Tag == "ScientistTwo")
                {
                    StartConversation(ConversationTextEnum.NPC_ScientistConversation_SadDads, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
                }
                else if (_fireNodeEvent.Tag == "ScientistThree")
                {
                    TurnTowardsPlayer();
                    StartConversation(ConversationTextEnum.NPC_CombatRoom_Intro, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
                }
                else if (_fireNodeEvent.Tag == "ScientistFour")
                {
                    StartConversation(ConversationTextEnum.NPC_ScientistConversation_ZooRoomEntrance, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
                }
                else if (_fireNodeEvent.Tag == "PassiveScience1")
                {
                    StartConversation(ConversationTextEnum.NPC_PassiveScience_1, TextSequenceType.Regular, TextSequencePriorityType.Passive, false, false, false);
                }
                else if (_fireNodeEvent.Tag == "PassiveScience2")
                {
                    StartConversation(ConversationTextEnum.NPC_PassiveScience_2, TextSequenceType.Regular, TextSequencePriorityType.Passive, false, false, false);
                }
                else if (_fireNodeEvent.Tag == "PassiveScience3")
                {
                    StartConversation(ConversationTextEnum.NPC_PassiveScience_3, TextSequenceType.Regular, TextSequencePriorityType.Passive, false, false, false);
                }
                else if (_fireNodeEvent.Tag == "Dadge")
                {
                    StartConversation(ConversationTextEnum.NPC_DadgeTutorial, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, false);
                    // Besides starting the tutorial, this replaces the default conversation, so
                    // later interactions get the passive Dadge line.
                    ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_DadgeTutorial_Passive, TextSequenceType.Regular, TextSequencePriorityType.Active);
                }

                // The value is cleared for any matching tag, including one that none of the
                // branches above handles.
                m_data.StoredID = "";
            }
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // Connections are not forwarded; the base receives null.
            base.InitState(_stateName, _tags, null);

            // ScientistTwo and Dadge get their own default lines, and every other ID gets the busy
            // line.
            if (ID == "ScientistTwo")
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_SadDads_Passive, TextSequenceType.Regular, TextSequencePriorityType.Active);
            }
            else if (ID == "Dadge")
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_DadgeTutorial_PrePassive, TextSequenceType.Regular, TextSequencePriorityType.Active);
            }
            else
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ScientistBusy, TextSequenceType.Regular, TextSequencePriorityType.Active);
            }            
        }
    }
}
