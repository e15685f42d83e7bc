// EventListener: lets an object that is not a GameObject (a sequence, a toy handler) receive events.
using System;
using System.Collections.Generic;
using Dad;

namespace DadQuest.src.events
{
    /// <summary>
    /// Hands every event it is subscribed to on to one handler method. It remembers its
    /// subscriptions, so UnsubscribeFromAll can drop them and SubscribeToAll can take them up
    /// again.
    /// </summary>
    public class EventListener : IEventHandler
    {
        private readonly Action<Event> m_handler;
        private readonly List<int> m_eventIds = new List<int>();

        public EventListener(Action<Event> _handler)
        {
            m_handler = _handler;
        }

        bool IEventHandler.Listening
        {
            get { return true; }
        }

        void IEventHandler.HandleEvent(Event _event)
        {
            m_handler?.Invoke(_event);
        }

        public void SubscribeToEvent(int _eventId)
        {
            if (!m_eventIds.Contains(_eventId))
                m_eventIds.Add(_eventId);
            EventManager.Subscribe(_eventId, this);
        }

        public void UnsubscribeFromEvent(int _eventId)
        {
            m_eventIds.Remove(_eventId);
            EventManager.Unsubscribe(_eventId, this);
        }

        /// <summary>Takes up again every subscription this listener has made.</summary>
        public void SubscribeToAll()
        {
            foreach (int eventId in m_eventIds)
                EventManager.Subscribe(eventId, this);
        }

        /// <summary>Stops receiving events, keeping the list for SubscribeToAll.</summary>
        public void UnsubscribeFromAll()
        {
            foreach (int eventId in m_eventIds)
                EventManager.Unsubscribe(eventId, this);
        }
    }
}
