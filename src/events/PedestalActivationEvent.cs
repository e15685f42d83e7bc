// PedestalActivationEvent: tells the pedestal with a given ID to rise (true) or sink (false).
namespace DadQuest.src.events
{
    public class PedestalActivationEvent : GameEvent
    {
        /// <summary>Level ID of the pedestal that should react.</summary>
        public string ID { get; private set; }
        public bool State { get; private set; }
        /// <summary>Seconds the rise or sink takes.</summary>
        public float Duration { get; private set; }

        public PedestalActivationEvent(EventType _eventType, string _id, bool _state, float _duration) : base(_eventType)
        {
            ID = _id;
            State = _state;
            Duration = _duration;
        }
    }
}
