/*
 * Holds one dialogue option: its display text, the title of the dialogue it leads to, and an
 * optional heirloom the player must have, parsed from that heirloom's name.
 */
using System;

namespace DadQuest
{
    public class Choice
    {
        private string m_choiceText;
        public string ChoiceText { get { return m_choiceText; } }
        private string m_nextDialogueTitle;
        public string NextDialogueTitle { get { return m_nextDialogueTitle; } }
        private HeirloomEnum? m_requiredItem;
        public HeirloomEnum? RequiredItem { get { return m_requiredItem; } }

        public Choice(string _choiceText, string _nextDialogueTitle, string _requiredItem)
        {
            m_choiceText = _choiceText;
            m_nextDialogueTitle = _nextDialogueTitle;

            if(_requiredItem != null)
            {
                // Enum.Parse throws on a name that is not a HeirloomEnum member; a null name
                // leaves RequiredItem null.
                m_requiredItem = (HeirloomEnum)Enum.Parse(typeof(HeirloomEnum), _requiredItem);
            }
        }
    }
}
