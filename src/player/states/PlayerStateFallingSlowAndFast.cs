/*
 * Two falling variants built on the shared falling checks. The slow fall caps vertical speed at
 * FallSpeed, plays fallStart then fallIdle, and opens a short edge-jump window when it follows a
 * ground state. The fast fall raises the cap to FastFallSpeed and pushes downward every frame. On
 * landing or when over a live enemy, it fires a FastFall stomp attack. Its Exit sets the cap back
 * to FallSpeed, so later states do not keep the fast limit.
 */
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using System;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public class PlayerStateFallingSlow : PlayerStateFalling
    {
        /// <summary>
        /// Seconds left in which a jump still acts like one from the ledge; zero or less means the
        /// window is closed.
        /// </summary>
        float m_edgeJumpTimer;
        public PlayerStateFallingSlow(Player _player) : base(_player, PlayerStateName.FallingSlow)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.PlayAnimation("fallStart", true, 0);
            m_player.Physics.SetMaxVelocityAxis(Dad.Axis2D.Y, m_player.Stats.FallSpeed);
            // Only falls that start from a ground state get the edge-jump window; from air states
            // the timer is cleared.
            if(m_player.StateMachine.PreviousState is PlayerStateGround)
            {
                m_edgeJumpTimer = m_player.Stats.EdgeJumpTime;
            }
            else
            {
                m_edgeJumpTimer = 0;
            }
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);

            if(_anim == "fallStart")
            {
                m_player.Sprite.PlayAnimation("fallIdle", false, 0);
            }
        }

        public override void Update()
        {
            base.Update();
            if (m_edgeJumpTimer > 0)
            {
                m_edgeJumpTimer -= Time.DeltaTime;
            }

        }

        public override Dad.components.State CheckStateChange()
        {
            // Checked before the base falling checks, so inside the window a jump press gives a
            // full jump instead of a double jump, and CanDoubleJump is left as it was.
            if (m_player.PlayerInput.JumpPressed && m_edgeJumpTimer > 0)
            {
                m_player.Physics.ZeroVelocityAxis(Dad.Axis2D.Y);
                m_player.Physics.ApplyImpulse(Dad.Axis2D.Y, m_player.Stats.JumpSpeedFull);
                return m_player.GetState(PlayerStateName.Jumping);
            }
            return base.CheckStateChange();
        }
    }

    public class PlayerStateFallingFast : PlayerStateFalling
    {
        public PlayerStateFallingFast(Player _player) : base(_player, PlayerStateName.FallingFast)
        {

        }


        public override void Enter()
        {
            base.Enter();
            m_player.Physics.SetMaxVelocityAxis(Dad.Axis2D.Y, m_player.Stats.FastFallSpeed);
            m_player.Sprite.PlayAnimation("fastFallIdle", false, 0);
            
        }


        public override void Update()
        {
            base.Update();
            // Pushes by FastFallAccel toward the current vertical maximum, which Enter set to
            // FastFallSpeed.
            m_player.Physics.ApplyForceUntil(Dad.Axis2D.Y, m_player.Stats.FastFallAccel, m_player.Physics.MaxSpeed.Y, 0.0001f);
        }

        public override Dad.components.State CheckStateChange()
        {
            // Landing needs ground contact while not moving upward. A Breakable under the stomp
            // box is first hit with a FastFall attack carrying a downward knockback of 200, then
            // the landing sound plays and the state moves to Landing.
            if (m_player.OnGround && m_player.Physics.Velocity.Y >= 0)
            {
                if(m_player.StompHitBox.Collide(Vector2.Zero, "Breakable") != null)
                {
                    
                    src.player.attack.AttackInstance newAttack = new src.player.attack.PlayerAttackInstance(PlayerAttackName.FastFall, PlayerAttackType.Special, m_player.StompHitBox, 5, 0, new src.player.attack.KnockBackAbsolute(Vector2.UnitY * 200));
                    EventManager.FireEvent(new AttackEvent(src.events.EventType.PlayerAttackEvent, newAttack));
                    Console.WriteLine("Stomped a crate");
                }
                Audio.PlaySound(SfxEnum.DAD_Land, 0.4f);
                return m_player.StateMachine.GetState(PlayerStateName.Landing);
            }

            // Reached only while airborne or rising. A live enemy under the stomp box is attacked,
            // and the player bounces up at EnemyJumpSpeed into Jumping; an enemy that is not alive
            // is ignored.
            Collision enemyCollision = m_player.StompHitBox.Collide(Vector2.Zero, "Enemy");

            if(enemyCollision != null)
            {
                // The cast requires every collider found on the Enemy layer to belong to an Enemy
                // game object.
                if(((src.enemies.Enemy)enemyCollision.Collider.GameObject).Alive == true)
                {
                    src.player.attack.AttackInstance newAttack = new src.player.attack.PlayerAttackInstance(PlayerAttackName.FastFall, PlayerAttackType.Special, m_player.StompHitBox, 1, 0, new src.player.attack.KnockBackAbsolute(Vector2.UnitY * 200));
                    EventManager.FireEvent(new AttackEvent(src.events.EventType.PlayerAttackEvent, newAttack));

                    m_player.Physics.ZeroVelocityAxis(Dad.Axis2D.Y);
                    m_player.Physics.ApplyImpulse(Dad.Axis2D.Y, m_player.Stats.EnemyJumpSpeed);
                    return m_player.GetState(PlayerStateName.Jumping);
                }                
            }

            return base.CheckStateChange();
        }

        public override void Exit()
        {
            base.Exit();
            m_player.Physics.SetMaxVelocityAxis(Dad.Axis2D.Y, m_player.Stats.FallSpeed);
        }

    }
}
