/*
 * Turns the screen background black while the scene runs, and restores the color that was there
 * when Init ran once End is called.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.scenes
{
    public class TransitionScene : DQScene
    {
        private Color m_storedColor;

        public override void Init()
        {
            base.Init();
            m_storedColor = Screen.BackColor;
            Screen.BackColor = Color.Black;
        }

        public override void End()
        {
            base.End();
            Screen.BackColor = m_storedColor;
        }
    }
}
