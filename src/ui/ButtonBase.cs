/*
 * Makes a component whose Update only calls the base Update.
 */
using Dad;

namespace DadQuest.src.ui
{
    public class ButtonBase : Component
    {
        public override void Update()
        {
            base.Update();
        }
    }
}
