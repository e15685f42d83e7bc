/*
 * Base component for game code. It casts engine events to GameEvent and routes them to an
 * overridable HandleEvent, and it lets subscriptions use the game's EventType enum by converting
 * it to the engine's integer ids.
 */
using Dad;
using DadQuest.src.events;

namespace DadQuest.src.components
{
    public class DQComponent : Component
    {
        public DQGameObject DQGameObject
        {
            get
            {
                return (DQGameObject)GameObject;
            }
        }

        protected override void HandleEventPrivate(Event _event)
        {
            base.HandleEventPrivate(_event);
            // Any event reaching here that is not a GameEvent makes this cast throw.
            HandleEvent((GameEvent)_event);
        }

        protected virtual void HandleEvent(GameEvent _gameEvent)
        {

        }

        public void SubscribeToEvent(EventType _eventType)
        {
            base.SubscribeToEvent((int)_eventType);
        }

        public void UnsubscribeFromEvent(EventType _eventType)
        {
            base.UnsubscribeFromEvent((int)_eventType);
        }
    }
}
