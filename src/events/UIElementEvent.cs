/*
 * A game event that carries a UI element, held in a public field, with its event type.
 */
using DadQuest.src.leveleditor;

namespace DadQuest.src.events
{
    public class UIElementEvent : GameEvent
    {
        public UIElement UIElement;

        public UIElementEvent(EventType _eventType, UIElement _uiElement) : base(_eventType)
        {
            UIElement = _uiElement;
        }
    }
}
