using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.leveleditor.windows;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace DadQuest.src.leveleditor
{
    /// <summary>
    /// Paired with an LEWindow after it's been minimized.  Clicking the button corresponding to
    /// this LETaskBar will open up the owner window.
    /// </summary>
    public class LETaskBar : DQGameObject
    {
        /// <summary>
        /// Kept parallel to m_buttons: button i reopens window i.
        /// </summary>
        private List<LEWindow> m_windows;

        private List<UIButton> m_buttons;

        // Maximum button width
        private int m_maxButtonWidth = 196;

        private Box m_box;

        public LETaskBar(Point _size)
            : base(null, null)
        {
            m_windows = new List<LEWindow>();
            m_buttons = new List<UIButton>();

            m_box = new Box(_size, Color.Black);
            AddComponent(m_box);

            SubscribeToEvent(EventType.LEWindowMinimized);
        }

        /// <summary>
        /// Handles GameEvents received by LETaskBar.
        /// </summary>
        /// <param name="_gameEvent">GameEvent to handle.</param>
        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            if (_gameEvent is LEWindowEvent)
            {
                AddWindow(((LEWindowEvent)_gameEvent).Window);
            }
        }

        public void AddWindow(LEWindow _window)
        {
            // A window that is already on the bar gets no second button.
            if (m_windows.Contains(_window))
            {
                return;
            }

            m_windows.Add(_window);

            UIButton button = new UIButton(
                Assets.GetSpriteFont(FontEnum.Default),
                _window.Window.Title,
                Vector2.Zero,
                m_maxButtonWidth,
                m_box.Size.Y);
            AddComponent(button);
            m_buttons.Add(button);
            button.Pressed = ButtonPressed;

            RescaleButtons();
        }

        /// <summary>
        /// Determines which window's button was pressed, tells the window
        /// to reopen, removes button and recalculates widths.
        /// </summary>
        /// <param name="_sender">The button that was pressed.</param>
        private void ButtonPressed(UIButton _sender)
        {
            int i = m_buttons.IndexOf(_sender);

            m_buttons.Remove(_sender);

            // Index lookup must happen before the button is removed, so it still matches the
            // window list.
            m_windows[i].SetMinimize(false);
            m_windows[i].SetOpen(true);
            m_windows.RemoveAt(i);

            RemoveComponent(_sender);

            RescaleButtons();
        }

        /// <summary>
        /// Recalculates size, placement of button group.
        /// </summary>
        private void RescaleButtons()
        {
            if (m_buttons.Count <= 0)
            {
                return;
            }

            // Buttons share the bar width evenly but never exceed the maximum; with an 800 pixel
            // bar and 5 buttons each is 160 wide, with 2 buttons each is 196.
            int size = m_box.Size.X / m_buttons.Count;
            int width = size < m_maxButtonWidth ? size : m_maxButtonWidth;
            for (int i = 0; i < m_buttons.Count; i++)
            {
                m_buttons[i].Offset = new Vector2(i * width, 0);
                m_buttons[i].Width = width;
            }
        }
    }
}
