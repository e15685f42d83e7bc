/*
 * Game event carrying an item and an optional callback. The two-argument constructor leaves
 * Callback null, so handlers must check it before invoking.
 */
using DadQuest.src.inventory;
using Dad;

namespace DadQuest.src.events
{
    public class ItemEvent : GameEvent
    {
        //void delegate that fires after the item notification is hidden
        public delegate void VoidDelegate();
        public VoidDelegate Callback;

        private ItemData m_item;
        public ItemData Item
        {
            get { return m_item; }
        }

        public ItemEvent(EventType _eventType, ItemData _item) : base(_eventType)
        {
            this.m_item = _item;
        }

        public ItemEvent(EventType _eventType, ItemData _item, VoidDelegate _callback) : base(_eventType)
        {
            this.m_item = _item;
            this.Callback = _callback;
        }
    }
}
