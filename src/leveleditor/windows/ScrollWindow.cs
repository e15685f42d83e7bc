// ScrollWindow: an editor window whose entries are stacked in its viewport and scrolled with the
// mouse wheel.
using System;
using Dad;
using Dad.input;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.windows
{
    /// <summary>
    /// Editor window holding a list of entry objects drawn through its inside camera and clipped
    /// to its viewport. Subclasses place each entry in ContentAdded and grow m_contentHeight by
    /// its height; the wheel scrolls the list while the mouse is over the viewport.
    /// </summary>
    public class ScrollWindow : LEWindow
    {
        /// <summary>Pixels scrolled for one notch of the mouse wheel (120 wheel units).</summary>
        private const float ScrollStep = 28f;

        /// <summary>
        /// Height of the stacked content so far; the next entry goes just below it.
        /// </summary>
        protected float m_contentHeight;

        public ScrollWindow(int _width, int _height) : base(_width, _height)
        {
            AddComponent(m_window);
        }

        /// <summary>
        /// Puts the object inside the window, seen through its camera and viewport and drawn in
        /// front of the window, then lets the subclass place it.
        /// </summary>
        public void AddContent(GameObject _gameObject)
        {
            if (_gameObject.RenderLayer >= RenderLayer)
            {
                _gameObject.RenderLayer = RenderLayer - 1;
            }
            m_window.AddContent(_gameObject);
            ContentAdded(_gameObject);
        }

        /// <summary>
        /// Called after an object joins the content, to place it and count its height.
        /// </summary>
        public virtual void ContentAdded(GameObject _gameObject)
        {
        }

        /// <summary>
        /// Takes the object out of the content and stacks the rest again from the top, so no gap
        /// is left where it was.
        /// </summary>
        public void RemoveContent(GameObject _gameObject)
        {
            m_window.RemoveContent(_gameObject);

            m_contentHeight = 0;
            for (int i = 0; i < m_window.InsideContent.Count; i++)
            {
                ContentAdded(m_window.InsideContent[i]);
            }
            SetInsideCameraPos((int)m_window.InsideCamera.Position.Y);
        }

        /// <summary>
        /// Empties the content and scrolls back to the top.
        /// </summary>
        public void ClearContent()
        {
            m_window.ClearContent();
            m_contentHeight = 0;
            m_window.InsideCamera.Position = Vector2.Zero;
        }

        /// <summary>
        /// Scrolls so the content at this height is at the top of the viewport, as far as the
        /// content reaches.
        /// </summary>
        public void SetInsideCameraPos(int _y)
        {
            float maxScroll = Math.Max(0f, m_contentHeight + 2 - m_window.Viewport.Height);
            m_window.InsideCamera.Position = new Vector2(0, MathHelper.Clamp(_y, 0f, maxScroll));
        }

        /// <summary>
        /// Shows or hides the window together with its entries.
        /// </summary>
        public override void OpenSet(bool _open)
        {
            base.OpenSet(_open);

            Active = Visible = _open;
            for (int i = 0; i < m_window.InsideContent.Count; i++)
            {
                m_window.InsideContent[i].Active = m_window.InsideContent[i].Visible = _open;
            }
        }

        public override void Update()
        {
            base.Update();

            int wheel = Input.Mouse.ScrollWheelValue - Input.Mouse.ScrollWheelValueOld;
            if (wheel != 0 && Visible && m_window.Viewport.Bounds.Contains(Input.Mouse.Position.ToPoint()))
            {
                SetInsideCameraPos((int)(m_window.InsideCamera.Position.Y - wheel / 120f * ScrollStep));
            }
        }
    }
}
