/*
 * A component that builds a hit rectangle each frame from its GameObject's position plus an offset
 * and size, then tests the mouse's world position against it. HoverChanged fires when the hover
 * state flips. HoverHandler runs on every hovered frame, and Clicked runs on a left click while
 * hovered. Without a GameObject it does nothing.
 */
using Dad;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.components
{
    public class MouseClickListener : Dad.Component
    {
        private Microsoft.Xna.Framework.Rectangle m_bounds;
        private Microsoft.Xna.Framework.Point m_offset;
        private Microsoft.Xna.Framework.Point m_size;
        /// <summary>
        /// Offset and Size are stored as integer Points, so ToPoint truncates values; a size of
        /// (10.7, 4.2) becomes (10, 4).
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 Offset { get { return m_offset.ToVector2(); } set { m_offset = value.ToPoint(); } }
        public Microsoft.Xna.Framework.Vector2 Size { get { return m_size.ToVector2(); } set { m_size = value.ToPoint(); } }
        private bool m_mouseHover = false;

        public MouseClickHandler Clicked;
        public event src.components.ButtonHoverHandler HoverChanged;
        public MouseHoverHandler HoverHandler;
        public bool MouseHover { get { return m_mouseHover; } }

        public MouseClickListener(Vector2 _offset, Vector2 _size)
        {
            m_offset = _offset.ToPoint();
            m_size = _size.ToPoint();
        }

        public override void Update()
        {
            base.Update();

            if (GameObject != null)
            {
                m_bounds = new Microsoft.Xna.Framework.Rectangle(GameObject.Position.ToPoint() + m_offset, m_size);

                var preHoverValue = m_mouseHover;
                m_mouseHover = m_bounds.Contains(Input.Mouse.GetWorldPosition(GameObject));

                // Fires once per transition, on both entering and leaving, with the new hover
                // value.
                if (MouseHover != preHoverValue)
                {
                    HoverChanged?.Invoke(this, MouseHover);
                }

                if (m_mouseHover == true)
                {
                    HoverHandler?.Invoke();

                    if (Input.Mouse.LeftClicked)
                    {
                        Clicked?.Invoke();
                    }
                }
            }
        }

        public override void DebugRender(SpriteBatch _spriteBatch)
        {
            base.DebugRender(_spriteBatch);
            // Draws the rectangle from the last Update, so nothing sensible shows before the first
            // Update with a GameObject.
            DrawHelper.DrawBorder(_spriteBatch, m_bounds, 1, Color.Blue);
        }
    }
}
