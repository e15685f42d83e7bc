/*
 * Stores a conversation's dialogues by title, with a separate list of titles in the order they
 * were added, which the dictionary itself does not promise. AddDialogue fills both together and
 * GetDialogue looks one up by title. The choice queries scan every stored dialogue.
 */
using System.Collections.Generic;

namespace DadQuest
{
    public class DialogueTree
    {
        private Dictionary<string, Dialogue> m_dialogueTree;
        private List<string> m_dialogueKeys;
        private string m_dialogueName;

        public Dictionary<string, Dialogue> DialogueMap { get { return m_dialogueTree; } }
        public List<string> DialogueKeys { get { return m_dialogueKeys; } }

        public string Name
        {
            get { return m_dialogueName; }
            set { m_dialogueName = value; }
        }

        public DialogueTree()
        {
            m_dialogueTree = new Dictionary<string, Dialogue>();
            m_dialogueKeys = new List<string>();
        }

        public void AddDialogue(string _title, Dialogue _dialogue)
        {
            // Dictionary.Add throws on a duplicate title before the key list is touched, so the
            // two collections stay in step.
            m_dialogueTree.Add(_title, _dialogue);
            m_dialogueKeys.Add(_title);
        }

        public Dialogue GetDialogue(string _dialogueTitle)
        {
            Dialogue returnValue = null;
            // TryGetValue leaves null for an unknown title, so callers get null instead of an
            // exception.
            m_dialogueTree.TryGetValue(_dialogueTitle, out returnValue);
            return returnValue;
        }

        public List<ChoiceList> GetChoiceLists()
        {
            var choiceLists = new List<ChoiceList>();

            foreach(var keyvaluepair in m_dialogueTree)
            {
                var dialogue = keyvaluepair.Value;
                var choiceList = dialogue.GetChoices();

                if(choiceList != null)
                {
                    choiceLists.Add(choiceList);
                }
            }

            // Returns null rather than an empty list when no dialogue has choices, so callers must
            // check for null.
            if(choiceLists.Count > 0) return choiceLists;
            return null;
        }


        public bool HasChoices()
        {
            foreach(var dialogue in m_dialogueTree)
            {
                if(dialogue.Value.HasChoices())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
