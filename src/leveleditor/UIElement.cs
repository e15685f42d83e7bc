/*
 * Serves as the base for editor UI elements: a Graphic that keeps a parent/child tree, a focus
 * flag and a switch for input. On Start it announces itself by firing an LEUIElementAdded event.
 * Each Update calls ReceiveInput only while the element both can receive input and is in focus.
 * The hit-test, input, focus and click hooks do nothing by default, and PointInside reports false
 * until a subclass overrides it.
 */
using Dad;
using DadQuest.src.events;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace DadQuest.src.leveleditor
{
    public class UIElement : Graphic
    {
        protected bool m_inFocus;
        protected List<UIElement> m_children;
        protected UIElement m_parent;
        protected bool m_canRecieveInput = true;
        public UIElement Parent { get { return m_parent; } }

        public List<UIElement> Children { get => m_children; }

        /// <summary>
        /// FocusChanged runs only when the value actually changes, so setting the same value twice
        /// raises it once.
        /// </summary>
        public bool InFocus
        {
            get => m_inFocus;
            set
            {
                bool oldInFocus = m_inFocus;
                m_inFocus = value;

                if (oldInFocus != m_inFocus)
                {
                    FocusChanged(m_inFocus);
                }
            }
        }

        public bool CanReceiveInput
        {
            get => m_canRecieveInput;
            set => m_canRecieveInput = value;
        }


        public UIElement()
        {
            m_children = new List<UIElement>();
        }

        public override void Start()
        {
            base.Start();
            EventManager.FireEvent(new UIElementEvent(EventType.LEUIElementAdded, this));
        }

        /// <summary>
        /// Only appends the child and sets its parent; adding the same child twice lists it twice.
        /// </summary>
        public void AddChild(UIElement _element)
        {
            m_children.Add(_element);
            _element.m_parent = this;
        }

        public override void Update()
        {
            base.Update();

            // Both conditions are needed: an element that is in focus but has input switched off
            // gets no ReceiveInput call.
            if (m_canRecieveInput && m_inFocus)
            {
                ReceiveInput();
            }
        }

        public virtual bool PointInside(Point _point)
        {
            return false;
        }

        public virtual void ReceiveInput()
        {

        }

        public virtual void FocusChanged(bool _inFocus)
        {

        }

        public virtual void LeftClicked()
        {

        }

        public virtual void RightClicked()
        {

        }

    }
}
