/*
 * A one-line editor form row made of a left-aligned label followed by an editable text field, both
 * on one game object. The label is sized to its text plus a margin, and the field is shifted right
 * by the label's width, so TotalSize covers both side by side. SetText replaces the field's text
 * and raises its TextChanged callback.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.leveleditor
{
    public class LELabeledEntry : GameObject
    {
        public TextBox Label
        {
            get
            {
                return m_label;
            }
        }
        public TextField EntryField
        {
            get
            {
                return m_textField;
            }
        }

        private TextBox m_label;
        private TextField m_textField;

        public LELabeledEntry(SpriteFont _spriteFont, string _label, string _defaultValue, Vector2 _textFieldSize)
        {
            m_label = new TextBox(_spriteFont, _label, Color.Black);
            // The label gets 8 units beyond its text width, 4 of which go to the left padding, and
            // matches the field's height. Example: text 40 wide gives a 48-wide label, so the
            // field starts at x 48.
            m_label.Size = new Vector2(m_label.TextSize.X + 8.0f, _textFieldSize.Y);
            m_label.Alignment = Alignment.Left;
            m_label.BackColor = Color.White;
            m_label.Padding = new Padding(4, 0, 0, 0);

            m_textField = new TextField(_spriteFont, _defaultValue, Color.Black);
            m_textField.BackColor = Color.LightGray;
            m_textField.Size = _textFieldSize;
            m_textField.Alignment = Alignment.Left;
            m_textField.Padding = new Padding(4, 0, 0, 0);

            m_textField.Offset = Vector2.UnitX * m_label.Size.X;

            AddComponent(m_label);
            AddComponent(m_textField);
        }

        public Vector2 TotalSize
        {
            get
            {
                return new Vector2(m_label.Size.X + m_textField.Size.X, m_textField.Size.Y);
            }
        }

        public void SetText(string _text)
        {
            m_textField.Text = _text;
            // TextChanged is invoked explicitly so that listeners react to text set from code. The
            // null check allows a field with no listener.
            m_textField.TextChanged?.Invoke(m_textField.Text);
        }
    }
}
