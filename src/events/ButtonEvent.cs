/*
 * Game event that carries a button's new on/off state and the object that caused it, under
 * whichever event type the creator passes.
 */
using Dad;

using DadQuest.src.objects;

namespace DadQuest.src.events
{
    public class ButtonEvent : GameEvent
    {
        #region Attributes

        public bool State;
        public GameObject Source;
        #endregion

        #region Init

        public ButtonEvent(EventType _eventType, bool _state, GameObject _source) : base (_eventType)
        {
            State = _state;
            Source = _source;
        }
        #endregion
    }
}
