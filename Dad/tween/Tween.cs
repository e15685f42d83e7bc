using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Dad.tween
{
    /// <summary>
    /// Runs started tweens: each frame every running tween advances by the frame's time, and
    /// those that reach their end are dropped and raise OnEnd.
    /// </summary>
    public partial class Tween
    {
        private static readonly List<TweenInstance> s_running = new List<TweenInstance>();

        public static Tween Instance { get; } = new Tween();

        /// <summary>Seconds a tween lasts when it is made without a duration.</summary>
        public float TweenTime = 0.2f;

        public static void StartFloat(TweenInstance<float> _tween, float _delay = 0f) { _tween.Start(_delay); }
        public static void StopFloat(TweenInstance<float> _tween) { _tween.Stop(); }
        public static void ResetFloat(TweenInstance<float> _tween) { _tween.Reset(); }

        public static void StartVector2(TweenInstance<Vector2> _tween, float _delay) { _tween.Start(_delay); }

        /// <summary>Starts again from the given value.</summary>
        public static void StartVector2(TweenInstance<Vector2> _tween, Vector2 _from)
        {
            _tween.From = _from;
            _tween.Start(0f);
        }

        public static void StartVector2(TweenInstance<Vector2> _tween, Vector2 _from, Vector2 _to)
        {
            _tween.To = _to;
            StartVector2(_tween, _from);
        }

        /// <summary>Starts again with new ends, duration, easing and (if given) interpolation.</summary>
        public static void StartVector2(TweenInstance<Vector2> _tween, Vector2 _from, Vector2 _to, float _duration, EaseFunc _ease, LerpFunc<Vector2> _lerp)
        {
            _tween.RunTime = _duration;
            _tween.Function = _ease;
            if (_lerp != null)
                _tween.LerpFunction = _lerp;
            StartVector2(_tween, _from, _to);
        }

        public static void StartColor(ColorTweenInstance _tween, float _delay = 0f) { _tween.Start(_delay); }

        internal static void Add(TweenInstance _tween)
        {
            if (!s_running.Contains(_tween))
                s_running.Add(_tween);
        }

        internal static void Remove(TweenInstance _tween)
        {
            s_running.Remove(_tween);
        }

        /// <summary>Advances every running tween by this frame's time.</summary>
        internal static void Update()
        {
            foreach (TweenInstance tween in s_running.ToArray())
            {
                if (!s_running.Contains(tween) || tween.Step(Time.DeltaTime))
                    continue;
                // Dropped before OnEnd, so a handler may start another tween, or this one later.
                s_running.Remove(tween);
                tween.Ended();
            }
        }
    }

    /// <summary>Starts tweens set up field by field.</summary>
    public static class TweenManager
    {
        /// <summary>Starts the tween from its start, after its Delay; adding it again restarts it.</summary>
        public static void AddTween(TweenInstance _tween)
        {
            _tween.Start(_tween.Delay);
        }
    }
}
