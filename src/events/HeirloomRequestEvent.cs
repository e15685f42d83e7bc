/*
 * A HeirloomRequest event naming the wanted heirloom and a message, with the requester given as
 * either a DQGameObject or a TextSequence. Each constructor sets only one of Requester and
 * RequesterSequence and leaves the other null. Handlers therefore need to check both.
 */
using Dad;

namespace DadQuest.src.events
{
    public class HeirloomRequestEvent : GameEvent
    {
        private HeirloomEnum m_heirloom;
        public HeirloomEnum Heirloom { get { return m_heirloom; } }

        private DQGameObject m_requester;
        public DQGameObject Requester { get { return m_requester; } }

        private TextSequence m_requesterSequence;
        public TextSequence RequesterSequence { get { return m_requesterSequence; } }

        private string m_message;
        public string Message { get { return m_message; } }

        public HeirloomRequestEvent(DQGameObject _requester, HeirloomEnum _heirloom, string _message)
            : base(EventType.HeirloomRequest)
        {
            m_heirloom = _heirloom;
            m_requester = _requester;
            m_message = _message;
        }

        public HeirloomRequestEvent(TextSequence _requester, HeirloomEnum _heirloom, string _message)
            : base(EventType.HeirloomRequest)
        {
            m_heirloom = _heirloom;
            m_requesterSequence = _requester;
            m_message = _message;
        }
    }
}
