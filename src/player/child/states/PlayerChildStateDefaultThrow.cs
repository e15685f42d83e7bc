/*
 * Default thrown state of the child, with its collision handling exposed as a static method. When
 * the child hits something while moving faster than ThrowMinDamageSpeed, it fires a throw attack
 * using the default-throw ability's first damage value, halved outside true form. It then bounces
 * the child off the surface. Because it is static and takes the child as a parameter,
 * ThrowCollision can be applied to any PlayerChild, not only the one this state owns.
 */
#region using

using System;

using DadQuest.src.player.attack;

using Dad;

using Microsoft.Xna.Framework;

using Events = DadQuest.src.events;

#endregion  // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child standard throw mechanic state
    /// </summary>
    public class PlayerChildStateDefaultThrow : PlayerChildStateThrown
    {
        public PlayerChildStateDefaultThrow(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.DefaultThrow)
        {
        }

        public override void HandleThrowCollision(Collision _hit)
        {
            base.HandleThrowCollision(_hit);

            ThrowCollision(m_child, _hit);
        }

        public static void ThrowCollision(PlayerChild _child, Collision _hit)
        {
            // Check that we're going fast enough
            if (_child.Physics.Velocity.Length() > ChildStats.Child.MoveStats.ThrowMinDamageSpeed)
            {
                int damage = ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_DefaultThrow).Damage[0];
                // Integer division rounds down, so 15 damage becomes 7.
                if (!_child.TrueForm)
                {
                    // Half damage because false form
                    damage = damage / 2;
                }

                // Create an attack
                AttackInstance attack;
                attack = new PlayerAttackInstance(
                    PlayerAttackName.ThrowDefault,
                    PlayerAttackType.Throw, 
                    _child.HitBox, 
                    damage, 
                    ChildStats.Child.ClassData.ThrowCritChance,
                    new KnockBackAbsolute(_child.Physics.Velocity.X * 0.25f, -200f));
                
                // Fire the attack event
                Events.AttackEvent attackEvent = new Events.AttackEvent(Events.EventType.PlayerAttackEvent, attack);
                EventManager.FireEvent(attackEvent);
                
                // Stop and/or bounce the Child
                // Check which side to collide on
                if (Math.Abs(_child.Physics.Velocity.Y) > Math.Abs(_child.Physics.Velocity.X))
                {
                    // Only upward motion is reflected, and a mostly downward hit leaves velocity
                    // as it is; for example, (50,-400) with BounceFactor 0.5 becomes (50,200).
                    if (_child.Physics.Velocity.Y < 0)
                    {
                        _child.Physics.Velocity = new Vector2(
                            _child.Physics.Velocity.X,
                            -_child.Physics.Velocity.Y * ChildStats.Child.MoveStats.BounceFactor);
                    }
                }
                else
                {
                    // On a wall hit, X is reversed and scaled, so (300,100) with a factor of 0.5
                    // becomes (-150,100).
                    _child.Physics.Velocity = new Vector2(
                        -_child.Physics.Velocity.X * ChildStats.Child.MoveStats.BounceFactor,
                        _child.Physics.Velocity.Y);
                }
            }
        }
    }
}
