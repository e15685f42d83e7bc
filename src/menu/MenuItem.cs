/*
 * The base for selectable menu entries: each subclass reports its screen rectangle, and can
 * override SetSelected to react when its selection changes.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.input;
using DadQuest.src.events;

namespace DadQuest.src.menu
{
    public abstract class MenuItem : GameObject
    {
        public bool Selected { get { return m_selected; } }

        protected bool m_selected;

        public abstract Rectangle GetBounds();

        public virtual void SetSelected(bool _selected)
        {
            m_selected = _selected;
        }
    }
}
