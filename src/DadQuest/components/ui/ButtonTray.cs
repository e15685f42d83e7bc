/*
 * Holds a fixed set of buttons given at construction, and when the tray starts, attaches each of
 * them as a component of the tray's own GameObject in the order passed.
 */
using System.Collections.Generic;
using DadQuest.src.leveleditor;

namespace DadQuest.components.ui
{
    public class ButtonTray : UIElement
    {
        private List<UIButton> m_buttons;

        public ButtonTray(params UIButton[] _buttons)
        {
            m_buttons = new List<UIButton>();
            m_buttons.AddRange(_buttons);
        }

        public override void Start()
        {
            base.Start();
            for (int i = 0; i < m_buttons.Count; i++)
            {
                GameObject.AddComponent(m_buttons[i]);
            }
        }
    }
}
