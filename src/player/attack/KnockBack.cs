// How an attack pushes what it hits: a set velocity, a speed away from the attack, or a knock-down.
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.attack
{
    /// <summary>
    /// Knock-back an attack gives; Type tells which subclass it is.
    /// </summary>
    public abstract class KnockBack
    {
        public KnockBackType Type { get; private set; }

        protected KnockBack(KnockBackType _type)
        {
            Type = _type;
        }

        /// <summary>
        /// Pushes _body by the knock-back, scaled per axis by _scale: a set velocity for Absolute
        /// and KnockDown, or Speed along the line from the attack's centre to the body's centre
        /// for Relative. A null knock-back does nothing.
        /// </summary>
        public static void ApplyKnockBack(KnockBack _knockBack, Collider _attackCollider, PhysicsBody _body, Vector2 _scale)
        {
            if (_knockBack == null || _body == null)
                return;

            Vector2 impulse;
            if (_knockBack.Type == KnockBackType.Relative)
            {
                Vector2 dir = _body.Collider.Bounds.Center.ToVector2() - _attackCollider.Bounds.Center.ToVector2();
                if (dir != Vector2.Zero)
                    dir.Normalize();
                impulse = dir * ((KnockBackRelative)_knockBack).Speed;
            }
            else if (_knockBack.Type == KnockBackType.KnockDown)
            {
                impulse = ((KnockBackKnockDown)_knockBack).Velocity;
            }
            else
            {
                impulse = ((KnockBackAbsolute)_knockBack).Velocity;
            }

            _body.ApplyImpulse(Axis2D.X, impulse.X * _scale.X);
            _body.ApplyImpulse(Axis2D.Y, impulse.Y * _scale.Y);
        }
    }

    /// <summary>
    /// Knock-back with a set velocity, whatever side the hit came from.
    /// </summary>
    public class KnockBackAbsolute : KnockBack
    {
        public Vector2 Velocity;

        public KnockBackAbsolute(Vector2 _velocity) : base(KnockBackType.Absolute)
        {
            Velocity = _velocity;
        }

        public KnockBackAbsolute(float _x, float _y) : this(new Vector2(_x, _y))
        {
        }
    }

    /// <summary>
    /// Knock-back at Speed straight away from the attacker.
    /// </summary>
    public class KnockBackRelative : KnockBack
    {
        public float Speed;

        public KnockBackRelative(float _speed) : base(KnockBackType.Relative)
        {
            Speed = _speed;
        }
    }

    /// <summary>
    /// Knocks the target down with a set velocity; it stays down for StunTime seconds after
    /// landing.
    /// </summary>
    public class KnockBackKnockDown : KnockBack
    {
        public Vector2 Velocity;
        public float StunTime;

        public KnockBackKnockDown(Vector2 _velocity, float _stunTime) : base(KnockBackType.KnockDown)
        {
            Velocity = _velocity;
            StunTime = _stunTime;
        }

        public KnockBackKnockDown(float _x, float _y, float _stunTime) : this(new Vector2(_x, _y), _stunTime)
        {
        }
    }
}
