/*
 * A growable list of Choice objects tagged with a ChoiceType. HasChoices turns true once one
 * choice is added, and Choices returns the live list, so callers can change it directly.
 */
using System.Collections.Generic;

namespace DadQuest
{
    public class ChoiceList
    {
        private ChoiceType m_choiceType;
        public ChoiceType ChoiceType { get { return m_choiceType; } set { m_choiceType = value; } }
        private List<Choice> m_choices;
        public List<Choice> Choices { get { return m_choices; } }
        public bool HasChoices
        {
            get
            {
                return m_choices.Count > 0 ? true : false;
            }
        }

        public ChoiceList()
        {
            m_choices = new List<Choice>();
        }

        public void AddChoice(Choice _choice)
        {
            m_choices.Add(_choice);
        }
    }
}
