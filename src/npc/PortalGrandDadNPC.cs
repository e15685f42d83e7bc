/*
 * A stationary talking NPC that replaces its data with a fixed name and texture and opens an
 * active fullscreen tower conversation on interaction. Its InitState, PostInit and
 * conversation-over overrides only pass through to the base class.
 */
using Dad.components;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.npc
{
    public class PortalGrandDadNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Portal", "Dad"), TextureEnum.NPC_Other_1);
            base.Init(_data);
            // Set after base.Init, so wandering is off with a range of zero regardless of what the
            // base assigned.
            CanWander = false;
            WanderRange = 0;
        }
        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
        }
        public override void PostInit()
        {
            base.PostInit();
        }
        protected override void HandleInteraction()
        {
            StartConversation(ConversationTextEnum.NPC_PortalGrandDad_Tower, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
        }

        protected override void HandleConversationOverEvent(events.ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);
        }
    }
}
