/*
 * A base for talking NPCs that own an optional quest component. The interaction indicator shows
 * only once the quest is complete, the quest indicator only while it is incomplete and the NPC is
 * not talking, and each update copies the NPC's visibility onto the quest indicator.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;

namespace DadQuest.src.npc
{
    public abstract class QuestNPC : TalkingNPC
    {
        public QuestComponent QuestComponent;
        protected abstract QuestComponent CreateQuest();
        public QuestNPC()
        {
            // CreateQuest is a virtual call from the constructor, so a subclass override runs
            // before that subclass's own constructor body and cannot rely on its fields being set
            // there.
            QuestComponent = CreateQuest();
            if (QuestComponent != null)
            {
                AddComponent(QuestComponent);
            }
        }

        protected override bool CanDisplayInteractionIndicator()
        {
            return base.CanDisplayInteractionIndicator() && QuestComponent != null && QuestComponent.QuestInfo.QuestComplete;
        }

        protected virtual bool CanDisplayQuestIndicator()
        {
            return QuestComponent != null && !QuestComponent.QuestInfo.QuestComplete && !m_talking;
        }

        public override void Update()
        {
            base.Update();
            if (QuestComponent != null && QuestComponent.QuestIndicator != null)
            {
                QuestComponent.QuestIndicator.Visible = Visible;
            }
        }
    }
}
