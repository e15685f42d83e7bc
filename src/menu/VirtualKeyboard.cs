// VirtualKeyboard: an on-screen keyboard that types into a TextField with a game pad or the mouse.
using System;
using System.Collections.Generic;
using Dad;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.src.menu
{
    /// <summary>
    /// Rows of keys drawn from the object's position. While InputEnabled, the game pad moves the
    /// selection (d-pad or left stick), A presses the selected key, B deletes and Start confirms;
    /// the mouse selects the key under it and a click presses it. Letter keys type in the case
    /// the shift key shows. The typed text goes to TextField (the physical keyboard types into the
    /// field itself).
    /// </summary>
    public class VirtualKeyboard : GameObject
    {
        private const string Shift = "Aa";
        private const string Space = "Space";
        private const string Delete = "Del";
        private const string Done = "Done";

        private static readonly string[] s_rows = { "1234567890", "ABCDEFGHIJ", "KLMNOPQRST", "UVWXYZ-'.!" };
        private static readonly string[] s_bottomRow = { Shift, Space, Delete, Done };

        private readonly Point m_keySize = new Point(40, 40);
        private const int KeySpacing = 4;

        private readonly List<List<KeyboardKey>> m_keys = new List<List<KeyboardKey>>();
        private readonly Texture2D m_keyTexture;
        private readonly Texture2D m_selectedTexture;
        private Point m_select;
        private bool m_upperCase = true;

        public bool InputEnabled;
        /// <summary>The field the keys type into; nothing is typed while it is null.</summary>
        public TextField TextField;

        /// <summary>Width and height of all the keys.</summary>
        public Vector2 Size { get; private set; }

        public VirtualKeyboard() : base("virtualKeyboard")
        {
            SpriteFont font = Assets.GetSpriteFont(FontEnum.Default_Bold);
            m_keyTexture = Assets.GetTexture2D(TextureEnum.Border_Key_0);
            m_selectedTexture = Assets.GetTexture2D(TextureEnum.Border_Key_1);

            Point cornerSize = new Point(8, 8);
            int rowWidth = s_rows[0].Length * (m_keySize.X + KeySpacing) - KeySpacing;
            for (int row = 0; row < s_rows.Length; row++)
            {
                List<KeyboardKey> keys = new List<KeyboardKey>();
                for (int column = 0; column < s_rows[row].Length; column++)
                {
                    keys.Add(CreateKey(s_rows[row][column].ToString(), font, m_keySize, cornerSize,
                        new Vector2(column * (m_keySize.X + KeySpacing), row * (m_keySize.Y + KeySpacing))));
                }
                m_keys.Add(keys);
            }

            // The bottom row's keys share the row's width.
            List<KeyboardKey> bottom = new List<KeyboardKey>();
            int wideWidth = (rowWidth - (s_bottomRow.Length - 1) * KeySpacing) / s_bottomRow.Length;
            for (int column = 0; column < s_bottomRow.Length; column++)
            {
                bottom.Add(CreateKey(s_bottomRow[column], font, new Point(wideWidth, m_keySize.Y), cornerSize,
                    new Vector2(column * (wideWidth + KeySpacing), s_rows.Length * (m_keySize.Y + KeySpacing))));
            }
            m_keys.Add(bottom);

            Size = new Vector2(rowWidth, m_keys.Count * (m_keySize.Y + KeySpacing) - KeySpacing);
            SetSelect(Point.Zero);
        }

        private KeyboardKey CreateKey(string _text, SpriteFont _font, Point _size, Point _cornerSize, Vector2 _offset)
        {
            KeyboardKey key = new KeyboardKey(_text, _font, _size, m_keyTexture, _cornerSize);
            key.Offset = _offset;
            AddComponent(key);
            return key;
        }

        private KeyboardKey SelectedKey
        {
            get { return m_keys[m_select.Y][m_select.X]; }
        }

        private void SetSelect(Point _select)
        {
            SelectedKey.SourceTexture = m_keyTexture;
            m_select = _select;
            SelectedKey.SourceTexture = m_selectedTexture;
        }

        /// <summary>Moves one row up or down, to the key whose middle is nearest the selected one's.</summary>
        private void MoveRow(int _direction)
        {
            int row = m_select.Y + _direction;
            if (row < 0 || row >= m_keys.Count)
                return;

            float middle = SelectedKey.Offset.X + SelectedKey.Size.X / 2f;
            int nearest = 0;
            for (int column = 1; column < m_keys[row].Count; column++)
            {
                KeyboardKey key = m_keys[row][column];
                KeyboardKey best = m_keys[row][nearest];
                if (Math.Abs(key.Offset.X + key.Size.X / 2f - middle) < Math.Abs(best.Offset.X + best.Size.X / 2f - middle))
                    nearest = column;
            }
            SetSelect(new Point(nearest, row));
        }

        private void PressKey(KeyboardKey _key)
        {
            if (TextField == null)
                return;
            // A click on a key is no click away from the field: typing goes on there.
            TextField.InFocus = true;

            switch (_key.Text)
            {
                case Shift:
                    m_upperCase = !m_upperCase;
                    foreach (List<KeyboardKey> row in m_keys)
                    {
                        foreach (KeyboardKey key in row)
                        {
                            if (key.Text.Length == 1)
                                key.Text = m_upperCase ? key.Text.ToUpperInvariant() : key.Text.ToLowerInvariant();
                        }
                    }
                    break;
                case Space:
                    TextField.Insert(" ");
                    break;
                case Delete:
                    TextField.Backspace();
                    break;
                case Done:
                    TextField.Confirm();
                    break;
                default:
                    TextField.Insert(_key.Text);
                    break;
            }
        }

        public override void Update()
        {
            base.Update();
            if (!InputEnabled)
                return;

            GamePadInput pad = GameInput.GP;
            if (pad.Pressed(Buttons.DPadUp) || pad.Pressed(Buttons.LeftThumbstickUp))
                MoveRow(-1);
            if (pad.Pressed(Buttons.DPadDown) || pad.Pressed(Buttons.LeftThumbstickDown))
                MoveRow(1);
            if ((pad.Pressed(Buttons.DPadLeft) || pad.Pressed(Buttons.LeftThumbstickLeft)) && m_select.X > 0)
                SetSelect(new Point(m_select.X - 1, m_select.Y));
            if ((pad.Pressed(Buttons.DPadRight) || pad.Pressed(Buttons.LeftThumbstickRight)) && m_select.X < m_keys[m_select.Y].Count - 1)
                SetSelect(new Point(m_select.X + 1, m_select.Y));

            if (pad.Pressed(Buttons.A))
                PressKey(SelectedKey);
            if (pad.Pressed(Buttons.B))
                TextField?.Backspace();
            if (pad.Pressed(Buttons.Start))
                TextField?.Confirm();

            Vector2 mouse = Input.Mouse.GetWorldPosition(this);
            for (int row = 0; row < m_keys.Count; row++)
            {
                for (int column = 0; column < m_keys[row].Count; column++)
                {
                    if (!m_keys[row][column].Bounds.Contains(mouse))
                        continue;
                    if (Input.Mouse.PositionDelta != Vector2.Zero)
                        SetSelect(new Point(column, row));
                    if (Input.Mouse.LeftClicked)
                        PressKey(m_keys[row][column]);
                }
            }
        }
    }
}
