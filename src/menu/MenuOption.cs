/*
 * A single menu entry: a text box centred on the object's position, a mouse click listener
 * covering the same rectangle, and a confirm callback that MenuStack invokes when the option is
 * confirmed.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.menu
{
    /// <summary>
    /// This class represents a single option in a given menu stack.
    /// </summary>
    public class MenuOption : GameObject
    {
        #region DATA

        public delegate void MenuConfirmHandler();

        private TextBox m_textBox;
        private MouseClickListener m_mouseListener;
        /// <summary>
        /// Protected so subclasses overriding SetSelected can read or set it.
        /// </summary>
        protected bool m_selected;
        public MenuConfirmHandler ConfirmHandler;

        public bool Selected { get { return m_selected; } }
        public TextBox TextBox { get { return m_textBox; } }
        public MouseClickListener MouseInput { get { return m_mouseListener; } }

        #endregion

        #region CONSTRUCTORS

        public MenuOption( string _text, MenuConfirmHandler _confirmHandler = null )
        {
            m_textBox = new TextBox( Assets.GetSpriteFont( FontEnum.Default ), _text, Color.White );
            // The box is 1.5 times the text size and offset by half its size, so the option's
            // position is its centre.
            m_textBox.Size = m_textBox.TextSize * 1.5f;
            m_textBox.Offset = -m_textBox.Size / 2;
            m_textBox.Alignment = Alignment.LEFT;
            m_textBox.BackColor = new Color( 55, 57, 48 );
            AddComponent( m_textBox );
            // Built from the box's final offset and size, so the clickable area matches the drawn
            // box.
            m_mouseListener = new MouseClickListener( m_textBox.Offset, m_textBox.Size );
            AddComponent( m_mouseListener );

            ConfirmHandler = _confirmHandler;
        }

        #endregion

        #region GETUP

        public virtual void SetSelected( bool _selected )
        {
            m_selected = _selected;

            // Selected options show yellow text, others white.
            m_textBox.TextColor = (m_selected ? Color.Yellow : Color.White);
        }

        #endregion
    }
}
