/*
 * Items at indices 0 to m_cursor have not come out yet this round. Next swaps a random one of them
 * to m_cursor and then shrinks the range by one.
 */
using System.Collections.Generic;

namespace Dad
{
    /// <summary>Hands out its items in a random order; each comes once before the bag refills.</summary>
    public class ShuffleBag<T>
    {
        private readonly List<T> m_items = new List<T>();
        private int m_cursor = -1;

        public ShuffleBag()
        {
        }

        public ShuffleBag(IEnumerable<T> _items)
        {
            m_items.AddRange(_items);
        }

        public int Count { get { return m_items.Count; } }

        public void Add(T _item)
        {
            m_items.Add(_item);
            m_cursor = m_items.Count - 1;
        }

        public T Next()
        {
            // At a cursor of 0 or below, item 0 is the last one left, so it is handed out and the
            // round restarts. An empty bag throws here.
            if (m_cursor < 1)
            {
                m_cursor = m_items.Count - 1;
                return m_items[0];
            }
            int index = DadMath.RandomRange(0, m_cursor + 1);
            T item = m_items[index];
            m_items[index] = m_items[m_cursor];
            m_items[m_cursor] = item;
            m_cursor--;
            return item;
        }
    }
}
