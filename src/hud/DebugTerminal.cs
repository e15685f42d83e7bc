/*
 * An in-game debug console: while open it pauses the game and shows a command field with a
 * scrolling output log above a translucent full-screen backdrop. Confirmed text is split on spaces
 * and passed to DebugParser, and the command is echoed into the log (marked FAIL on failure) and
 * saved to a history. Up and Down in Update browse that history.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.debug;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.hud
{
    public class DebugTerminal : DQGameObject
    {
        private TextField m_textField;
        private TextBox m_output;

        private bool m_open;
        public bool IsOpen { get { return m_open; } }

        /// <summary>
        /// Every confirmed command, oldest first, including ones that failed.
        /// </summary>
        private List<string> m_prevCommands;
        /// <summary>
        /// History position. After a command is confirmed it is set to the history count, one past
        /// the last entry, so the first Up press lands on the newest command.
        /// </summary>
        private int m_commandIndex;

        public DebugTerminal() : base()
        {
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.DebugOverlay);
            RenderSetting.Type = RenderSettingType.NormalAlpha;

            Box background = new Box(Screen.Dimensions.ToPoint(), new Color(Color.Black, 0.3f));
            AddComponent(background);

            m_textField = new TextField(Assets.GetSpriteFont(FontEnum.Calibri_10px), "", Color.GreenYellow);
            m_textField.Alignment = Alignment.Left;
            m_textField.BackColor = Color.Black;
            m_textField.Size = new Vector2(Screen.Width, 32);
            m_textField.Padding = new Padding(4, 0, 0, 0);
            m_textField.EntryConfirmed = new TextField.TextChangedHandler(TextConfirmed);
            
            AddComponent(m_textField);

            m_output = new TextBox(Assets.GetSpriteFont(FontEnum.Calibri_10px), "", Color.White);
            m_output.Alignment = Alignment.BottomLeft;
            m_output.Padding = new Padding(4, 0, 0, 0);
            // The input field is 32 high, so the log starts 4 pixels below it.
            m_output.Offset = new Vector2(0, 36);
            // The rest of the screen below the field, so the lines align to its bottom left
            // rather than rising off the top of the screen.
            m_output.Size = new Vector2(Screen.Width, Screen.Height - 36);
            AddComponent(m_output);

            m_prevCommands = new List<string>();
        }

        public void Open()
        {
            m_open = true;
            Pause.Set(true);
            Active = Visible = true;
            m_textField.InFocus = true;
        }

        public void Close()
        {
            m_open = false;
            Pause.Set(false);
            Active = Visible = false;
        }

        public override void Update()
        {
            base.Update();
            // The field's text is only replaced when the index actually moves. With an empty
            // history, both clamps keep the index at 0, so the list is never indexed.
            int prevIndex = m_commandIndex;
            if(Input.Keyboard.Pressed(Keys.Up))
            {
                m_commandIndex = Math.Max(0, m_commandIndex - 1);
            }
            if (Input.Keyboard.Pressed(Keys.Down))
            {
                // The upper clamp is Count - 1, so Down stops on the newest command and never
                // returns to a blank line. For example, with 3 commands the index stays at most 2.
                m_commandIndex = Math.Min(Math.Max(0, m_prevCommands.Count - 1), m_commandIndex + 1);
            }

            if(m_commandIndex != prevIndex)
            {
                m_textField.Text = m_prevCommands[m_commandIndex];
                m_textField.SetCursorToEnd();
            }
        }

        private void TextConfirmed(string _newText)
        {
            char[] deliminator = { ' ' };
            // Split keeps empty tokens, so two spaces in a row give the parser an empty argument.
            DebugParser.CommandResult result = DebugParser.ExecuteCommand(_newText.Split(deliminator));//Msg sent
            string output = _newText;
            if(result == DebugParser.CommandResult.FAILURE)
            {
                output += " FAIL";
            }
            // The newest entry goes at the start of the log text, followed by a newline, so it
            // sits above older output.
            m_output.Text = m_output.Text.Insert(0, output);
            m_output.Text = m_output.Text.Insert(output.Length, Environment.NewLine);
            m_textField.Text = "";
            m_prevCommands.Add(_newText);
            m_commandIndex = m_prevCommands.Count;
        }
    }
}
