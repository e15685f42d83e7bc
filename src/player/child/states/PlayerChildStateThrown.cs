/*
 * Flies the child after a throw. Enter resets the flight timer, calls ThrowInit to launch along
 * the look direction with gravity off, and plays the throw sound. Each Update ages the timer,
 * switches gravity on when the anti-gravity window ends, turns the sprite to face its travel
 * direction, and checks for enemy or breakable hits. CheckStateChange sends the child to Idle when
 * it is too slow or has flown too long. Exit sets fall gravity.
 */
using System;
using Dad;
using Dad.components;
using DadQuest.src.enemies;
using DadQuest.src.objects;
using Microsoft.Xna.Framework;
using DadQuest.Data;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateThrown : PlayerChildStateControlled
    {
        public float ThrowTime { get { return m_throwTime; } }

        protected float m_throwTime;

        protected float m_antiGravTime;

        /// <summary>
        /// Set true in Enter. If a subclass clears it, the max-time exit is blocked and only the
        /// low-speed exit remains.
        /// </summary>
        protected bool m_canExit;

        public PlayerChildStateThrown(PlayerChild _playerChild, PlayerChildStateName _stateName) :
            base(_playerChild, _stateName)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_throwTime = 0;

            ThrowInit();
            Audio.PlaySound(SfxEnum.CHILD_Throw);
            m_canExit = true;
        }

        public virtual void ThrowInit()
        {
            Vector2 vel = m_child.Player.PlayerInput.LookDirection * ChildStats.Child.MoveStats.DefaultThrowSpeed;
            m_child.Physics.SetVelocity(vel);
            // With no gravity the child flies in a straight line until m_antiGravTime runs out in
            // Update.
            m_child.Physics.Gravity = Vector2.Zero;
            m_child.Physics.BounceFactor = Vector2.One * ChildStats.Child.MoveStats.BounceFactor;
            m_antiGravTime = ChildStats.Child.MoveStats.DefaultThrowAntiGravTime;
        }

        public override void Exit()
        {
            base.Exit();
            m_throwTime = 0;
            // Fall gravity is set on every exit, whether gravity is still zero or has become throw
            // gravity.
            m_child.Physics.Gravity = Vector2.UnitY * ChildStats.Child.MoveStats.FallGravity;
        }

        public override State CheckStateChange()
        {
            // Either condition alone ends the throw, but the max-time one needs m_canExit.
            if (m_child.Physics.Velocity.Length() < ChildStats.Child.MoveStats.DefaultThrowMinSpeed ||
                (m_throwTime > ChildStats.Child.MoveStats.DefaultThrowMaxTime && m_canExit))
                return m_child.GetState(PlayerChildStateName.Idle);
            return base.CheckStateChange();
        }

        public override void Update()
        {
            base.Update();
            m_throwTime += Time.DeltaTime;
            if (m_antiGravTime > 0.0f)
            {
                m_antiGravTime -= Time.DeltaTime;
                // Runs only on the frame the timer crosses zero; after that the outer check fails.
                if (m_antiGravTime <= 0.0f)
                {
                    m_child.Physics.Gravity = Vector2.UnitY * ChildStats.Child.MoveStats.DefaultThrowGravity;

                    // Only upward (negative Y) speed is scaled. For example, velocity (600, -200)
                    // with a scale of (0.5, 0.5) becomes (300, -100), while a downward Y is kept
                    // as it is.
                    float y = m_child.Physics.Velocity.Y < 0.0f ? m_child.Physics.Velocity.Y * ChildStats.Child.MoveStats.DefaultThrowAntiGravEndScale.Y : m_child.Physics.Velocity.Y;

                    m_child.Physics.Velocity = new Vector2(m_child.Physics.Velocity.X * ChildStats.Child.MoveStats.DefaultThrowAntiGravEndScale.X, y);
                }
            }
            // Atan2(X, -Y) gives 0 when moving straight up and π/2 when moving right, so the
            // sprite points along its travel.
            m_child.Sprite.Rotation = (float)Math.Atan2(m_child.Physics.Velocity.X, -m_child.Physics.Velocity.Y);

            Collision hit = m_child.HitBox.Collide(Vector2.Zero, "Enemy", "Breakable");
            if (hit != null)
            {
                bool shouldHandleHit = true;
                if (hit.Collider.GameObject is Enemy)
                {
                    // Dead enemies are ignored, so the throw passes through them.
                    if (!((Enemy)hit.Collider.GameObject).Alive)
                    {
                        shouldHandleHit = false;
                    }
                }
                else if (hit.Collider.GameObject is BreakableObject)
                {
                    BreakableObject breakable = hit.Collider.GameObject as BreakableObject;
                    // The breakable is destroyed only when CanHit is true, but the hook below is
                    // still called either way.
                    if (breakable != null && breakable.CanHit)
                    {
                        breakable.Destroy();
                    }
                }

                if (shouldHandleHit)
                {
                    HandleThrowCollision(hit);
                }
            }
        }

        /// <summary>
        /// Empty hook called with each hit that counts, for subclasses to react to.
        /// </summary>
        public virtual void HandleThrowCollision(Collision _hit)
        {

        }
    }
}
