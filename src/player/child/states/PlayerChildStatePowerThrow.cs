/*
 * Thrown state for the power throw. The child is launched at 1.15 times the default throw speed,
 * with 65% of the default throw gravity and a low bounce of 0.1. Its collision handler fires a
 * stunning power-throw attack, reverses and scales horizontal velocity, and sends the child to
 * Idle, so the throw ends on impact.
 */
#region using

using DadQuest.src.player.attack;

using Dad;

using Microsoft.Xna.Framework;

using Events = DadQuest.src.events;

#endregion  // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child power throw mechanic state
    /// </summary>
    public class PlayerChildStatePowerThrow : PlayerChildStateThrown
    {
        public PlayerChildStatePowerThrow(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.PowerThrow)
        {
        }

        public override void ThrowInit()
        {
            // Throw the Child!
            Vector2 force = m_child.Player.PlayerInput.LookDirection * 
                ChildStats.Child.MoveStats.DefaultThrowSpeed * 1.15f;
            m_child.Physics.SetVelocity(force);

            // Adjust gravity and bounce factor
            m_child.Physics.Gravity = Vector2.UnitY * ChildStats.Child.MoveStats.DefaultThrowGravity * 0.65f;
            m_child.Physics.BounceFactor = Vector2.One * 0.1f;
        }

        public override void HandleThrowCollision(Collision _hit)
        {
            base.HandleThrowCollision(_hit);

            // Damage comes from the power-throw ability's first damage entry rather than the class
            // throw damage; knockback is 40% of horizontal velocity, and a timed stun of 0.4 is
            // added.
            var powerThrow = ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_PowerThrow);

            // Attack!
            AttackInstance attack = new PlayerAttackInstance(
                PlayerAttackName.ThrowPower, 
                PlayerAttackType.Throw, 
                m_child.HitBox, 
                powerThrow.Damage[0],
                ChildStats.Child.ClassData.ThrowCritChance,
                new KnockBackAbsolute(m_child.Physics.Velocity.X * 0.4f, -200f),
                new AttackEffectTimed(AttackEffectType.Stun, 0.4f));

            Events.AttackEvent attackEvent = new Events.AttackEvent(Events.EventType.PlayerAttackEvent, attack);
            // The bounce is applied before the switch to Idle, so the child moves back off the
            // wall.
            EventManager.FireEvent(attackEvent);

            // Bounce off of wall
            m_child.Physics.Velocity = new Vector2(-m_child.Physics.Velocity.X * ChildStats.Child.MoveStats.BounceFactor, m_child.Physics.Velocity.Y);

            // Return to idle
            m_child.GoToState(PlayerChildStateName.Idle);
        }
    }
}
