/*
 * A cutscene whose timeline opens the given prisoner's active fullscreen conversation and then
 * yields one frame; the timeline does not wait for that conversation to finish.
 */
using System.Collections;
using DadQuest.src.npc;

namespace DadQuest.src.cutscenes
{
    public class Tutorial_PrisonerEscape : Dad.Sequence
    {
        private PrisonerNPC m_prisoner;

        public Tutorial_PrisonerEscape(PrisonerNPC _prisoner)
        {
            m_prisoner = _prisoner;
        }

        protected override IEnumerator Timeline()
        {
            m_prisoner.StartConversation(ConversationTextEnum.NPC_TutorialPrisonerActive, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
            yield return null;
        }
    }
}
