using System;
using Microsoft.Xna.Framework;

namespace Dad.tween
{
    /// <summary>Maps a tween's progress (0 at its start, 1 at its end) to how far its value has moved.</summary>
    public delegate float EaseFunc(float _progress);

    /// <summary>The value the given fraction of the way from one value to another.</summary>
    public delegate T LerpFunc<T>(T _from, T _to, float _amount);

    public static class Ease
    {
        public static readonly EaseFunc Linear = _t => _t;
        public static readonly EaseFunc QuadOut = _t => _t * (2f - _t);
        public static readonly EaseFunc SineOut = _t => (float)Math.Sin(_t * MathHelper.PiOver2);
    }

    /// <summary>Easings by the names the sequences use.</summary>
    public static class TweenFunction
    {
        private const float BackOvershoot = 1.70158f;

        /// <summary>Overshoots the end a little, then settles on it.</summary>
        public static readonly EaseFunc EaseOutBack = _t =>
        {
            float u = _t - 1f;
            return 1f + (BackOvershoot + 1f) * u * u * u + BackOvershoot * u * u;
        };

        public static readonly EaseFunc EaseInOutQuad = _t => _t < 0.5f ? 2f * _t * _t : 1f - 2f * (1f - _t) * (1f - _t);
    }

    /// <summary>Interpolations for the value types that are tweened.</summary>
    public static class Lerp
    {
        public static readonly LerpFunc<float> Float = MathHelper.Lerp;
        public static readonly LerpFunc<Microsoft.Xna.Framework.Vector2> Vector2 = Microsoft.Xna.Framework.Vector2.Lerp;
        public static readonly LerpFunc<Microsoft.Xna.Framework.Vector4> Vector4 = Microsoft.Xna.Framework.Vector4.Lerp;
        public static readonly LerpFunc<Microsoft.Xna.Framework.Color> Color = Microsoft.Xna.Framework.Color.Lerp;
    }
}
