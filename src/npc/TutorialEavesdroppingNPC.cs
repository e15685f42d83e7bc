/*
 * A stationary talking NPC. Init discards the incoming data and builds fresh data with a fixed
 * name and texture. InitState turns off wandering and sets a passive, regular conversation that
 * passes the "EavesdropPassive" string as its last argument.
 */
using DadQuest.src.levelgeneration;
using DadQuest.src.components;
using Dad;
using Dad.tween;
using Microsoft.Xna.Framework;
using DadQuest.src.events;

namespace DadQuest.src.npc
{
    public class TutorialEavesdroppingNPC : TalkingNPC
    {

        public override void Init(NPCData _data)
        {
            // The argument is replaced, so nothing from the caller's data reaches the base.
            _data = new NPCData(new Name("Eaves", "Dropping"), TextureEnum.NPC_Loyal_1);
            base.Init(_data);
        }

        protected override void HandleFireNodeEvent(FireNodeEvent _fireNodeEvent)
        {
            base.HandleFireNodeEvent(_fireNodeEvent);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // Only the state name and tags are passed on; _connections is not forwarded.
            base.InitState(_stateName, _tags);
            CanWander = false;

            ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_TutorialEavesdropping, TextSequenceType.Regular, TextSequencePriorityType.Passive, false, "EavesdropPassive");
        }
    }

}
