/*
 * Passive node that flips its state each time a connected ButtonBase fires a ButtonEvent, whatever
 * state that button reports.
 */
using System;
using System.Linq;
using Dad;
using Dad.components;
using DadQuest.src.events;

namespace DadQuest.src.objects
{
    public class ToggleNode : PassiveButtonBase
    {
        public ToggleNode()
            : base()
        {
            this.SubscribeToEvent( EventType.ButtonEvent );
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch (_gameEvent.Type)
            {
                case EventType.ButtonEvent:
                    {
                        ButtonEvent buttonEvent = (ButtonEvent)_gameEvent;
                        // Events from unconnected sources, or from objects that are not buttons,
                        // are ignored.
                        if (this.HasConnections && this.Connections.Contains(buttonEvent.Source) && buttonEvent.Source is ButtonBase)
                        {
                            this.ToggleState( true );
                        }

                        break;
                    }
            }
        }
    }
}
