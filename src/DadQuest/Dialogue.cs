using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using Dad;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace DadQuest
{
    /// <summary>
    /// One node of a dialogue tree. Its body holds the display text plus [[ ]] links. A link
    /// containing '|' is a choice; a plain link is a jump target.
    /// </summary>
    public class Dialogue
    {
        private string m_title;
        public string Title { get { return m_title; } }

        //not sure if I'll need this but seems like a good move
        private string m_tags;
        public string TagString { get { return m_tags; } }

        private string m_text;
        public string Body { get { return m_text; } }

        private int m_colorID;

        public string[] GetTags()
        {
            // Splitting never returns an empty array, so an empty tag string gives one empty tag
            // that matches nothing. A null tag string throws here.
            return m_tags.Split(',');
        }

        public Dialogue(string _title, string _tags, string _text, int _colorID)
        {
            m_title = _title;
            m_tags = _tags;
            m_text = _text;
            m_colorID = _colorID;
        }

        public ChoiceList GetChoices()
        {
            string[] informationStrings = null;
            return GetChoices(out informationStrings);
        }

        public ChoiceList GetChoices(out string[] informationStrings)
        {
            informationStrings = TextManager.GetTextBetween(m_text, "[[", "]]");

            bool containsChoices = false;
            for(int i = 0; i < informationStrings.Length; i++)
            {
                //if has a |, it is a choice.  If it doesn't, its not a choice, but info that is sent to the Evaluate function that was triggered earlier
                if (informationStrings[i].Contains('|'))
                {
                    containsChoices = true;
                    break;
                }
            }

            if (containsChoices)
            {
                Choice[] choiceArray = new Choice[informationStrings.Length];
                ChoiceType choiceType = ChoiceType.Text;
                for (int i = 0; i < choiceArray.Length; i++)
                {
                    //should be 2 or 3 (for item)
                    string[] subStrings = informationStrings[i].Replace("[", "").Replace("]", "").Split('|');

                    // The first part is the text shown for the choice and the second is the title it
                    // leads to.
                    string choiceText = subStrings[0];
                    string nextDialogueTitle = subStrings[1];
                    string data = null;
                    if (subStrings.Length > 2)
                    {
                        data = subStrings[2];
                        // If any choice carries a third part, the whole list becomes an item
                        // choice, even if the others do not.
                        choiceType = ChoiceType.Item;
                    }

                    choiceArray[i] = new Choice(choiceText, nextDialogueTitle, data);
                }

                ChoiceList list = new ChoiceList();
                list.ChoiceType = choiceType;
                for (int i = 0; i < choiceArray.Length; i++)
                {
                    list.AddChoice(choiceArray[i]);
                }

                return list;
            }
            else
                return new ChoiceList();
        }

        public bool HasChoices()
        {
            var informationStrings = TextManager.GetTextBetween(m_text, "[[", "]]");
            foreach (var info in informationStrings)
            {
                //if has a |, it is a choice.  If it doesn't, its not a choice, but info that is sent to the Evaluate function that was triggered earlier
                if (info.Contains('|'))
                {
                    return true;
                }
            }

            return false;
        }

        public string NextDialogueTitle()
        {
            string[] informationStrings = null;
            var choices = GetChoices(out informationStrings);

            // Only the first link is followed. Null means either the end of the conversation or
            // that the player must choose.
            if (!choices.HasChoices && informationStrings.Length > 0)
                return informationStrings[0].Replace("[", "").Replace("]", "");

            return null;
        }

        public string Text
        {
            get
            {
                //minus the text in the brackets of each 
                var informationStrings = TextManager.GetTextBetween(m_text, "[[", "]]");

                string temp = m_text;
                for (int i = 0; i < informationStrings.Length; i++)
                {
                    // Each link's extracted text is removed from the body, with the edges trimmed
                    // after each removal.
                    temp = temp.Replace(informationStrings[i], "");
                    temp = temp.Trim();
                }

                return temp;
            }
        }

        public bool ShouldAutoAdvance(out float _pageTurnTime, out bool _ignoreInput)
        {
            _pageTurnTime = 0f;
            _ignoreInput = false;
            string[] tags = GetTags();
            foreach (var tag in tags)
            {
                string[] components = tag.Split('|');
                // Tags are not trimmed here, so "Timed" must follow the comma directly. The first
                // Timed tag wins.
                if (components[0] == "Timed")
                {
                    // The second part is the page turn time. An optional third part must parse as
                    // a boolean, such as "true", or it throws.
                    _pageTurnTime = float.Parse(components[1], System.Globalization.CultureInfo.InvariantCulture);
                    if (components.Length > 2)
                        _ignoreInput = Boolean.Parse(components[2]);
                    return true;
                }
            }

            return false;
            
        }
    }
}
