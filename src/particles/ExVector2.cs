// ExVector2: a tween target for a Vector2: where to go, with which ease and in how long, either
// as an absolute position or (Relative) as an offset from where the tween starts; and the
// object tween (Tween.To) that moves toward one.
using System;
using Dad.tween;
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

    public static class ExVector2Tween
    {
        /// <summary>
        /// Tweens the object's Vector2 toward the target (from its position now), easing as the
        /// target names, handing each step's value to _set; the Tween tells when it is finished.
        /// </summary>
        public static Tween To(this Tween _tween, Action<Vector2> _set, ExVector2 _target)
        {
            return _tween.To(_set, _target.Value, _target.Duration, Ease(_target.EaseType), _target.IsRelative);
        }

        private static EaseFunc Ease(EaseType _easeType)
        {
            switch (_easeType)
            {
                case EaseType.EaseOutQuad:
                    return Dad.tween.Ease.QuadOut;
            }
            return Dad.tween.Ease.Linear;
        }
    }
}
