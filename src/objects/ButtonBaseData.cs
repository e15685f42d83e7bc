// ButtonBaseData: the saved state of a button, trigger or check node.
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public class ButtonBaseData : PersistentData
    {
        /// <summary>True until the button has been set up once; then the saved values count.</summary>
        public bool FirstInit = true;
        public bool State;
        /// <summary>Whether the button was ever pressed or set.</summary>
        public bool Used;
    }
}
