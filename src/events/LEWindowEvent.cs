/*
 * A game event that carries an editor window, held in a public field, with its event type.
 */
using DadQuest.src.leveleditor.windows;

namespace DadQuest.src.events
{
    public class LEWindowEvent : GameEvent
    {
        public LEWindow Window;

        public LEWindowEvent(EventType _type, LEWindow _window) : base(_type)
        {
            this.Window = _window;
        }
    }
}
