// PersistentFireEventNode: a FireEventNode that fires only once in a whole game, remembered in
// its PersistentFireEventNodeData.
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public class PersistentFireEventNode : FireEventNode
    {
        private PersistentFireEventNodeData m_data;

        public PersistentFireEventNode() : base()
        {
        }

        public void Init(PersistentFireEventNodeData _data)
        {
            m_data = _data;
        }

        public override bool Fire()
        {
            if (m_data != null && m_data.Fired)
            {
                return false;
            }

            // Marked before firing, so a handler that loops back here cannot fire it twice.
            if (m_data != null)
            {
                m_data.Fired = true;
            }
            return base.Fire();
        }
    }

    /// <summary>The saved state of a PersistentFireEventNode.</summary>
    public class PersistentFireEventNodeData : PersistentData
    {
        public bool Fired;
    }
}
