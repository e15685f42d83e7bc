// Stunned by a timed attack effect: no control for HitTime seconds, then back to idle or falling.
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Held in place by a stun. The player takes no input and only slides to a stop until
    /// HitTime runs out.
    /// </summary>
    public class PlayerStateStun : PlayerState
    {
        float m_stunTimer;

        /// <summary>
        /// Seconds the stun lasts; set before entering, read on Enter.
        /// </summary>
        public float HitTime;

        public PlayerStateStun(Player _player) : base(_player, PlayerStateName.Stun) { }

        public override void Enter()
        {
            base.Enter();
            m_stunTimer = HitTime;
            m_player.Sprite.PlayAnimation("hardHitFall", true);
            m_player.SetInvincible();
            Audio.PlaySound(SfxEnum.DAD_HurtM);
        }

        public override void Exit()
        {
            base.Exit();
            m_player.Sprite.Color = Color.White;
        }

        public override void Update()
        {
            base.Update();

            if (m_player.OnGround)
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            else
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);
        }

        public override State CheckStateChange()
        {
            m_stunTimer -= Time.DeltaTime;
            if (m_stunTimer <= 0)
            {
                if (m_player.OnGround)
                    return m_player.GetState(PlayerStateName.Idle);
                else
                    return m_player.GetState(PlayerStateName.FallingSlow);
            }
            return base.CheckStateChange();
        }
    }
}
