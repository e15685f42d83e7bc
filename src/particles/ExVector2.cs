// ExVector2: a tween target for a Vector2: where to go, with which ease and in how long, either
// as an absolute position or (Relative) as an offset from where the tween starts.
using Microsoft.Xna.Framework;

namespace DadQuest.src.particles
{
    /// <summary>Eases a tween target can name.</summary>
    public enum EaseType
    {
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
    }
}
