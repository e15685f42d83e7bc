/*
 * Runs game-script routines one step per frame through a single shared runner. Coroutine is a
 * static front that hands routines, unnamed, to a CoroutineRunner, and UpdateAll advances every
 * live routine once. Each routine keeps a stack of enumerators whose top is the innermost one
 * running. Only that top is advanced, and a finished top hands control back to the one below.
 * Routines are matched by the enumerator first passed to Start, so stopping or checking a nested
 * enumerator by itself finds nothing.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dad
{
    /// <summary>
    /// Runs IEnumerators once a frame. A routine that yields null waits a frame; one that yields
    /// another IEnumerator runs that one to its end first (as Coroutine.Wait does).
    /// </summary>
    public class Coroutine
    {
        private static readonly CoroutineRunner s_runner = new CoroutineRunner();

        public static IEnumerator Start(IEnumerator _routine)
        {
            return s_runner.Start(_routine, null);
        }

        public static void Stop(IEnumerator _routine)
        {
            s_runner.Stop(_routine);
        }

        public static bool IsRunning(IEnumerator _routine)
        {
            return s_runner.IsRunning(_routine);
        }

        /// <summary>Waits the given seconds of game time.</summary>
        public static IEnumerator Wait(float _seconds)
        {
            float elapsed = 0f;
            // Elapsed grows only after each yield. With _seconds 0.5 and frames of 0.2 it yields
            // three times (at 0, 0.2 and 0.4) and ends on reaching 0.6. Zero or less ends without
            // yielding at all.
            while (elapsed < _seconds)
            {
                yield return null;
                elapsed += Time.DeltaTime;
            }
        }

        /// <summary>Waits one frame.</summary>
        public static IEnumerator Wait()
        {
            yield return null;
        }

        /// <summary>Stops every routine started here (tests use it, since they share the engine's state).</summary>
        internal static void StopAll()
        {
            s_runner.StopAll();
        }

        internal static void UpdateAll()
        {
            s_runner.Update();
        }
    }

    internal class CoroutineRunner
    {
        private class Routine
        {
            public string Name;
            public IEnumerator Root;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public bool Stopped;
        }

        private readonly List<Routine> m_routines = new List<Routine>();

        public IEnumerator Start(IEnumerator _routine, string _name)
        {
            // A named routine replaces any running routine of the same name.
            if (_name != null)
                Stop(_name);
            Routine routine = new Routine { Name = _name, Root = _routine };
            routine.Stack.Push(_routine);
            m_routines.Add(routine);
            return _routine;
        }

        public void Stop(string _name)
        {
            foreach (Routine routine in m_routines)
            {
                if (routine.Name == _name)
                    routine.Stopped = true;
            }
            // Flagging before removing lets an Update pass already under way skip the routine when
            // it reaches it in its snapshot.
            m_routines.RemoveAll(_r => _r.Stopped);
        }

        public void Stop(IEnumerator _routine)
        {
            foreach (Routine routine in m_routines)
            {
                if (routine.Root == _routine)
                    routine.Stopped = true;
            }
            m_routines.RemoveAll(_r => _r.Stopped);
        }

        public void StopAll()
        {
            foreach (Routine routine in m_routines)
                routine.Stopped = true;
            m_routines.Clear();
        }

        public bool Any { get { return m_routines.Exists(_r => !_r.Stopped); } }

        public Dictionary<int, IEnumerator> Named()
        {
            Dictionary<int, IEnumerator> named = new Dictionary<int, IEnumerator>();
            foreach (Routine routine in m_routines)
            {
                if (!routine.Stopped && routine.Name != null)
                    named[routine.Name.GetHashCode()] = routine.Root;
            }
            return named;
        }

        public bool IsRunning(IEnumerator _routine)
        {
            return m_routines.Exists(_r => _r.Root == _routine && !_r.Stopped);
        }

        public void Update()
        {
            // Works on a snapshot, so a routine started during this pass joins the list but takes
            // its first step next frame.
            foreach (Routine routine in m_routines.ToArray())
            {
                if (!routine.Stopped)
                    Step(routine);
            }
            m_routines.RemoveAll(_r => _r.Stopped);
        }

        private static void Step(Routine _routine)
        {
            // A nested routine starts on the frame after the one that yielded it, so the input
            // that ended one wait is not read again by the next.
            while (_routine.Stack.Count > 0 && !_routine.Stopped)
            {
                IEnumerator top = _routine.Stack.Peek();
                if (!top.MoveNext())
                {
                    // A finished nested routine is dropped and its parent resumes in the same
                    // frame, so finishing a wait costs no extra frame.
                    _routine.Stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                    _routine.Stack.Push(nested);
                return;
            }
            // An empty stack means the root has ended; the routine is removed at the end of
            // Update.
            _routine.Stopped = true;
        }
    }
}
