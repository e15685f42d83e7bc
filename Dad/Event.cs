using System.Collections.Generic;

namespace Dad
{
    /// <summary>A message with an integer id, handed to everything subscribed to that id.</summary>
    public class Event
    {
        public int Id;
        public string Name { get; set; }

        public Event(int _id)
        {
            Id = _id;
        }

        /// <summary>Runs once when the event is fired, before its subscribers see it.</summary>
        public virtual void ProcessEvent()
        {
        }
    }

    public interface IEventHandler
    {
        /// <summary>False while the handler belongs to a scene that is not running.</summary>
        bool Listening { get; }
        void HandleEvent(Event _event);
    }

    public static class EventManager
    {
        private static readonly Dictionary<int, List<IEventHandler>> s_subscribers = new Dictionary<int, List<IEventHandler>>();

        public static void Subscribe(int _eventId, IEventHandler _handler)
        {
            if (!s_subscribers.TryGetValue(_eventId, out List<IEventHandler> list))
            {
                s_subscribers[_eventId] = list = new List<IEventHandler>();
            }
            if (!list.Contains(_handler))
                list.Add(_handler);
        }

        public static void Unsubscribe(int _eventId, IEventHandler _handler)
        {
            if (s_subscribers.TryGetValue(_eventId, out List<IEventHandler> list))
                list.Remove(_handler);
        }

        /// <summary>
        /// Processes the event, then hands it to each subscriber of its id, in the order they
        /// subscribed. Subscribers added or removed meanwhile take effect for the next event.
        /// </summary>
        public static void FireEvent<T>(T _event) where T : Event
        {
            _event.ProcessEvent();
            if (!s_subscribers.TryGetValue(_event.Id, out List<IEventHandler> list))
                return;
            foreach (IEventHandler handler in list.ToArray())
            {
                if (handler.Listening)
                    handler.HandleEvent(_event);
            }
        }

        public static void Clear()
        {
            s_subscribers.Clear();
        }
    }
}
