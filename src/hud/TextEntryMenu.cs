/*
 * Collects a line of text on an on-screen keyboard and sends it back by event. A TextEntryMenuOpen
 * event opens the menu and, when it is an ObjectMessageEvent, records the sender and uses its
 * message as the label. Opening clears the field, pauses the game, hides the HUD and fades in a
 * black backdrop. Confirming the field closes the menu, and reaching Closed fires TextEntryConfirm
 * with the sender and the typed text.
 */
using Dad;
using Dad.tween;
using DadQuest.src.events;
using DadQuest.src.menu;
using System;

namespace DadQuest.src.hud
{
    public class TextEntryMenu : HudMenu
    {
        private LabeledTextField m_textField;
        private VirtualKeyboard m_keyboard;
        private Dad.components.Box m_fadeBox;
        /// <summary>
        /// Non-null only while a fade runs; Update copies its value into the backdrop's alpha.
        /// </summary>
        private TweenInstance<float> m_fadeTween;

        /// <summary>
        /// Fraction of full opacity; 0.6 gives an alpha of 153.
        /// </summary>
        private float m_fadeOpacity;
        private float m_closeTime;
        private float m_openTime;

        private GameObject m_sender;

        /// <summary>
        /// A labelled text field over an on-screen keyboard, rising from below while the screen
        /// behind darkens.
        /// </summary>
        public TextEntryMenu() : base("textEntryMenu")
        {
            m_fadeOpacity = 0.6f;
            m_openTime = 0.2f;
            m_closeTime = 0.2f;

            // The backdrop covers the screen wherever the menu is.
            m_fadeBox = new Dad.components.Box(Screen.Dimensions.ToPoint(), new Microsoft.Xna.Framework.Color(Microsoft.Xna.Framework.Color.Black, 0f));
            m_fadeBox.Relative = false;
            AddComponent(m_fadeBox);

            Microsoft.Xna.Framework.Vector2 fieldSize = new Microsoft.Xna.Framework.Vector2(320, 32);
            m_textField = new LabeledTextField(Assets.GetSpriteFont(FontEnum.Default_Bold), "Text Entry", "", fieldSize);
            m_textField.Label.TextColor = Microsoft.Xna.Framework.Color.White;
            // At most 24 characters can be entered.
            m_textField.EntryField.MaxLength = 24;
            m_textField.EntryField.InFocus = true;
            m_textField.EntryField.EntryConfirmed = TextConfirmed;

            m_keyboard = new VirtualKeyboard();
            // Keys pressed on the keyboard type into the field's entry.
            m_keyboard.TextField = m_textField.EntryField;
            m_keyboard.InputEnabled = true;

            m_textField.Visible = m_keyboard.Visible = false;
            m_menuElements.Add(m_textField, new Microsoft.Xna.Framework.Vector2((Screen.Width - fieldSize.X) / 2, 24));
            // The keyboard sits 16 pixels below the full height of the labelled field.
            m_menuElements.Add(m_keyboard, new Microsoft.Xna.Framework.Vector2((Screen.Width - m_keyboard.Size.X) / 2, 24 + m_textField.TotalSize.Y + 16));

            SubscribeToEvent(EventType.TextEntryMenuOpen);

            Position = new Microsoft.Xna.Framework.Vector2(0, Screen.Height);
            SetOpenPosition(Microsoft.Xna.Framework.Vector2.Zero);
        }

        /// <summary>
        /// Clearing the tween stops Update from writing the alpha, so the backdrop keeps the fade's
        /// last value.
        /// </summary>
        private void FadeTweenComplete(object sender, EventArgs e)
        {
            m_fadeTween = null;
        }

        /// <summary>
        /// Writes the field's position, whether its render type is Normal, and its render layer to
        /// the console.
        /// </summary>
        public override void Added()
        {
            base.Added();
            System.Console.WriteLine("textfield pos: " + m_textField.Position);
            System.Console.WriteLine("textfield render correct: " + (m_textField.RenderSetting.Type == RenderSettingType.Normal));
            System.Console.WriteLine("textfield render layer: " + m_textField.RenderLayer);
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            if (_gameEvent.Type == EventType.TextEntryMenuOpen)
            {
                // Opening clears the text, so the sender and label set afterwards are kept.
                Open();
                if (_gameEvent is ObjectMessageEvent)
                {
                    ObjectMessageEvent textEvent = (ObjectMessageEvent)_gameEvent;
                    m_sender = textEvent.Object;
                    SetTitle(textEvent.Message);
                }
                else
                {
                    // A plain event clears the sender, so the confirm event goes out with a null
                    // object.
                    m_sender = null;
                    SetTitle("Text Entry");
                }
            }
        }

        public void SetTitle(string _message)
        {
            m_textField.Label.Text = _message;
        }

        /// <summary>
        /// The text itself is read back when Closed is reached, so only the close is needed here.
        /// </summary>
        private void TextConfirmed(string _newText)
        {
            Close();
        }

        public override void Update()
        {
            base.Update();
            if (m_fadeTween != null)
            {
                // At full fade this is 0.6 × 255 = 153.
                m_fadeBox.Color.A = (byte)(m_fadeTween.Value * 255f);
            }
        }

        public override void GoToState(MenuState _state)
        {
            base.GoToState(_state);
            switch (_state)
            {
                case MenuState.Opening:
                    Visible = true;
                    m_textField.EntryField.Text = "";

                    m_textField.Visible = m_keyboard.Visible = true;
                    AddMenuElementsToScene();
                    Pause.Set(true);
                    Active = true;
                    Scene.GetInstance("Hud").Visible = false;
                    m_fadeTween = new TweenInstance<float>(0, m_fadeOpacity, m_openTime);
                    m_fadeTween.OnEnd += FadeTweenComplete;
                    Tween.StartFloat(m_fadeTween, 0);
                    break;

                case MenuState.Open:
                    // The field and keyboard are active only while the menu is Open.
                    m_textField.Active = true;
                    m_keyboard.Active = true;
                    break;

                case MenuState.Closing:
                    m_textField.Active = false;
                    m_keyboard.Active = false;
                    m_fadeTween = new TweenInstance<float>(m_fadeOpacity, 0, m_closeTime);
                    m_fadeTween.OnEnd += FadeTweenComplete;
                    Tween.StartFloat(m_fadeTween, 0);
                    break;

                case MenuState.Closed:
                    m_textField.Visible = m_keyboard.Visible = false;
                    Pause.Set(false);
                    Scene.GetInstance("Hud").Visible = true;
                    Active = false;
                    // Sent after the pause lifts, carrying whatever text the field holds.
                    EventManager.FireEvent(new ObjectMessageEvent(EventType.TextEntryConfirm, m_sender, m_textField.EntryField.Text));
                    break;

                default: break;
            }
        }
    }
}
