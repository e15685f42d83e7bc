// FireEventNode: an invisible level node that fires a FireNodeEvent with its Tag when a connected
// button or trigger switches on (see FireNodeEvent for what tags such as "Sequence|Name" do).
using System.Linq;
using Dad;
using DadQuest.src.events;

namespace DadQuest.src.objects
{
    /// <summary>
    /// Listens to the buttons, triggers and check nodes it is connected to and fires its event
    /// each time one of them switches on.
    /// </summary>
    public class FireEventNode : DQGameObject
    {
        public FireEventNode() : base(null, null)
        {
            Visible = false;
            SubscribeToEvent(EventType.ButtonEvent);
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            if (_gameEvent.Type == EventType.ButtonEvent)
            {
                ButtonEvent buttonEvent = (ButtonEvent)_gameEvent;
                if (buttonEvent.State && HasConnections && Connections.Contains(buttonEvent.Source))
                {
                    Fire();
                }
            }
        }

        /// <summary>Fires a FireNodeEvent carrying this node's Tag; false when it may not fire.</summary>
        public virtual bool Fire()
        {
            EventManager.FireEvent(new FireNodeEvent(EventType.FireNodeEvent, Tag));
            return true;
        }
    }
}
