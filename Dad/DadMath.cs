using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Dad
{
    /// <summary>Maths helpers, and random numbers from named, seeded streams.</summary>
    public static class DadMath
    {
        private const string GenericStream = "Generic";
        private static readonly Dictionary<string, Random> s_randoms = new Dictionary<string, Random>();

        public const float Pif = (float)Math.PI;

        /// <summary>Starts (or restarts) the named random stream from the seed.</summary>
        public static void SetUpRandomWithSeed(string _name, int _seed)
        {
            s_randoms[_name] = new Random(_seed);
        }

        public static Random GetRandom(string _name = GenericStream)
        {
            if (!s_randoms.TryGetValue(_name, out Random random))
            {
                s_randoms[_name] = random = new Random();
            }
            return random;
        }

        public static double RandomDouble()
        {
            return GetRandom().NextDouble();
        }

        /// <summary>A float from _min up to _max.</summary>
        public static float RandomRange(float _min, float _max)
        {
            return _min + (float)GetRandom().NextDouble() * (_max - _min);
        }

        /// <summary>An int from _min up to, but not including, _max.</summary>
        public static int RandomRange(int _min, int _max)
        {
            return GetRandom().Next(_min, _max);
        }

        /// <summary>True with the given chance, from 0 to 1.</summary>
        public static bool Roll(float _chance)
        {
            return GetRandom().NextDouble() < _chance;
        }

        public static T Choose<T>(params T[] _choices)
        {
            return _choices[GetRandom().Next(_choices.Length)];
        }

        /// <summary>The value, or 0 once it goes past _max.</summary>
        public static int RolloverMax(int _value, int _max)
        {
            return _value > _max ? 0 : _value;
        }

        public static float Deg2Rad(float _degrees)
        {
            return MathHelper.ToRadians(_degrees);
        }

        public static float ToRadians(float _degrees)
        {
            return MathHelper.ToRadians(_degrees);
        }

        public static Vector2 GetCirclePosition(Vector2 _center, float _radius, float _angle)
        {
            return _center + new Vector2((float)Math.Cos(_angle), (float)Math.Sin(_angle)) * _radius;
        }

        /// <summary>Moves _current toward _target by at most _maxDelta, never past it.</summary>
        public static float MoveTowards(float _current, float _target, float _maxDelta)
        {
            if (Math.Abs(_target - _current) <= _maxDelta)
                return _target;
            return _current + Math.Sign(_target - _current) * _maxDelta;
        }

        /// <summary>Adds _delta to _current, stopping at _target once it is reached.</summary>
        public static float MoveUntil(float _current, float _target, float _delta)
        {
            float next = _current + _delta;
            if ((_delta > 0 && next > _target && _current <= _target) || (_delta < 0 && next < _target && _current >= _target))
                return _target;
            return next;
        }

        /// <summary>Where _value lies from _min (0) to _max (1).</summary>
        public static float Normalize(float _value, float _min, float _max)
        {
            return (_value - _min) / (_max - _min);
        }
    }
}
