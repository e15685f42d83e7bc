/*
 * Wraps a Command in a game event. LEDecoratorToken, for example, fires one with EventType.Command
 * after each drag.
 */
using Dad;
using DadQuest.src.leveleditor;

namespace DadQuest.src.events
{
    public class CommandEvent : GameEvent
    {
        protected Command m_command;

        public Command Command
        {
            get
            {
                return m_command;
            }
        }

        public CommandEvent(EventType _eventType, Command _command) : base(_eventType)
        {
            m_command = _command;
        }
    }
}
