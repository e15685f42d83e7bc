/*
 * Thrown state for the stun grenade. Enter sets the sprite tint to white. Touching anything tagged
 * Enemy sends the child to Idle; otherwise the base class decides the next state. A throw
 * collision fires a stun-grenade attack with a timed stun of 1.0, subscribes AttackHit to its Hit
 * event, and bounces the child horizontally.
 */
#region using

using DadQuest.src.enemies;
using DadQuest.src.player.attack;

using Dad;

using Microsoft.Xna.Framework;

using Events = DadQuest.src.events;

#endregion  // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child stun grenade mechanic state
    /// </summary>
    public partial class PlayerChildStateStunThrow : PlayerChildStateThrown
    {
        public PlayerChildStateStunThrow(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.StunGrenadeThrow)
        {
        }

        public override void Enter()
        {
            base.Enter();

            m_child.Sprite.Color = Color.White;
        }
        
        public override Dad.components.State CheckStateChange()
        {
            // Uses the same "Enemy" tag as elsewhere.
            if (m_child.HitBox.Collide("Enemy") != null)
            {
                // Checked before the base rules, so contact with an enemy ends the throw even when
                // the base class would keep it going.
                return m_child.GetState(PlayerChildStateName.Idle);
            }
            
            return base.CheckStateChange();
        }

        public override void HandleThrowCollision(Collision _hit)
        {
            base.HandleThrowCollision(_hit);

            ChildAbilityData stunGrenade = ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_StunGrenade);

            // Attack!
            AttackInstance attack = new PlayerAttackInstance(
                PlayerAttackName.ThrowStun, 
                PlayerAttackType.Throw, 
                m_child.HitBox, 
                stunGrenade.Damage[0], 
                ChildStats.Child.ClassData.ThrowCritChance, 
                new KnockBackAbsolute(m_child.Physics.Velocity.X * 0.25f, -200f),
                new AttackEffectTimed(AttackEffectType.Stun, 1.0f));

            // Subscribed before the event is fired, so the handler is already in place for any hit
            // the attack reports.
            attack.Hit += AttackHit;

            Events.AttackEvent attackEvent = new Events.AttackEvent(Events.EventType.PlayerAttackEvent, attack);
            EventManager.FireEvent(attackEvent);

            // Only X is reversed and scaled, so (400,-50) with a factor of 0.5 becomes (-200,-50).
            m_child.Physics.Velocity = new Vector2(
                -m_child.Physics.Velocity.X * ChildStats.Child.MoveStats.BounceFactor, 
                m_child.Physics.Velocity.Y);
        }
    }
}
