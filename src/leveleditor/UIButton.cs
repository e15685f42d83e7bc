/*
 * Draws a clickable rectangle with centered text, driven by a three-state machine (Released,
 * Hover, Pressed) that Update advances from the mouse each frame. Render picks the fill color from
 * that state. Update raises Pressed on the Hover-to-Pressed step and Released on the
 * Pressed-to-Hover step, so each press or release raises its callback once. Render rebuilds the
 * hit rectangle from WorldPos, and the next Update hit-tests against that rectangle, so hit
 * testing follows where the button was last drawn.
 */
using Dad;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.leveleditor
{
    public class UIButton : UIElement
    {

        public enum UIButtonState
        {
            Pressed,
            Hover,
            Released
        }

        public delegate void ButtonPressedHandler(UIButton _sender);
        /// <summary>
        /// Hit-test area, first built from the constructor's offset and then replaced from WorldPos
        /// on every Render.
        /// </summary>
        private Rectangle m_rect;

        public int Width;
        public int Height;

        /// <summary>
        /// Fill color for the current frame; Render overwrites it from the state before drawing.
        /// </summary>
        private Color m_color;

        public Color BackColorRelease;
        public Color BackColorPressed;
        public Color BackColorHover;

        public Color TextColor;

        public Vector2 TextSize
        {
            get { return m_spriteFont.MeasureString(m_text); }
        }

        protected string m_text;
        public string Text { get => m_text; set => m_text = value; }

        protected SpriteFont m_spriteFont;

        protected UIButtonState m_buttonState;

        /// <summary>
        /// Each callback receives the button itself; either may be null, and Update checks for that
        /// before invoking.
        /// </summary>
        public ButtonPressedHandler Pressed, Released;

        /// <summary>
        /// The defaults give a 64 by 32 button with a white fill, gray when pressed, light gray on
        /// hover and black text, starting in the Released state.
        /// </summary>
        public UIButton(SpriteFont _spriteFont, string _text, Vector2 _offset, int _width = 64, int _height = 32)
        {
            m_offset = _offset;
            Width = _width;
            Height = _height;
            BackColorRelease = Color.White;
            BackColorPressed = Color.Gray;
            BackColorHover = Color.LightGray;
            TextColor = Color.Black;
            m_color = BackColorRelease;
            m_rect = new Rectangle((int)m_offset.X, (int)m_offset.Y, Width, Height);
            m_text = _text;
            m_spriteFont = _spriteFont;
            m_buttonState = UIButtonState.Released;
        }

        public override bool PointInside(Point _point)
        {
            return m_rect.Contains(_point);
        }

        public override void Update()
        {
            base.Update();
            // Converted into the GameObject's world space so it can be compared with m_rect, which
            // Render builds from WorldPos.
            Point mousePos = Input.Mouse.GetWorldPosition(GameObject).ToPoint();

            // An inactive or hidden button never hovers or presses; it falls through to the
            // Released reset at the end.
            bool mouseOverButton = Active && Visible && PointInside(mousePos);
            if (mouseOverButton)
            {
                // make sure mouse is over the parent viewport too
                bool mouseOverViewport = GameObject.RenderSetting.Viewport.Bounds.Contains(Input.Mouse.Position.ToPoint());

                // A world-space hit alone is not enough: the untransformed mouse position must
                // also lie within the rendering viewport's bounds, or the cursor could map onto
                // the button from outside the viewport.
                if (mouseOverViewport)
                {
                    // If the button is pressed
                    if (Input.Mouse.LeftDown)
                    {
                        // call the pressed delegate if button wasn't previously pressed
                        if (m_buttonState == UIButtonState.Hover)
                        {
                            // Raised once per press: while the button is held, the state stays
                            // Pressed, so later frames skip this branch.
                            if (Pressed != null) Pressed(this);
                        }
                        // If the mouse arrives already held, coming from Released, the state
                        // becomes Pressed without raising Pressed.
                        m_buttonState = UIButtonState.Pressed;
                    }
                    else
                    {
                        // Check if the button was previously pressed
                        if (m_buttonState == UIButtonState.Pressed)
                        {
                            // Raised only when the mouse button is let go while still over the
                            // button. Leaving the button while holding it resets the state to
                            // Released below without this callback.
                            if (Released != null) Released(this);
                        }
                        m_buttonState = UIButtonState.Hover;
                    }
                    // Returning here skips the reset below, which keeps Hover or Pressed for the
                    // next frame.
                    return;
                }
            }
            m_buttonState = UIButtonState.Released;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);
            switch (m_buttonState)
            {
                case UIButtonState.Released:
                    m_color = BackColorRelease;
                    break;
                case UIButtonState.Hover:
                    m_color = BackColorHover;
                    break;
                case UIButtonState.Pressed:
                    m_color = BackColorPressed;
                    break;
            }

            // Rebuilt from the current WorldPos so the next Update hit-tests where the button is
            // drawn.
            m_rect = new Rectangle((int)WorldPos.X, (int)WorldPos.Y, Width, Height);
            DrawHelper.DrawRectangle(_spriteBatch, m_rect, m_color);
            DrawHelper.DrawBorder(_spriteBatch, m_rect, 1, Color.Black);

            // Centers the text. With Width 64, Height 32 and text measuring 40 by 16, the text
            // starts at WorldPos plus (32 - 20, 16 - 8) = (12, 8). Width / 2 is integer division,
            // so an odd width rounds down.
            Vector2 textPos = WorldPos + new Vector2(Width / 2, Height / 2) - m_spriteFont.MeasureString(m_text) / 2;
            _spriteBatch.DrawString(m_spriteFont, m_text, textPos, TextColor);
        }

        public override void ReceiveInput()
        {
            base.ReceiveInput();
        }
    }
}
