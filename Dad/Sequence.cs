using System.Collections;
using System.Collections.Generic;

namespace Dad
{
    /// <summary>
    /// A scripted run of events, written as the coroutine Timeline. A sequence runs while any of
    /// its coroutines run.
    /// </summary>
    public abstract class Sequence
    {
        private static readonly List<Sequence> s_running = new List<Sequence>();

        private readonly CoroutineRunner m_coroutines = new CoroutineRunner();
        private float m_startTime;

        /// <summary>Name of the coroutine Timeline runs as.</summary>
        protected string MainTimeline { get { return "MainTimeline"; } }

        protected abstract IEnumerator Timeline();

        public static void Start(Sequence _sequence)
        {
            _sequence.m_startTime = Time.TotalTime;
            _sequence.StartCoroutine(_sequence.MainTimeline, _sequence.Timeline());
        }

        protected IEnumerator StartCoroutine(string _name, IEnumerator _routine)
        {
            m_coroutines.Start(_routine, _name);
            if (!s_running.Contains(this))
                s_running.Add(this);
            return _routine;
        }

        protected IEnumerator StartCoroutine(IEnumerator _routine, string _name)
        {
            return StartCoroutine(_name, _routine);
        }

        protected void StopCoroutine(string _name)
        {
            m_coroutines.Stop(_name);
        }

        protected void StopAllCoroutines()
        {
            m_coroutines.StopAll();
        }

        /// <summary>Runs the routine after the given seconds.</summary>
        protected void ExecuteCoroutineDelayed(IEnumerator _routine, float _delay)
        {
            StartCoroutine(null, Delayed(_routine, _delay));
        }

        private static IEnumerator Delayed(IEnumerator _routine, float _delay)
        {
            yield return Coroutine.Wait(_delay);
            yield return _routine;
        }

        /// <summary>Seconds since the sequence started.</summary>
        protected float GetTime()
        {
            return Time.TotalTime - m_startTime;
        }

        protected float Random(float _min, float _max)
        {
            return DadMath.RandomRange(_min, _max);
        }

        /// <summary>Stops every running sequence (tests use it, since they share the engine's state).</summary>
        internal static void StopAll()
        {
            foreach (Sequence sequence in s_running)
                sequence.m_coroutines.StopAll();
            s_running.Clear();
        }

        internal static void UpdateAll()
        {
            foreach (Sequence sequence in s_running.ToArray())
            {
                sequence.m_coroutines.Update();
                if (!sequence.m_coroutines.Any)
                    s_running.Remove(sequence);
            }
        }
    }
}
