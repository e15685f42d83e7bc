/*
 * Knockdown state. The player slides and falls under friction until landing, then lies in
 * fallenIdle while a countdown runs, then moves to HardHitGetup. Entry releases held objects and
 * plays the hurt sound. The first frame on the ground, tracked by m_onGround, switches the clip,
 * resets the tint and grants invincibility, once per stay.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public class PlayerStateHardHitFall : PlayerState
    {
        /// <summary>
        /// Countdown of the stun. StunTime reads and writes this same field, so it must be set
        /// before each entry; otherwise it still holds what the previous stay left.
        /// </summary>
        float m_time;
        bool m_onGround;

        public float StunTime
        {
            get { return m_time; }
            set { m_time = value; }
            
        }

        public PlayerStateHardHitFall(Player _player) : base(_player,PlayerStateName.HardHitFall) { }

        public override void Enter() {
            base.Enter();
            m_time = StunTime;
            m_onGround = false;
            m_player.Sprite.PlayAnimation("hardHitFall", true);
            m_player.ObjectHolder.ReleaseHeld(Vector2.Zero, new Vector2(m_player.Physics.Velocity.X, -450));
            Audio.PlaySound(SfxEnum.DAD_HurtM);
        }

        public override void Exit()
        {
            base.Exit();
            // The tint is also reset on landing; this covers leaving without having landed.
            m_player.Sprite.Color = Color.White;
        }

        public override void Update() {
            base.Update();

            
            if( m_player.OnGround)
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            else
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);
        }
        public override State CheckStateChange()
        {
            if(m_player.OnGround)
            {
                if(!m_onGround)
                {
                    m_onGround = true;
                    m_player.Sprite.PlayAnimation("fallenIdle", true);
                    m_player.Sprite.Color = Color.White;
                    m_player.SetInvincible();
                }
                // The countdown runs only while grounded. Example: a StunTime of 1.0 lasts about
                // 60 grounded checks at 60 frames per second. A value already at or below zero
                // goes to getup on the first grounded check.
                if(m_time>0)
                m_time -= Time.DeltaTime;
                if (m_time <= 0)
                {
                    return m_player.GetState(PlayerStateName.HardHitGetup);
                }
            }
            return base.CheckStateChange();
        }

        
    }
}
