/*
 * A stationary talking NPC that picks its conversation at random from every conversation whose
 * name contains "NPC_TutorialPasswordConversation_". It draws one in InitState and again after
 * each fire node event, so the next talk may differ. At least one matching conversation must
 * exist, or indexing the list fails.
 */
using System.Collections.Generic;
using DadQuest.src.levelgeneration;
using DadQuest.src.components;
using Dad;
using Dad.tween;
using Microsoft.Xna.Framework;
using DadQuest.src.events;

namespace DadQuest.src.npc
{
    public class TutorialPasswordTalkerNPC : TalkingNPC
    {
        private List<ConversationTextEnum> m_possibleConversations;

        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Petrichor", "Lover"), TextureEnum.NPC_Loyal_2);
            base.Init(_data);
        }

        protected override void HandleFireNodeEvent(FireNodeEvent _fireNodeEvent)
        {
            base.HandleFireNodeEvent(_fireNodeEvent);
            // The new pick is made after the base has handled the event, so it applies to the
            // following conversation.
            ConversationInfo.Conversation = m_possibleConversations[DadMath.RandomRange(0, m_possibleConversations.Count)];
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
            CanWander = false;
            // The list is filled here, so InitState must run before any fire node event uses it.
            m_possibleConversations = TextManager.GetConversationsContaining("NPC_TutorialPasswordConversation_");
            ConversationInfo = new NPCConversationInfo(m_possibleConversations[DadMath.RandomRange(0, m_possibleConversations.Count)], TextSequenceType.Regular, TextSequencePriorityType.Passive, false, "CrouchLook");
        }
    }
}
