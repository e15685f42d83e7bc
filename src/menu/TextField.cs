// TextField: a TextBox the player can type into while it has focus.
using System;
using Dad;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DadQuest
{
    /// <summary>
    /// A text box that takes typed text while InFocus: printable keys go in at the cursor (not
    /// while Control is held), Backspace and Delete remove, Left, Right, Home and End move the
    /// cursor, and Enter confirms. Typing raises TextChanged; setting Text does not. A click on
    /// the field gives it focus (a double click if DoubleClickToFocus), a click elsewhere takes
    /// it away.
    /// </summary>
    public class TextField : TextBox
    {
        public delegate void TextChangedHandler(string _text);

        private const float DoubleClickTime = 0.4f;
        private const float CursorBlinkTime = 0.5f;

        private int m_cursor;
        private float m_lastClickTime = float.MinValue;

        /// <summary>Called with the new text each time typing changes it.</summary>
        public TextChangedHandler TextChanged;
        /// <summary>Called with the text when Enter is pressed (or Confirm is called).</summary>
        public TextChangedHandler EntryConfirmed;

        public bool InFocus;
        public bool DoubleClickToFocus;
        /// <summary>Most characters the field takes; 0 for no limit.</summary>
        public int MaxLength;

        public TextField(SpriteFont _font, string _text, Color _textColor) : base(_font, _text, _textColor)
        {
            SetCursorToEnd();
        }

        public void SetCursorToEnd()
        {
            m_cursor = Text.Length;
        }

        /// <summary>Puts the text in at the cursor, as far as MaxLength allows, and raises TextChanged.</summary>
        public void Insert(string _text)
        {
            ClampCursor();
            if (MaxLength > 0)
                _text = _text.Substring(0, Math.Max(0, Math.Min(_text.Length, MaxLength - Text.Length)));
            if (_text.Length == 0)
                return;
            Text = Text.Insert(m_cursor, _text);
            m_cursor += _text.Length;
            TextChanged?.Invoke(Text);
        }

        /// <summary>Removes the character before the cursor, if any, and raises TextChanged.</summary>
        public void Backspace()
        {
            ClampCursor();
            if (m_cursor == 0)
                return;
            Text = Text.Remove(m_cursor - 1, 1);
            m_cursor--;
            TextChanged?.Invoke(Text);
        }

        public void Confirm()
        {
            EntryConfirmed?.Invoke(Text);
        }

        private void ClampCursor()
        {
            m_cursor = MathHelper.Clamp(m_cursor, 0, Text.Length);
        }

        public override void Update()
        {
            base.Update();

            if (Input.Mouse.LeftClicked && GameObject != null)
            {
                bool inside = Bounds.Contains(Input.Mouse.GetWorldPosition(GameObject));
                if (!inside)
                {
                    InFocus = false;
                }
                else if (!DoubleClickToFocus || Time.TotalTime - m_lastClickTime <= DoubleClickTime)
                {
                    InFocus = true;
                    SetCursorToEnd();
                }
                m_lastClickTime = inside ? Time.TotalTime : float.MinValue;
            }

            if (InFocus)
                ReadKeys();
        }

        private void ReadKeys()
        {
            Dad.input.KeyboardInput keyboard = Input.Keyboard;
            bool shift = keyboard.Check(Keys.LeftShift) || keyboard.Check(Keys.RightShift);
            // Control with a key is a shortcut (Ctrl+T closes the terminal, Ctrl+S saves), not
            // typing.
            bool control = keyboard.Check(Keys.LeftControl) || keyboard.Check(Keys.RightControl);
            ClampCursor();

            foreach (Keys key in Enum.GetValues(typeof(Keys)))
            {
                if (!keyboard.Pressed(key))
                    continue;

                switch (key)
                {
                    case Keys.Back:
                        Backspace();
                        break;
                    case Keys.Delete:
                        if (m_cursor < Text.Length)
                        {
                            Text = Text.Remove(m_cursor, 1);
                            TextChanged?.Invoke(Text);
                        }
                        break;
                    case Keys.Left:
                        m_cursor = Math.Max(0, m_cursor - 1);
                        break;
                    case Keys.Right:
                        m_cursor = Math.Min(Text.Length, m_cursor + 1);
                        break;
                    case Keys.Home:
                        m_cursor = 0;
                        break;
                    case Keys.End:
                        SetCursorToEnd();
                        break;
                    case Keys.Enter:
                        Confirm();
                        break;
                    default:
                        char? typed = GetChar(key, shift);
                        if (typed != null && !control)
                            Insert(typed.Value.ToString());
                        break;
                }
            }
        }

        /// <summary>The character a key types on a US layout, or null for keys that type none.</summary>
        private static char? GetChar(Keys _key, bool _shift)
        {
            if (_key >= Keys.A && _key <= Keys.Z)
            {
                char letter = (char)('a' + (_key - Keys.A));
                return _shift ? char.ToUpperInvariant(letter) : letter;
            }
            if (_key >= Keys.D0 && _key <= Keys.D9)
                return _shift ? ")!@#$%^&*("[_key - Keys.D0] : (char)('0' + (_key - Keys.D0));
            if (_key >= Keys.NumPad0 && _key <= Keys.NumPad9)
                return (char)('0' + (_key - Keys.NumPad0));

            switch (_key)
            {
                case Keys.Space: return ' ';
                case Keys.OemMinus: return _shift ? '_' : '-';
                case Keys.OemPlus: return _shift ? '+' : '=';
                case Keys.OemPeriod: return _shift ? '>' : '.';
                case Keys.OemComma: return _shift ? '<' : ',';
                case Keys.OemQuestion: return _shift ? '?' : '/';
                case Keys.OemSemicolon: return _shift ? ':' : ';';
                case Keys.OemQuotes: return _shift ? '"' : '\'';
                case Keys.Decimal: return '.';
                case Keys.Subtract: return '-';
                case Keys.Add: return '+';
                default: return null;
            }
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);

            // A blinking bar after the character before the cursor, on a single-line field.
            if (!Visible || !InFocus || SpriteFont == null || (int)(Time.TotalTime / CursorBlinkTime) % 2 == 1)
                return;

            ClampCursor();
            float lineHeight = SpriteFont.LineSpacing * Scale.Y;
            float textWidth = SpriteFont.MeasureString(Text).X * Scale.X;
            float areaWidth = Size.X - Padding.Left - Padding.Right;
            float areaHeight = Size.Y - Padding.Top - Padding.Bottom;
            float alignX = Alignment == Alignment.Center ? 0.5f : Alignment == Alignment.BottomRight ? 1f : 0f;
            float alignY = Alignment == Alignment.Left || Alignment == Alignment.Center ? 0.5f : Alignment == Alignment.TopLeft ? 0f : 1f;

            Vector2 position = WorldPos + new Vector2(
                Padding.Left + (areaWidth - textWidth) * alignX + SpriteFont.MeasureString(Text.Substring(0, m_cursor)).X * Scale.X,
                Padding.Top + (areaHeight - lineHeight) * alignY);
            DrawHelper.DrawRectangle(_spriteBatch, new Rectangle(position.ToPoint(), new Point(1, (int)lineHeight)), new Color(TextColor, TextColor.A / 255f * Alpha));
        }
    }
}
