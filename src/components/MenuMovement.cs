/*
 * Bundles a target position, a duration, an easing function and a start delay into one value. The
 * constructor copies its four arguments into the public fields, taking time before easing and
 * delay last.
 */
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.components
{
    public struct MenuMovement
    {
        public Vector2 Position;
        public float Delay;
        public float Time;
        public EaseFunc EaseFunction;

        public MenuMovement(Vector2 _position, float _time, EaseFunc _easeFunc, float _delay)
        {
            Position = _position;
            Time = _time;
            EaseFunction = _easeFunc;
            Delay = _delay;
        }
    }
}
