// WaitForSeconds: a wait a coroutine can yield: it runs for the given seconds of game time.
using System.Collections;
using Dad;

namespace DadQuest.src.hud
{
    public class WaitForSeconds : IEnumerator
    {
        private readonly float m_seconds;
        private IEnumerator m_wait;

        public WaitForSeconds(float _seconds)
        {
            m_seconds = _seconds;
            m_wait = Coroutine.Wait(_seconds);
        }

        public object Current
        {
            get { return m_wait.Current; }
        }

        public bool MoveNext()
        {
            return m_wait.MoveNext();
        }

        public void Reset()
        {
            m_wait = Coroutine.Wait(m_seconds);
        }
    }
}
