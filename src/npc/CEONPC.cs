/*
 * A CEO who stands still and can't be hit. In the Tutorial region his default talk is a passive,
 * regular conversation. Whenever one of his conversations there ends on dialogue titled "Leave",
 * StartPassiveCEOText starts that passive talk again, so in the tutorial he keeps talking.
 */
using Dad;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.npc
{
    public class CEONPC : TalkingNPC
    {

        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("CEO", "Dad"), TextureEnum.NPC_CEODad);
            base.Init(_data);

            // Outside the tutorial the ConversationInfo is left as base.Init set it.
            if(LevelManager.CurrentRegion.Region == RegionEnum.Tutorial)
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_CEOPassiveTutorialConversation, TextSequenceType.Regular, TextSequencePriorityType.Passive, false);
            }

            CanWander = false;
            WasWandering = false;
            HittingEnabled = false;
        }

        public void StartPassiveCEOText()
        {
            // Wandering is cleared before the talk starts, so he speaks in place.
            CanWander = false;
            WasWandering = false;
            StartConversation(ConversationTextEnum.NPC_CEOPassiveTutorialConversation, TextSequenceType.Regular, TextSequencePriorityType.Passive, false, true, true);
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);

            if(_event.GameObject == this && _event.LastDialogue.Title == "Leave" && LevelManager.CurrentRegion.Region == RegionEnum.Tutorial)
            {
                StartPassiveCEOText();
            }
        }
    }
}
