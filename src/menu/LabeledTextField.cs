using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.menu
{
    /// <summary>
    /// This class creates a labeled text box combo.
    /// </summary>
    public class LabeledTextField : GameObject
    {
        private TextBox m_label;
        private TextField m_textField;

        public TextBox Label { get { return m_label; } }
        public TextField EntryField { get { return m_textField; } }

        /// <summary>
        /// This constructor defines the label and its corresponding text field.
        /// </summary>
        /// <param name="_spriteFont">The sprite font used for the UI</param>
        /// <param name="_label">The Label of the text entry</param>
        /// <param name="_defaultValue">The source string of the text</param>
        /// <param name="_textFieldSize">The size that will be used for the text field.</param>
        public LabeledTextField( SpriteFont _spriteFont, string _label, string _defaultValue, Vector2 _textFieldSize )
        {
            //Create the label at the top
            m_label = new TextBox( _spriteFont, _label, Color.Black );
            // The label uses the full field size, so the entry field starts one field-height below
            // the top; a 200x30 size gives a 200x60 whole.
            m_label.Size = _textFieldSize;
            m_label.Alignment = Alignment.LEFT;
            
            //Create the text box
            m_textField = new TextField( _spriteFont, _defaultValue, Color.Black );
            m_textField.BackColor = Color.LightGray;
            m_textField.Size = _textFieldSize;
            m_textField.Alignment = Alignment.CENTER;
            m_textField.Padding = new Padding(4,0,0,0);
            // The entry is pushed down by the label's height so the two stack vertically instead
            // of overlapping.
            m_textField.Offset = new Vector2( 0, m_label.Size.Y );

            AddComponent( m_label );
            AddComponent( m_textField );
        }

        /// <summary>
        /// Returns the total size of the labeled text field.
        /// </summary>
        public Vector2 TotalSize
        {
            get
            {
                // Width comes from the label alone, since both parts share the same size from the
                // constructor.
                return new Vector2( m_label.Size.X, m_label.Size.Y + m_textField.Size.Y );
            }
        }

        /// <summary>
        /// Manually sets the text of the text field.
        /// </summary>
        public void SetText( string _text)
        {
            m_textField.Text = _text;
            // Assigning Text here does not raise TextChanged by itself, so the listener is called
            // by hand to keep it in step with typed input.
            if( m_textField.TextChanged != null )
            {
                m_textField.TextChanged( m_textField.Text );
            }
        }
    }
}
