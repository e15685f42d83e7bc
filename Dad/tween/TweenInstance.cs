using System;
using Microsoft.Xna.Framework;

namespace Dad.tween
{
    /// <summary>
    /// The timing of a tween: after Delay, it runs for RunTime seconds, easing its progress with
    /// Function (linear if null), optionally smoothed and/or there and back (PingPong). OnStart
    /// runs when it starts moving, OnUpdate after each step, OnEnd when it reaches its end.
    /// </summary>
    public abstract class TweenInstance
    {
        private float m_elapsed;
        private bool m_moving;
        private bool m_ending;

        public float RunTime;
        /// <summary>Seconds left before it starts moving.</summary>
        public float Delay;
        public EaseFunc Function;
        public bool SmoothStep;
        /// <summary>Goes to the end value in the first half of RunTime and back in the second.</summary>
        public bool PingPong;
        public Action OnStart;
        public Action OnUpdate;
        public event EventHandler OnEnd;

        /// <summary>Started (waiting out its delay or moving) and not yet ended or stopped.</summary>
        public bool Running { get; private set; }
        /// <summary>Reached its end since it was last started.</summary>
        public bool Complete { get; private set; }
        public bool IsFinished { get { return Complete; } }
        /// <summary>The same as Running.</summary>
        public bool Active { get { return Running; } }

        public float RunTimeLeft
        {
            get { return Complete ? 0f : Math.Max(0f, Delay) + Math.Max(0f, RunTime - m_elapsed); }
        }

        protected TweenInstance(float _runTime, EaseFunc _ease)
        {
            RunTime = _runTime;
            Function = _ease;
        }

        /// <summary>Starts again from the start value, after the given delay.</summary>
        internal void Start(float _delay)
        {
            // Started again by its own OnEnd: it stays ended (the level-up menu's end handlers
            // start their own tween, which otherwise ran them again every TweenTime for ever).
            if (m_ending)
                return;
            Reset();
            Delay = _delay;
            Running = true;
            Tween.Add(this);
        }

        internal void Stop()
        {
            Running = false;
            Tween.Remove(this);
        }

        /// <summary>Puts it back at its start value, not complete.</summary>
        internal void Reset()
        {
            m_elapsed = 0f;
            m_moving = false;
            Complete = false;
            Apply(0f);
        }

        /// <summary>Advances by the given seconds. Returns false once it has ended.</summary>
        internal bool Step(float _seconds)
        {
            if (Delay > 0f)
            {
                Delay -= _seconds;
                if (Delay > 0f)
                    return true;
                _seconds = -Delay;
                Delay = 0f;
            }
            if (!m_moving)
            {
                m_moving = true;
                OnStart?.Invoke();
            }

            m_elapsed += _seconds;
            float progress = RunTime > 0f ? Math.Min(m_elapsed / RunTime, 1f) : 1f;
            if (PingPong)
                progress = progress < 0.5f ? progress * 2f : (1f - progress) * 2f;
            float amount = (Function ?? Ease.Linear)(progress);
            if (SmoothStep)
                amount = MathHelper.SmoothStep(0f, 1f, amount);
            Apply(amount);
            OnUpdate?.Invoke();

            if (m_elapsed < RunTime)
                return true;
            Running = false;
            Complete = true;
            return false;
        }

        internal void Ended()
        {
            m_ending = true;
            OnEnd?.Invoke(this, EventArgs.Empty);
            m_ending = false;
        }

        /// <summary>Sets the value the given (eased) fraction of the way from start to end.</summary>
        protected abstract void Apply(float _amount);
    }

    /// <summary>A tween of a value of type T (float, Vector2, Vector4, Color) from From to To.</summary>
    public class TweenInstance<T> : TweenInstance
    {
        private static readonly LerpFunc<T> s_defaultLerp = (LerpFunc<T>)DefaultLerp();

        /// <summary>How values between From and To are found.</summary>
        internal LerpFunc<T> LerpFunction;
        private T m_value;

        public T From;
        public T To;

        public T Value { get { return m_value; } }
        public T CurrentValue { get { return m_value; } }

        /// <summary>How far To lies from From; setting it moves To to From + Change.</summary>
        public T Change
        {
            get { return Arithmetic.Subtract(To, From); }
            set { To = Arithmetic.Add(From, value); }
        }

        /// <summary>Stays at its value until From and To are set.</summary>
        public TweenInstance(T _from) : this(_from, _from)
        {
        }

        /// <summary>Stays at its value until From and To are set; calls _onEnd each time it ends.</summary>
        public TweenInstance(T _from, Action _onEnd) : this(_from, _from)
        {
            OnEnd += (_sender, _args) => _onEnd();
        }

        /// <summary>Takes Tween.Instance.TweenTime.</summary>
        public TweenInstance(T _from, T _to) : this(_from, _to, Tween.Instance.TweenTime)
        {
        }

        public TweenInstance(T _from, T _to, float _duration, EaseFunc _ease = null, LerpFunc<T> _lerp = null) : base(_duration, _ease)
        {
            From = _from;
            To = _to;
            m_value = _from;
            LerpFunction = _lerp ?? s_defaultLerp;
        }

        /// <summary>Sets the easing; returns this tween.</summary>
        public TweenInstance<T> SetEase(EaseFunc _ease)
        {
            Function = _ease;
            return this;
        }

        protected override void Apply(float _amount)
        {
            // The exact end value at the end, so rounding cannot leave it short.
            m_value = _amount == 1f ? To : _amount == 0f ? From : LerpFunction(From, To, _amount);
        }

        private static Delegate DefaultLerp()
        {
            if (typeof(T) == typeof(float)) return Lerp.Float;
            if (typeof(T) == typeof(Vector2)) return Lerp.Vector2;
            if (typeof(T) == typeof(Vector4)) return Lerp.Vector4;
            if (typeof(T) == typeof(Color)) return Lerp.Color;
            return null;
        }

        /// <summary>Adding and subtracting values of the types that have it.</summary>
        private static class Arithmetic
        {
            public static readonly Func<T, T, T> Add = (Func<T, T, T>)Pick(true);
            public static readonly Func<T, T, T> Subtract = (Func<T, T, T>)Pick(false);

            private static Delegate Pick(bool _add)
            {
                if (typeof(T) == typeof(float))
                    return _add ? new Func<float, float, float>((_a, _b) => _a + _b) : new Func<float, float, float>((_a, _b) => _a - _b);
                if (typeof(T) == typeof(Vector2))
                    return _add ? new Func<Vector2, Vector2, Vector2>(Vector2.Add) : new Func<Vector2, Vector2, Vector2>(Vector2.Subtract);
                if (typeof(T) == typeof(Vector4))
                    return _add ? new Func<Vector4, Vector4, Vector4>(Vector4.Add) : new Func<Vector4, Vector4, Vector4>(Vector4.Subtract);
                return null;
            }
        }
    }

    /// <summary>A tween between two colors.</summary>
    public class ColorTweenInstance : TweenInstance<Color>
    {
        public ColorTweenInstance(Color _from, Color _to, float _duration, EaseFunc _ease = null) : base(_from, _to, _duration, _ease, Color.Lerp)
        {
        }
    }
}
