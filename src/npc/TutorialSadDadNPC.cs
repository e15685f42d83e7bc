/*
 * A stationary talking NPC that starts with the NPC_SadDads_0 conversation. On each fire node
 * event, the TutorialSadDadActive flag chooses between NPC_SadDads_0 and NPC_SadDads_1 before the
 * base handles the event.
 */
using DadQuest.src.levelgeneration;
using DadQuest.src.components;
using Dad;
using Dad.tween;
using Microsoft.Xna.Framework;
using DadQuest.src.events;

namespace DadQuest.src.npc
{
    public class TutorialSadDadNPC : TalkingNPC
    {

        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Sad", "Dad"), TextureEnum.NPC_Intel_3);
            base.Init(_data);
        }
        protected override void HandleFireNodeEvent(FireNodeEvent _fireNodeEvent)
        {
            // The choice is made before the base call so it is already in place when the base
            // handles the event.
            if (Flags.GetBool(FlagType.TutorialSadDadActive))
            {
                ConversationInfo.Conversation = ConversationTextEnum.NPC_SadDads_0;
            }
            else
            {
                ConversationInfo.Conversation = ConversationTextEnum.NPC_SadDads_1;
            }
            base.HandleFireNodeEvent(_fireNodeEvent);
        }
        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags);
            CanWander = false;
            // Same passive setup as the other tutorial NPCs, with an extra 0.5 argument.
            ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_SadDads_0, TextSequenceType.Regular, TextSequencePriorityType.Passive, false, "CrouchLook", 0.5f);
        }
    }
}
