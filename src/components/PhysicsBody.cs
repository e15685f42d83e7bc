/*
 * Gives a game object simple platformer physics: a velocity changed by forces, impulses and
 * gravity, and movement that stops against a named collision layer. Each frame Update adds gravity
 * up to the max velocity and moves by velocity times DeltaTime through MoveBy. It then probes one
 * pixel down to set OnGround and records PrevVelocity. When the full move would hit something,
 * MoveBy steps a pixel at a time, climbing and descending small slopes on X and asking
 * IgnoreCollision whether one-way platforms block. A blocked step goes through MoveCollide, which
 * reverses the velocity, scales it by BounceFactor and raises CollidedX or CollidedY.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Dad;

namespace DadQuest.src.components
{
    /// <summary>
    /// The collider must be set whenever a solid layer is set, because Update and the push-out
    /// loops call it without a null check.
    /// </summary>
    public class PhysicsBody : Component
    {
        /// <summary>
        /// Handlers get the collision and the velocity from just before the bounce changed it.
        /// </summary>
        public delegate void CollisionHandler(Collision _collision, Vector2 _hitVelocity);
        // The layer the physicsbody is checking if its going to move into something
        protected string m_solidLayer;
        // PhysicsBodys are always moving in a direction, something like 
        // Vector2.UnitX * 15 for right for example
        protected Vector2 m_velocity;
        /// <summary>
        /// Copied from the velocity at the end of each Update, after movement and any bounce, so it
        /// holds the last frame's final velocity.
        /// </summary>
        protected Vector2 m_prevVelocity;
        /// <summary>
        /// Acceleration per second. The constructor sets it to zero, so a body does not fall until
        /// Gravity is set, for example to DefaultGravity.
        /// </summary>
        protected Vector2 m_gravity;
        // We want VelocityMax to be default 1000, so we can set the max velocity
        // and eventually not worry about it being overhit by the cap
        protected Collider m_collider;
        /// <summary>
        /// Update uses this only to cap how far gravity pushes each axis. Forces, impulses and
        /// direct velocity sets are not limited by it.
        /// </summary>
        protected Vector2 m_maxVelocity;
        // Force the PhysicsBody to move only in whole pixels
        protected bool m_forcePixelMovement;
        protected float m_weightFactor;
        /// <summary>
        /// The share of speed kept, reversed, after a hit on each axis. It is zero unless set, so
        /// by default a hit stops that axis dead.
        /// </summary>
        protected Vector2 m_bounceFactor;

        /// <summary>
        /// Only Update writes this, so it reflects where the body ended the last frame.
        /// </summary>
        protected bool m_onGround;
        public bool OnGround
        {
            get { return m_onGround; }
        }
        /// <summary>
        /// Points toward positive Y, the same direction Update probes for ground. It is in units
        /// per second squared, since forces are scaled by DeltaTime. The field is static and
        /// writable, so a change affects every later reader.
        /// </summary>
        public static Vector2 DefaultGravity = new Vector2(0, 1400);

        public event CollisionHandler CollidedX;
        public event CollisionHandler CollidedY;

        public Vector2 Velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }
        public Vector2 PrevVelocity
        {
            get { return m_prevVelocity; }
            set { m_prevVelocity = value; }
        }
        public Vector2 MaxSpeed
        {
            get { return m_maxVelocity; }
            set { m_maxVelocity = value; }
        }
        public Vector2 Gravity
        {
            get { return m_gravity; }
            set { m_gravity = value; }
        }
        public float WeightFactor
        {
            get { return m_weightFactor; }
            // Negative weights are raised to zero.
            set { m_weightFactor = Math.Max(0, value); }
        }
        public Vector2 BounceFactor
        {
            get { return m_bounceFactor; }
            set
            {
                // Negative factors are clamped to zero. With a negative factor, -v * b would keep
                // the velocity pointing into the surface that was just hit.
                m_bounceFactor = value;
                if (m_bounceFactor.X < 0)
                {
                    m_bounceFactor.X = 0;
                }
                if (m_bounceFactor.Y < 0)
                {
                    m_bounceFactor.Y = 0;
                }
            }
        }
        public Collider Collider
        {
            get { return m_collider; }
        }
        public string SolidLayer
        {
            get { return m_solidLayer; }
            set { m_solidLayer = value; }
        }

        /// <summary>
        /// Collider and layer are both optional. If either is null, MoveBy translates freely with
        /// no collision checks. Max velocity starts at 1000 on each axis, and gravity and bounce
        /// start at zero.
        /// </summary>
        public PhysicsBody(Collider _collider = null, string _solidLayer = null)
        {
            m_collider = _collider;
            m_solidLayer = _solidLayer;
            m_velocity = Vector2.Zero;
            m_gravity = Vector2.Zero;
            m_maxVelocity = new Vector2(1000, 1000);
        }

        /// <summary>
        /// Loops until clear, so it never ends if the body is buried in a solid. Left and right
        /// move along X, top and bottom along Y.
        /// </summary>
        public void PushOutOfCollision(CollisionSide _collisionSide)
        {
            // Moves the character out until we no longer collide
            switch (_collisionSide)
            {
                // Each pass re-tests the whole collider against the solid layer and moves one
                // pixel, so the body ends at the first whole-pixel offset that is clear.
                case CollisionSide.Left:
                    while (m_collider.Collide(m_solidLayer) != null)
                    {
                        GameObject.Position -= Vector2.UnitX;
                    }
                    break;

                case CollisionSide.Right:
                    while (m_collider.Collide(m_solidLayer) != null)
                    {
                        GameObject.Position += Vector2.UnitX;
                    }
                    break;

                case CollisionSide.Top:
                    while (m_collider.Collide(m_solidLayer) != null)
                    {
                        GameObject.Position -= Vector2.UnitY;
                    }
                    break;

                case CollisionSide.Bottom:
                    while (m_collider.Collide(m_solidLayer) != null)
                    {
                        GameObject.Position += Vector2.UnitY;
                    }
                    break;
            }
        }

        /// <summary>
        /// A null collision does nothing. Otherwise the body is pushed along the side of the hit.
        /// </summary>
        public void PushOutOfCollision(Collision collision)
        {
            if (collision == null)
            {
                return;
            }
            PushOutOfCollision(collision.Side);
        }

        public override void Update()
        {
            base.Update();

            // apply forces
            Vector2 t_unitGravity = new Vector2(Math.Sign(m_gravity.X), Math.Sign(m_gravity.Y));
            // Gravity keeps its sign as the force, and the cap gets the same sign, so
            // gravity (0, 1400) with max (1000, 1000) pulls Y toward +1000 and never beyond. An
            // axis with zero gravity gets zero force and leaves velocity untouched.
            ApplyForceUntil(Axis2D.X, m_gravity.X, m_maxVelocity.X * t_unitGravity.X);
            ApplyForceUntil(Axis2D.Y, m_gravity.Y, m_maxVelocity.Y * t_unitGravity.Y);

            // move with velocity
            MoveBy(m_velocity * Time.DeltaTime, m_solidLayer);

            // check if we have a layer to check collisions against
            if (m_solidLayer != null)
            {
                //if we are colliding with an object below us, we are on the ground!
                m_onGround = (m_collider.Collide(Vector2.UnitY, m_solidLayer) != null);
            }
            else
            {
                // Without a layer, nothing counts as ground.
                m_onGround = false;
            }

            m_prevVelocity = m_velocity;
        }

        /// <summary>
        /// Decides whether a probe hit can be passed through. Null collisions and ordinary
        /// colliders return false, meaning they block; only OneWayHitBox hits can be ignored. A
        /// one-way box hit on any side other than its own CollisionSide is ignored.
        /// </summary>
        public bool IgnoreCollision(Collision _col)
        {
            if (_col != null && _col.Collider != null)
            {
                if (_col.Collider is OneWayHitBox)
                {
                    // Check for where we need to be
                    OneWayHitBox t_hitBox = (OneWayHitBox)_col.Collider;
                    if (_col.Side == t_hitBox.CollisionSide)
                    {
                        // Bounds are read at the current position, before the step under test is
                        // taken. A bottom exactly level with the top therefore still blocks.
                        float t_ourBottom = m_collider.Bounds.Bottom;
                        float t_theirTop = _col.Collider.Bounds.Top;

                        // A one-way platform blocks only a body falling faster than 0.5 whose
                        // bottom is not below the platform top; anything else passes through.
                        if (Velocity.Y > 0.5f && t_ourBottom <= t_theirTop)
                        {
                            return false;
                        }
                        return true;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any axis other than X is treated as Y.
        /// </summary>
        public void MoveCollide(Axis2D _axis, Collision _col)
        {
            if (_axis == Axis2D.X)
            {
                MoveCollideX(_col);
            }
            else
            {
                MoveCollideY(_col);
            }
        }

        void MoveCollideX(Collision _col)
        {
            Vector2 t_hitVelocity = m_velocity;
            // Example: an X velocity of 300 with bounce 0.5 becomes -150. With the default bounce
            // of 0 it becomes zero.
            m_velocity = new Vector2(-m_velocity.X * m_bounceFactor.X, m_velocity.Y);
            if (CollidedX != null)
            {
                // Handlers run after the velocity has already changed. Reading Velocity inside
                // them gives the bounced value, while the argument keeps the impact value.
                CollidedX(_col, t_hitVelocity);
            }
        }
        void MoveCollideY(Collision _col)
        {
            Vector2 t_hitVelocity = m_velocity;
            // The same rule applies on Y: landing at 800 with bounce 0 leaves a Y velocity of 0
            // and passes 800 to CollidedY handlers.
            m_velocity = new Vector2(m_velocity.X, -m_velocity.Y * m_bounceFactor.Y);
            if (CollidedY != null)
            {
                CollidedY(_col, t_hitVelocity);
            }
        }

        /// <summary>
        /// Slows the chosen axis toward zero by the magnitude times DeltaTime per call, through
        /// ApplyForceTowards.
        /// </summary>
        public void ApplyFriction(Axis2D _axis, float _frictionMagnitude)
        {
            if (_axis == Axis2D.X)
            {
                ApplyHorizontalFriction(_frictionMagnitude);
            }
            else
            {
                ApplyVerticalFriction(_frictionMagnitude);
            }
        }

        void ApplyHorizontalFriction(float _frictionMagnitude)
        {
            ApplyForceTowards(Axis2D.X, _frictionMagnitude, 0);
        }
        void ApplyVerticalFriction(float _frictionMagnitude)
        {
            ApplyForceTowards(Axis2D.Y, _frictionMagnitude, 0);
        }

        public void MoveBy(float _x, float _y, string _solidType = null, bool _forcePixelMovement = false)
        {
            MoveBy(new Vector2(_x, _y), _solidType, _forcePixelMovement);
        }

        /// <summary>
        /// Vertical motion is resolved before horizontal. A diagonal move therefore lands or hits a
        /// ceiling first, then moves on X from the new height. Without both a collider and a layer
        /// name, the whole amount is translated with no checks.
        /// </summary>
        public void MoveBy(Vector2 _moveAmount, string _solidType = null, bool _forcePixelMovement = false)
        {
            if (m_collider != null && _solidType != null)
            {
                if (_moveAmount.Y != 0)
                {
                    // One probe at the full destination picks the path. If it is clear and pixel
                    // stepping is not forced, the move is applied in a single translate, fractions
                    // included.
                    Collision t_col = m_collider.Collide(new Vector2(0, _moveAmount.Y), _solidType);
                    if (_forcePixelMovement || t_col != null)
                    {
                        int t_sign = _moveAmount.Y > 0 ? 1 : -1;
                        // Counts down from the absolute distance while it is above zero, so a
                        // fractional distance rounds up to whole-pixel steps. For example, 2.5
                        // gives steps at 2.5, 1.5 and 0.5, which is three pixels.
                        for (float i = Math.Abs(_moveAmount.Y); i > 0; i--)
                        {
                            // Each step probes one pixel ahead before moving. A hit that
                            // IgnoreCollision passes lets the step go through, as when rising
                            // through a one-way platform.
                            t_col = m_collider.Collide(new Vector2(0, t_sign), _solidType);
                            if (t_col != null)
                            {
                                if (!IgnoreCollision(t_col))
                                {
                                    // Stops before the blocked pixel, leaving the body touching
                                    // the surface.
                                    i = 0;
                                    break;
                                }
                            }
                            GameObject.Translate(new Vector2(0, t_sign));
                        }
                        // t_col is from the last probe; if no step was blocked it may be null, and
                        // then MoveCollide does not run, as nothing was hit.
                        if (t_col != null && !IgnoreCollision(t_col))
                        {
                            MoveCollide(Axis2D.Y, t_col);
                        }
                    }
                    else
                    {
                        GameObject.Translate(new Vector2(0, _moveAmount.Y));
                    }
                }
                if (_moveAmount.X != 0)
                {
                    bool t_collided = false;
                    Collision t_col = m_collider.Collide(new Vector2(_moveAmount.X, 0), _solidType);
                    if (_forcePixelMovement || t_col != null)
                    {
                        int t_sign = _moveAmount.X > 0 ? 1 : -1;
                        for (float i = Math.Abs(_moveAmount.X); i > 0; i--)
                        {

                            // Do some funky feeling slope detection nonsense
                            for (int j = 0; j < 8; j++)
                            {
                                // Step-up: if the next pixel sideways is blocked, this finds the
                                // smallest lift j at which the spot ahead is clear and raises the
                                // body by j before stepping. Only j from 1 to 7 can pass, since j
                                // = 0 is the spot just found blocked. A wall taller than 7 pixels
                                // leaves no gap and keeps blocking.
                                if (m_collider.Collide(new Vector2(t_sign, 0), _solidType) != null)
                                {
                                    if (m_collider.Collide(new Vector2(t_sign, -j), _solidType) == null)
                                    {
                                        GameObject.Translate(Vector2.UnitY * (-j));
                                        break;
                                    }
                                }
                            }
                            // Step-down: with the pixel ahead clear, this looks for a j from 8
                            // down to 1 where the spot ahead and j pixels lower is clear but j + 1
                            // lower is solid. It then drops the body by j so it follows a
                            // descending surface. This runs on every step, whether or not the body
                            // is on the ground.
                            for (int j = 8; j > 0; j--)
                            {
                                if (m_collider.Collide(new Vector2(t_sign, 0), _solidType) == null &&
                                    m_collider.Collide(new Vector2(t_sign, j), _solidType) == null &&
                                    m_collider.Collide(new Vector2(t_sign, j + 1), _solidType) != null)
                                {
                                    GameObject.Translate(Vector2.UnitY * (j));
                                    break;
                                }
                            }
                            
                            // This final probe, taken after any slope adjustment, decides whether
                            // the step is blocked.
                            t_col = m_collider.Collide(new Vector2(t_sign, 0), _solidType);
                            if (t_col != null)
                            {
                                // One-way boxes never block horizontal motion, so the step is
                                // taken through them.
                                if (!(t_col.Collider is OneWayHitBox))
                                {
                                    t_collided = true;
                                    break;
                                }
                            }
                            GameObject.Translate(new Vector2(t_sign, 0));
                        }
                        // t_collided is set only for a non-null, non-one-way hit, and
                        // IgnoreCollision returns false for such colliders. MoveCollide therefore
                        // runs exactly when the loop stopped at a wall.
                        if (!IgnoreCollision(t_col) && t_collided)
                        {
                            MoveCollide(Axis2D.X, t_col);
                        }
                    }
                    else
                    {
                        GameObject.Translate(new Vector2(_moveAmount.X, 0));
                    }
                }
            }
            else
            {
                GameObject.Translate(_moveAmount);
            }
        }

        #region Impulses
        /// <summary>
        /// Impulses change velocity at once, not scaled by DeltaTime. The force methods below have
        /// the same shapes but multiply by DeltaTime first.
        /// </summary>
        public void ApplyImpulse(Axis2D _axis, float _force)
        {
            if (_axis == Axis2D.X)
            {
                m_velocity.X += _force;
            }
            else if (_axis == Axis2D.Y)
            {
                m_velocity.Y += _force;
            }
        }
        /// <summary>
        /// Passes the force as the step size to DadMath.MoveTowards.
        /// </summary>
        public void ApplyImpulseTowards(Axis2D _axis, float _force, float _target)
        {
            if (_axis == Axis2D.X)
            {
                m_velocity.X = DadMath.MoveTowards(m_velocity.X, _target, _force);
            }
            else if (_axis == Axis2D.Y)
            {
                m_velocity.Y = DadMath.MoveTowards(m_velocity.Y, _target, _force);
            }
        }
        /// <summary>
        /// Same clamping as ApplyForceUntil, worked through there, except that the force is used as
        /// given and not scaled by DeltaTime.
        /// </summary>
        public void ApplyImpulseUntil(Axis2D _axis, float _force, float _target, float _fudgeAmount = 0.0001f)
        {
            if (_axis == Axis2D.X)
            {
                float t_sign = Math.Sign(_force);
                _fudgeAmount *= -t_sign;
                if (t_sign == -1)
                {
                    // If we will go over our target, shorten the speed to not go over!
                    if (m_velocity.X + _force < _target)
                    {
                        _force = Math.Abs(m_velocity.X - _target) * t_sign;
                    }
                    if (m_velocity.X + (_force + _fudgeAmount) >= _target)
                    {
                        m_velocity.X += _force;
                    }
                }
                else if (t_sign == 1)
                {
                    // If we will go over our target, shorten the speed to not go over!
                    if (m_velocity.X + _force > _target)
                    {
                        _force = Math.Abs(m_velocity.X - _target) * t_sign;
                    }
                    if (m_velocity.X + (_force + _fudgeAmount) <= _target)
                    {
                        m_velocity.X += _force;
                    }
                }
            }
            else if (_axis == Axis2D.Y)
            {
                float t_sign = Math.Sign(_force);
                _fudgeAmount *= -t_sign;
                if (t_sign == -1)
                {
                    // If we will go over our target, shorten the speed to not go over!
                    if (m_velocity.Y + _force < _target)
                    {
                        _force = Math.Abs(m_velocity.Y - _target) * t_sign;
                    }
                    if (m_velocity.Y + (_force + _fudgeAmount) >= _target)
                    {
                        m_velocity.Y += _force;
                    }
                }
                else if (t_sign == 1)
                {
                    // If we will go over our target, shorten the speed to not go over!
                    if (m_velocity.Y + _force > _target)
                    {
                        _force = Math.Abs(m_velocity.Y - _target) * t_sign;
                    }
                    if (m_velocity.Y + (_force + _fudgeAmount) <= _target)
                    {
                        m_velocity.Y += _force;
                    }
                }
            }
        }
        #endregion


        #region Forces
        /// <summary>
        /// Adds force times DeltaTime, with no cap.
        /// </summary>
        public void ApplyForce(Axis2D _axis, float _force)
        {
            _force *= Time.DeltaTime;
            if (_axis == Axis2D.X)
            {
                m_velocity.X += _force;
            }
            else if (_axis == Axis2D.Y)
            {
                m_velocity.Y += _force;
            }
        }
        /// <summary>
        /// The force times DeltaTime is the step size handed to DadMath.MoveTowards.
        /// </summary>
        public void ApplyForceTowards(Axis2D _axis, float _force, float _target)
        {
            _force *= Time.DeltaTime;
            if (_axis == Axis2D.X)
            {
                m_velocity.X = DadMath.MoveTowards(m_velocity.X, _target, _force);
            }
            else if (_axis == Axis2D.Y)
            {
                m_velocity.Y = DadMath.MoveTowards(m_velocity.Y, _target, _force);
            }
        }
        /// <summary>
        /// Pushes velocity toward the target without crossing it, and never pulls back a velocity
        /// that is already past the target. With gravity 1400 at DeltaTime 1/60 the step is about
        /// 23.3. From 990 toward 1000 the step is cut to 10 and velocity lands on 1000; from 1000
        /// it is cut to 0. From 1200 the recomputed step of 200 fails the final check, so velocity
        /// stays 1200. A zero force has sign 0 and changes nothing.
        /// </summary>
        public void ApplyForceUntil(Axis2D _axis, float _force, float _target, float _fudgeAmount = 0.0001f)
        {
            _force *= Time.DeltaTime;
            if (_axis == Axis2D.X)
            {
                float t_sign = Math.Sign(_force);
                // The fudge is turned against the force, so the final test tolerates float error.
                // A step cut to land exactly on the target still passes when rounding leaves it a
                // hair beyond.
                _fudgeAmount *= -t_sign;
                // Mirrors the positive branch for forces that lower the velocity, with the
                // comparisons reversed.
                if (t_sign == -1)
                {
                    // If we will go over our target, shorten the speed to not go over!
                    if (m_velocity.X + _force < _target)
                    {
                        _force = Math.Abs(m_velocity.X - _target) * t_sign;
                    }
                    if (m_velocity.X + (_force + _fudgeAmount) >= _target)
                    {
                        m_velocity.X += _force;
                    }
                }
                else if (t_sign == 1)
                {
                    // If we will go over our target, shorten the speed to not go over!
                    if (m_velocity.X + _force > _target)
                    {
                        _force = Math.Abs(m_velocity.X - _target) * t_sign;
                    }
                    if (m_velocity.X + (_force + _fudgeAmount) <= _target)
                    {
                        m_velocity.X += _force;
                    }
                }
            }
            else if (_axis == Axis2D.Y)
            {
                float t_sign = Math.Sign(_force);
                _fudgeAmount *= -t_sign;
                if (t_sign == -1)
                {
                    // If we will go over our target, shorten the speed to not go over!
                    if (m_velocity.Y + _force < _target)
                    {
                        _force = Math.Abs(m_velocity.Y - _target) * t_sign;
                    }
                    if (m_velocity.Y + (_force + _fudgeAmount) >= _target)
                    {
                        m_velocity.Y += _force;
                    }
                }
                else if (t_sign == 1)
                {
                    // If we will go over our target, shorten the speed to not go over!
                    if (m_velocity.Y + _force > _target)
                    {
                        _force = Math.Abs(m_velocity.Y - _target) * t_sign;
                    }
                    if (m_velocity.Y + (_force + _fudgeAmount) <= _target)
                    {
                        m_velocity.Y += _force;
                    }

                }
            }
        }
        #endregion

        #region Velocities
        // Change the velocity magnitude by a multiply factor
        public void MultiplyVelocity(float _multiplyFactor)
        {
            // Scales both axes, including the one gravity drives.
            m_velocity *= _multiplyFactor;
        }

        public void SetVelocity(Vector2 _velocity)
        {
            m_velocity = _velocity;
        }
        /// <summary>
        /// Any axis other than X sets Y.
        /// </summary>
        public void SetVelocityAxis(Axis2D _axis, float _velocityAxis)
        {
            if (_axis == Axis2D.X)
            {
                m_velocity.X = _velocityAxis;
            }
            else
            {
                m_velocity.Y = _velocityAxis;
            }
        }

        /// <summary>
        /// Within this class the cap is applied only to gravity, in Update.
        /// </summary>
        public void SetMaxVelocity(Vector2 _maxVelocity)
        {
            m_maxVelocity = _maxVelocity;
        }
        public void SetMaxVelocityAxis(Axis2D _axis, float _maxVelocity)
        {
            if (_axis == Axis2D.X)
            {
                m_maxVelocity.X = _maxVelocity;
            }
            else
            {
                m_maxVelocity.Y = _maxVelocity;
            }
        }

        public void ZeroVelocity()
        {
            m_velocity = new Vector2(0, 0);
        }
        public void ZeroVelocityAxis(Axis2D _axis)
        {
            if (_axis == Axis2D.X)
            {
                m_velocity.X = 0;
            }
            else
            {
                m_velocity.Y = 0;
            }
        }
        #endregion
    }
}
