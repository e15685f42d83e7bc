// ExVector2: a tween target for a Vector2: where to go, with which ease and in how long, either
// as an absolute position or (Relative) as an offset from where the tween starts.
using Microsoft.Xna.Framework;
using Dad.tween;

namespace DadQuest.src.particles
{
    /// <summary>Eases a tween target can name.</summary>
    public enum EaseType
    {
        Linear,
        EaseOutQuad,
    }

    public class ExVector2
    {
        public Vector2 Value;
        public EaseType EaseType;
        public float Duration;
        /// <summary>True when Value is an offset from the start rather than a position.</summary>
        public bool IsRelative;

        public ExVector2(Vector2 _value, EaseType _easeType, float _duration)
        {
            Value = _value;
            EaseType = _easeType;
            Duration = _duration;
        }

        /// <summary>Makes Value an offset from where the tween starts; returns this target.</summary>
        public ExVector2 Relative()
        {
            IsRelative = true;
            return this;
        }

        /// <summary>The engine ease for EaseType.</summary>
        public EaseFunc Ease
        {
            get { return EaseType == EaseType.EaseOutQuad ? Dad.tween.Ease.QuadOut : Dad.tween.Ease.Linear; }
        }

        /// <summary>Where the tween ends when it starts from _start.</summary>
        public Vector2 Target(Vector2 _start)
        {
            return IsRelative ? _start + Value : Value;
        }
    }
}
