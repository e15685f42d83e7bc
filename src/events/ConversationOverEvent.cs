/*
 * Game event carrying the nodes a finished conversation passed through, plus an optional game
 * object. It keeps the list it is given rather than a copy, and LastDialogue throws when that list
 * is empty.
 */
using Dad;
using System.Collections.Generic;

namespace DadQuest.src.events
{
    public class ConversationOverEvent : GameEvent
    {
        public List<Dialogue> FinalDialogueList;
        public Dialogue LastDialogue
        {
            get { return FinalDialogueList[FinalDialogueList.Count - 1]; }
        }

        public GameObject GameObject;

        public ConversationOverEvent(EventType _eventType, List<Dialogue> _finalDialogueList) : base(_eventType)
        {
            FinalDialogueList = _finalDialogueList;
        }

        public ConversationOverEvent(EventType _eventType, List<Dialogue> _finalDialogueList, GameObject _gameObject) : base(_eventType)
        {
            FinalDialogueList = _finalDialogueList;
            GameObject = _gameObject;
        }
    }
}
