/*
 * Draws a draggable, resizable window made of a black frame, a title bar with a minimize button, a
 * background panel and an inner viewport. Content objects render in that viewport through the
 * window's own camera. Update recomputes every rectangle from the GameObject's position and the
 * current width and height, and Render draws from those rectangles, so Update must run before the
 * first Render. LeftClicked starts a move from the title bar or a resize from the bottom-right
 * handle, or raises MinimizePressed. ReceiveInput then carries the move or resize while the left
 * button stays down.
 */
using Dad;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor
{
    public class UIWindow : UIElement
    {
        /// <summary>
        /// Outer frame width in pixels; the property clamps negative values to 0.
        /// </summary>
        protected int m_borderThickness = 2;
        private int m_topBarHeight = 16;
        public int MinWidth = 32;

        /// <summary>
        /// Objects drawn inside the viewport; AddContent points each one at the inner camera and
        /// viewport.
        /// </summary>
        protected List<GameObject> m_insideContent;
        protected Viewport m_viewPort;
        protected Camera m_camera;
        protected RenderSetting m_insideRender;

        public bool Resizable = true;
        public bool Moveable = true;

        /// <summary>
        /// Set by LeftClicked on the title bar and cleared by ReceiveInput when the left button is
        /// released.
        /// </summary>
        protected bool m_moving;
        /// <summary>
        /// Mouse position minus window position when the drag began, so the grabbed point stays
        /// under the cursor.
        /// </summary>
        private Point m_mouseAnchorOffset;
        protected bool m_resizing;

        public delegate void OnMinimizedPressed(object sender, EventArgs e);

        public event OnMinimizedPressed MinimizePressed;

        public string Title = "";

        private Rectangle m_topBarRect;
        private Rectangle m_borderRect;
        private Rectangle m_resizeRect;
        private Rectangle m_backRect;
        private Rectangle m_minimizeRect;


        public Color BackColor;
        public Color ViewBackColor;

        /// <summary>
        /// Padding between the background panel and the viewport on each side. The constructor's
        /// viewport reads these while they are still 0; Update applies their current values.
        /// </summary>
        public int RightEdgeWidth;
        public int LeftEdgeWidth;
        public int TopEdgeHeight;
        public int BottomEdgeHeight;

        private int m_width;
        private int m_height;

        public List<GameObject> InsideContent { get { return m_insideContent; } }
        public Camera InsideCamera { get { return m_camera; } }
        public int BorderThickness { get { return m_borderThickness; } set { m_borderThickness = Math.Max(0, value); } }
        public int TopBarHeight { get { return m_topBarHeight; } set { m_topBarHeight = Math.Max(0, value); } }
        public Viewport Viewport { get { return m_viewPort; } }

        public int Width { get { return m_width; } set { m_width = value; } }
        public int Height { get { return m_height; } set { m_height = value; } }



        public UIWindow(int _width = 32, int _height = 32)
        {
            m_width = _width;
            m_height = _height;

            // Only the initial viewport: Update replaces its bounds every frame from the window's
            // position and size.
            m_viewPort = new Viewport(LeftEdgeWidth, TopEdgeHeight, _width - RightEdgeWidth - LeftEdgeWidth, _height - TopEdgeHeight - BottomEdgeHeight);

            this.BackColor = Color.LightGray;
            this.ViewBackColor = Color.Gray;

            m_camera = new Camera();

            m_insideContent = new List<GameObject>();
        }

        public override void Start()
        {
            base.Start();

            // The inside camera and viewport are bundled into one RenderSetting here, which Update
            // reads, so Start must run before Update.
            m_insideRender = new RenderSetting();
            m_insideRender.Camera = m_camera;
            m_insideRender.Viewport = m_viewPort;
        }

        public void ResizeToFitContents(Point _size)
        {
            // Measures the frame around the viewport from m_borderRect and m_viewPort as they
            // stood after the last Update, then adds it to _size.
            m_width = _size.X + (m_viewPort.X - m_borderRect.X) + RightEdgeWidth + m_borderThickness;
            m_height = _size.Y + (m_viewPort.Y - m_borderRect.Y) + TopBarHeight + BottomEdgeHeight + m_borderThickness;
        }

        public void AddContent(GameObject _gameObject)
        {
            // Viewport is a struct, so content receives a copy; Update pushes the viewport again
            // each frame to keep content in step as the window moves.
            _gameObject.RenderSetting.Camera = this.InsideCamera;
            _gameObject.RenderSetting.Viewport = this.Viewport;

            m_insideContent.Add(_gameObject);
        }

        public void RemoveContent(GameObject _gameObject)
        {
            m_insideContent.Remove(_gameObject);
        }

        public void ClearContent()
        {
            m_insideContent.Clear();
        }

        public override void Update()
        {
            base.Update();

            // Content gets the viewport from before this frame's layout, because m_viewPort is
            // recomputed further down.
            for (int i = 0; i < m_insideContent.Count; i++)
            {
                m_insideContent[i].RenderSetting.Viewport = m_insideRender.Viewport;
            }

            int x = (int)GameObject.Position.X;
            int y = (int)GameObject.Position.Y;

            m_insideRender.Viewport = m_viewPort;

            // Example with position (10, 20), size 100x80, border 2, top bar 16 and no edge
            // padding. The border is (10,20,100,80) and the bar (12,22,96,16). The back panel is
            // (12,40,96,58), since 20+16+4 = 40 and 80-16-6 = 58. The viewport equals the back
            // panel, and the resize handle is (108,98,6,6).
            m_borderRect = new Rectangle(x, y, m_width, m_height);
            m_topBarRect = new Rectangle(x + m_borderThickness, y + m_borderThickness, m_width - m_borderThickness * 2, m_topBarHeight);
            m_backRect = new Rectangle(x + m_borderThickness, y + m_topBarHeight + m_borderThickness * 2, m_width - m_borderThickness * 2, m_borderRect.Height - m_topBarRect.Height - m_borderThickness * 3);
            m_viewPort.Bounds = new Rectangle(m_backRect.X + LeftEdgeWidth, m_backRect.Y + TopEdgeHeight, m_backRect.Width - (LeftEdgeWidth + RightEdgeWidth), m_backRect.Height - (TopEdgeHeight + BottomEdgeHeight));
            // The handle is three border widths square and starts one border width inside the
            // bottom-right corner, so it reaches two border widths past the frame.
            m_resizeRect = new Rectangle(m_borderRect.X + m_borderRect.Width - m_borderThickness, m_borderRect.Y + m_borderRect.Height - m_borderThickness, m_borderThickness * 3, m_borderThickness * 3);
            // The minimize button is a square 4 pixels shorter than the bar, placed 2 pixels down
            // and 2 pixels in from the point TopRight returns; with a 16-pixel bar it is 12x12.
            var size = new Point(m_topBarRect.Height - 4, m_topBarRect.Height - 4);
            m_minimizeRect = new Rectangle(m_topBarRect.TopRight().ToPoint() + new Point(-size.X - 2, 2), size);
        }

        public override bool PointInside(Point _point)
        {
            // Counting the handle lets clicks just outside the frame still start a resize.
            return m_borderRect.Contains(_point) || (Resizable && m_resizeRect.Contains(_point));
        }

        public override void LeftClicked()
        {
            base.LeftClicked();

            Point mousePos = Input.Mouse.Position.ToPoint();

            if (Input.Mouse.LeftClicked)
            {
                // The minimize button is tested first, so a click on it never starts a move.
                if (m_minimizeRect.Contains(mousePos))
                {
                    MinimizePressed?.Invoke(this, EventArgs.Empty);
                }
                else if (Moveable && m_topBarRect.Contains(mousePos))
                {
                    // The anchor is captured only when a drag begins, so further clicks while
                    // moving do not reset it.
                    if (!m_moving)
                    {
                        m_mouseAnchorOffset = mousePos - GameObject.Position.ToPoint();
                    }

                    m_moving = true;
                }

                // Checked separately from the branches above, because the handle lies outside the
                // title bar.
                if (Resizable && m_resizeRect.Contains(mousePos))
                {
                    m_resizing = true;
                }
            }
        }

        public override void ReceiveInput()
        {
            Point mousePos = Input.Mouse.Position.ToPoint();

            // Releasing the left button ends both a move and a resize.
            if (!Input.Mouse.LeftDown)
            {
                m_moving = false;
                m_resizing = false;
            }

            if (m_moving)
            {
                // X keeps the whole window on screen; Y lets the window slide down until only its
                // title bar and top border remain visible.
                float x = MathHelper.Clamp(mousePos.X - m_mouseAnchorOffset.X, 0, Screen.Width - m_borderRect.Width);
                float y = MathHelper.Clamp(mousePos.Y - m_mouseAnchorOffset.Y, 0, Screen.Height - m_topBarHeight - m_borderThickness);

                GameObject.Position = new Vector2(x, y);
            }

            if (m_resizing)
            {
                // The lower bounds keep room for the bar, the edge padding and the borders. With
                // bar 16, border 2 and no padding, the minimum is 20 wide and 22 high, which
                // leaves a back panel and viewport of height 0.
                m_width = MathHelper.Clamp(mousePos.X - (int)GameObject.Position.X, m_topBarHeight + LeftEdgeWidth + RightEdgeWidth + m_borderThickness * 2, Screen.Width);
                m_height = MathHelper.Clamp(mousePos.Y - (int)GameObject.Position.Y, m_topBarHeight + TopEdgeHeight + BottomEdgeHeight + m_borderThickness * 3, Screen.Height);
            }
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);

            // Drawn back to front: the whole border rectangle in black, then the panel over it, so
            // only a frame one border thick stays black.
            DrawHelper.DrawRectangle(_spriteBatch, m_borderRect, Color.Black);
            DrawHelper.DrawRectangle(_spriteBatch, m_backRect, BackColor);

            // One-pixel black outline around the viewport, which is filled with ViewBackColor at
            // the end of Render.
            DrawHelper.DrawRectangle(_spriteBatch, new Rectangle(m_viewPort.X - 1, m_viewPort.Y - 1, m_viewPort.Width + 2, m_viewPort.Height + 2), Color.Black);

            // Gold while focused and being dragged, yellow when focused, light gray otherwise.
            Color barColor = (m_inFocus ? (m_moving ? Color.Gold : Color.Yellow) : Color.LightGray);

            DrawHelper.DrawRectangle(_spriteBatch, m_topBarRect, barColor);

            DrawHelper.DrawBorder(_spriteBatch, m_minimizeRect, 1, Color.Black);
            // Minus sign: a one-pixel line across the middle 60% of the button, starting at 20% of
            // its width.
            DrawHelper.DrawRectangle(_spriteBatch, new Rectangle(m_minimizeRect.Left + (int)(m_minimizeRect.Width * 0.2f), m_minimizeRect.Top + m_minimizeRect.Height / 2 - 1, (int)(m_minimizeRect.Width * 0.6f), 1), Color.Black);

            if (this.Title != null)
            {
                _spriteBatch.DrawString(Assets.GetSpriteFont(FontEnum.Default), Title, m_topBarRect.TopLeft(), Color.Black);
            }

            if (Resizable)
            {
                DrawHelper.DrawRectangle(_spriteBatch, m_resizeRect, Color.Black);
            }

            DrawHelper.DrawRectangle(_spriteBatch, m_viewPort.Bounds, ViewBackColor);
        }
    }
}
