/*
 * A HeirloomGiven event carrying the heirloom data and who it concerns: either a receiving
 * DQGameObject or a TextSequence, depending on which constructor is used. The other of the two
 * stays null, so handlers must check which one is set.
 */
using Dad;
using DadQuest.src.inventory;

namespace DadQuest.src.events
{
    public class HeirloomGivenEvent : GameEvent
    {
        private DadQuest.src.inventory.HeirloomData m_heirloom;
        public DadQuest.src.inventory.HeirloomData Heirloom { get { return m_heirloom; } }

        private DQGameObject m_receiver;
        public DQGameObject Receiver { get { return m_receiver; } }

        private TextSequence m_requesterSequence;
        public TextSequence RequesterSequence { get { return m_requesterSequence; } }

        public HeirloomGivenEvent(DQGameObject _receiver, DadQuest.src.inventory.HeirloomData _heirloom)
            : base(EventType.HeirloomGiven)
        {
            m_heirloom = _heirloom;
            m_receiver = _receiver;
        }

        public HeirloomGivenEvent(TextSequence _receiver, DadQuest.src.inventory.HeirloomData _heirloom)
            : base(EventType.HeirloomGiven)
        {
            m_heirloom = _heirloom;
            m_requesterSequence = _receiver;
        }
    }
}
