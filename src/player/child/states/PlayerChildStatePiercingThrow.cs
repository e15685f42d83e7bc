/*
 * Thrown state for the piercing throw. The child leaves along the look direction at 1.15 times the
 * default throw speed, with gravity off and a bounce of 0.5, trailing fading ghosts. Every throw
 * collision fires a throw attack with the class's throw damage. Unlike the default throw, this
 * override makes no speed check and sets no velocity itself.
 */
#region using

using DadQuest.src.player.attack;

using Dad;
using Dad.components;
using Dad.tween;

using Microsoft.Xna.Framework;

using Events = DadQuest.src.events;

#endregion  // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child piercing throw mechanic state
    /// </summary>
    public class PlayerChildStatePiercingThrow : PlayerChildStateThrown
    {
        private float m_particleTimer;
        /// <summary>
        /// Seconds between trail ghosts; 0.075 gives about 13 ghosts per second.
        /// </summary>
        private float m_particleDelay = 0.075f;

        public PlayerChildStatePiercingThrow(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.PiercingThrow)
        {
        }

        public override void ThrowInit()
        {
            // Throw the Child!
            Vector2 force = m_child.Player.PlayerInput.LookDirection * 
                ChildStats.Child.MoveStats.DefaultThrowSpeed * 1.15f;
            // For example, a look direction of (1,0) with DefaultThrowSpeed 1000 gives a velocity
            // of (1150,0).
            m_child.Physics.SetVelocity(force);

            m_child.Physics.Gravity = Vector2.Zero;
            m_child.Physics.BounceFactor = Vector2.One * 0.5f;

            m_antiGravTime = ChildStats.Child.MoveStats.DefaultThrowAntiGravTime;

            // Setting the timer above zero arms the trail; Update only counts down while the timer
            // is positive and reloads it when it expires, so the trail keeps going for the whole
            // state.
            m_particleTimer = m_particleDelay;
        }

        public override void Update()
        {
            base.Update();

            if (m_particleTimer > 0)
            {
                m_particleTimer -= Time.DeltaTime;

                if (m_particleTimer <= 0)
                {
                    m_particleTimer = m_particleDelay;

                    EmitTrailParticle();
                }
            }
        }

        private void EmitTrailParticle()
        {
            // Each ghost copies the sprite's current rotation and fades from 60% opacity to fully
            // transparent over its 0.2 life.
            ParticleInitInfo ghostInfo = new ParticleInitInfo(0.2f);
            ghostInfo.StartRotation = m_child.Sprite.Rotation;
            ghostInfo.SetColorTween(
                new Color(Color.White, 0.6f),
                new Color(Color.White, 0f), 0.2f, Ease.Linear);

            m_child.ParticleEmitter.Emit("childGhost", m_child.Position, ghostInfo);
        }

        /// <summary>
        /// Fires on every throw collision, with no minimum-speed check.
        /// </summary>
        public override void HandleThrowCollision(Collision _hit)
        {
            base.HandleThrowCollision(_hit);

            // Attack!
            AttackInstance attack = new PlayerAttackInstance(
                PlayerAttackName.ThrowPiercing, 
                PlayerAttackType.Throw, 
                m_child.HitBox, 
                ChildStats.Child.ClassData.ThrowDamage, 
                ChildStats.Child.ClassData.ThrowCritChance, 
                new KnockBackAbsolute(m_child.Physics.Velocity.X * 0.25f, -200f));

            Events.AttackEvent attackEvent = new Events.AttackEvent(Events.EventType.PlayerAttackEvent, attack);
            EventManager.FireEvent(attackEvent);
        }
    }
}
