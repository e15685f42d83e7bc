/*
 * A heirloom event that adds a read-only integer index to the heirloom data passed to the base.
 */
using DadQuest.src.inventory;

namespace DadQuest.src.events
{
    public class HeirloomIndexEvent : HeirloomEvent
    {
        private int m_index;
        public int Index { get { return m_index; } }

        public HeirloomIndexEvent(EventType _eventType, HeirloomData _heirloom, int _index) : base(_eventType, _heirloom)
        {
            m_index = _index;
        }
    }
}
