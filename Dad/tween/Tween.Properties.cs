// Tween (per object): tweens of a game object's or a graphic's properties by name, e.g.
// obj.Tween.TweenTo("Position", target, 1f, Ease.Linear) or Tween.To(obj, PropertyIds.Alpha, 0, 1f).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Dad.tween
{
    /// <summary>Names of the properties Tween.To and TweenTo can move.</summary>
    public static class PropertyIds
    {
        public const string Position = "Position";
        public const string Alpha = "Alpha";
    }

    /// <summary>Easings by the names the per-object tweens use.</summary>
    public static class TweenEase
    {
        public static readonly EaseFunc Linear = Ease.Linear;
        public static readonly EaseFunc BackOut = TweenFunction.EaseOutBack;
    }

    /// <summary>
    /// Made for one game object or graphic (its Tween property), a Tween starts tweens that set
    /// that target's named property every step. A game object has Position, and Scale and
    /// Alpha (also "opacity"), which set those of all its graphics; a graphic has Scale, ScaleY,
    /// OffsetY and Alpha.
    /// </summary>
    public partial class Tween
    {
        private readonly object m_target;
        private readonly List<TweenInstance> m_started = new List<TweenInstance>();

        public Tween()
        {
        }

        internal Tween(object _target)
        {
            m_target = _target;
        }

        public static TweenInstance<Vector2> To(GameObject _target, string _property, Vector2 _to, float _duration)
        {
            return _target.Tween.TweenTo(_property, _to, _duration);
        }

        public static TweenInstance<float> To(GameObject _target, string _property, float _to, float _duration)
        {
            return _target.Tween.TweenTo(_property, _to, _duration);
        }

        /// <summary>Starts moving the property from its value now to _to.</summary>
        public TweenInstance<float> TweenTo(string _property, float _to, float _duration, EaseFunc _ease = null)
        {
            Func<float> get;
            Action<float> set;
            GameObject gameObject = m_target as GameObject;
            Graphic graphic = m_target as Graphic;
            if (gameObject != null && (_property == "Alpha" || _property == "opacity"))
            {
                Graphic[] graphics = Graphics(gameObject);
                get = () => graphics.Length > 0 ? graphics[0].Alpha : 1f;
                set = _v => { foreach (Graphic g in graphics) g.Alpha = _v; };
            }
            else if (graphic != null && (_property == "Alpha" || _property == "opacity"))
            {
                get = () => graphic.Alpha;
                set = _v => graphic.Alpha = _v;
            }
            else if (graphic != null && _property == "ScaleY")
            {
                get = () => graphic.Scale.Y;
                set = _v => graphic.Scale = new Vector2(graphic.Scale.X, _v);
            }
            else if (graphic != null && _property == "OffsetY")
            {
                get = () => graphic.Offset.Y;
                set = _v => graphic.Offset = new Vector2(graphic.Offset.X, _v);
            }
            else
            {
                throw new ArgumentException("No float property " + _property + " to tween on " + m_target);
            }
            return Start(new TweenInstance<float>(get(), _to, _duration, _ease), set);
        }

        /// <summary>Starts moving the property from its value now to _to.</summary>
        public TweenInstance<Vector2> TweenTo(string _property, Vector2 _to, float _duration, EaseFunc _ease = null)
        {
            Func<Vector2> get;
            Action<Vector2> set;
            GameObject gameObject = m_target as GameObject;
            Graphic graphic = m_target as Graphic;
            if (gameObject != null && _property == "Position")
            {
                get = () => gameObject.Position;
                set = _v => gameObject.Position = _v;
            }
            else if (gameObject != null && _property == "Scale")
            {
                Graphic[] graphics = Graphics(gameObject);
                get = () => graphics.Length > 0 ? graphics[0].Scale : Vector2.One;
                set = _v => { foreach (Graphic g in graphics) g.Scale = _v; };
            }
            else if (graphic != null && _property == "Scale")
            {
                get = () => graphic.Scale;
                set = _v => graphic.Scale = _v;
            }
            else
            {
                throw new ArgumentException("No Vector2 property " + _property + " to tween on " + m_target);
            }
            return Start(new TweenInstance<Vector2>(get(), _to, _duration, _ease), set);
        }

        /// <summary>
        /// Moves a Vector2 from the target game object's position now to _to (by _to when
        /// _relative), handing each step's value to _set. Returns this Tween (see IsFinished).
        /// </summary>
        public Tween To(Action<Vector2> _set, Vector2 _to, float _duration, EaseFunc _ease, bool _relative)
        {
            Vector2 from = ((GameObject)m_target).Position;
            m_started.Add(Start(new TweenInstance<Vector2>(from, _relative ? from + _to : _to, _duration, _ease), _set));
            return this;
        }

        /// <summary>True once every tween started through To has reached its end.</summary>
        public bool IsFinished
        {
            get { return m_started.TrueForAll(_t => _t.Complete); }
        }

        private static Graphic[] Graphics(GameObject _gameObject)
        {
            return _gameObject.Components.OfType<Graphic>().ToArray();
        }

        private static TweenInstance<T> Start<T>(TweenInstance<T> _tween, Action<T> _set)
        {
            _tween.OnUpdate = () => _set(_tween.Value);
            _tween.Start(0f);
            return _tween;
        }
    }
}
