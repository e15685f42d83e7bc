/*
 * Lets the mouse drag its GameObject around in world coordinates. Each Update rebuilds the drag
 * rectangle from the object's position plus Offset and Size. GetInput then tracks hover, starts a
 * drag on a left click inside the rectangle, moves the object with the cursor while the button is
 * held, and stops on release. Listeners get old and new positions: DragStarted gets the start
 * position twice, PositionChanged fires for each move, and DragEnded fires once per drag that
 * moved.
 */
using Dad;
using Dad.input;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace DadQuest.src.components
{
    public class MouseDragBox : Component
    {
        public event DragBoxHoverHandler HoverChanged;

        protected Point m_offset;
        protected Point m_size;

        protected Rectangle m_dragRect;
        protected bool m_dragging;
        protected bool m_mouseHover;

        /// <summary>
        /// Cursor offset from the object at grab time. With MouseAnchorRelative, grabbing an object
        /// at (100, 50) with the cursor at (110, 60) stores (10, 10), so moving the cursor to (200,
        /// 80) puts the object at (190, 70). Otherwise the offset is zero and the object's position
        /// jumps to the cursor.
        /// </summary>
        protected Point m_mouseAnchorOffset;

        protected bool m_snapEnabled;
        protected Vector2 m_snapSize;

        private Vector2 m_startPos;

        public PositionChangedHandler PositionChanged;
        public PositionChangedHandler DragEnded;
        public PositionChangedHandler DragStarted;
        public Vector2 DragStartPos { get => m_startPos; }
        public bool Dragging { get => m_dragging; }
        public bool MouseAnchorRelative = true;

        public Point Offset { get => m_offset; set => m_offset = value; }

        public Point Size { get => m_size; set => m_size = value; }

        public Vector2 SnapSize { get => m_snapSize; set => m_snapSize = value; }

        public bool SnapEnabled { get => m_snapEnabled; set => m_snapEnabled = value; }
        public Rectangle Rect { get => m_dragRect; }

        public bool MouseHover => m_mouseHover;
        public bool Enabled = true;
        public bool CanDrag = true;

        public MouseDragBox(Point _offset, Point _size)
        {
            m_offset = _offset;
            m_size = _size;
            m_snapEnabled = true;
            m_snapSize = new Vector2(16, 16);
        }

        public override void Update()
        {
            base.Update();

            // Built before GetInput, so hover is tested against the position from before this
            // frame's drag move.
            m_dragRect = new Rectangle(GameObject.Position.ToPoint() + m_offset, m_size);
            if (Enabled && GameObject != null && GameObject.Scene != null)
            {
                GetInput();
            }
        }

        public void StartDrag(Point mousePos)
        {
            m_mouseAnchorOffset = MouseAnchorRelative ? mousePos - GameObject.Position.ToPoint() : Point.Zero;
            m_dragging = true;
            m_startPos = GameObject.Position;
            if (DragStarted != null) DragStarted.Invoke(m_startPos, m_startPos);
        }

        public void GetInput()
        {
            Point mousePos = Input.Mouse.GetWorldPosition(GameObject).ToPoint();

            bool prevHover = m_mouseHover;
            m_mouseHover = m_dragRect.Contains(mousePos);
            if (m_mouseHover != prevHover)
            {
                HoverChanged?.Invoke(this, m_mouseHover);
            }

            if (Input.Mouse.LeftClicked && m_mouseHover && !m_dragging && CanDrag)
            {
                StartDrag(mousePos);
            }
            // Releasing the button always ends the drag. DragEnded reports the start and final
            // positions only if the object actually moved, so a click without movement raises
            // nothing.
            if (!Input.Mouse.LeftDown)
            {
                if (m_dragging && GameObject.Position != m_startPos)
                {
                    if (DragEnded != null) DragEnded.Invoke(m_startPos, GameObject.Position);
                }

                m_dragging = false;
            }
            if (m_dragging)
            {
                Vector2 prevPosition = GameObject.Position;
                float newX = mousePos.X - m_mouseAnchorOffset.X;
                float newY = mousePos.Y - m_mouseAnchorOffset.Y;

                if (Input.Keyboard.Check(Keys.LeftControl))
                {
                    // Rounds toward zero onto the snap grid. For example, with the 16 pixel default,
                    // 37 becomes 32 and -20 becomes -16, because % keeps the sign.
                    newX -= newX % m_snapSize.X;
                    newY -= newY % m_snapSize.Y;
                }

                GameObject.Position = new Vector2(newX, newY);
                // PositionChanged is skipped when the position stays the same, such as a still
                // cursor or a move that snaps back into the same cell.
                if (GameObject.Position != prevPosition)
                {
                    if (PositionChanged != null) PositionChanged.Invoke(prevPosition, GameObject.Position);
                }
            }
        }

        public override void DebugRender(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);
            DrawHelper.DrawBorder(_spriteBatch, m_dragRect, 1, Color.BlueViolet);
        }
    }
}
