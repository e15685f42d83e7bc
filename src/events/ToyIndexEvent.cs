/*
 * Adds an integer index to a toy event; the index is set once in the constructor and exposed
 * read-only as Index.
 */
using DadQuest.src.inventory;

namespace DadQuest.src.events
{
    public class ToyIndexEvent : ToyEvent
    {
        private int m_index;

        public int Index
        {
            get { return m_index; }
        }

        public ToyIndexEvent(EventType _eventType, ToyData _toy, int _index)
            : base(_eventType, _toy)
        {
            m_index = _index;
        }
    }
}
