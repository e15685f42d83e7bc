/*
 * Ground charge-up before a sprint. Update adds elapsed time and, once SprintMinChargeTime is
 * reached, switches to the sprintPrepare2 clip, calling FlipDadSprite every frame. When both
 * sprint buttons are released, a charged clip starts SprintLeft or SprintRight by the sprite's
 * flip, and an uncharged one returns to Idle.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.player.states
{
    public class PlayerStateSprintPrepare : PlayerStateGround
    {
        float m_chargeTimer;

        public PlayerStateSprintPrepare(Player _player) : base(_player,PlayerStateName.SprintPrepare) { }

        public override void Enter() {
            base.Enter();
            // Reset on entry so each charge starts from zero.
            m_chargeTimer = 0;
            m_player.Sprite.PlayAnimation("sprintPrepare1", true);
            
        }

        public override void Update()
        {
            base.Update();

            m_chargeTimer += Time.DeltaTime;

            if(m_chargeTimer >= m_player.Stats.SprintMinChargeTime)
            {
                m_player.Sprite.PlayAnimation("sprintPrepare2", true);
            }



            FlipDadSprite();
        }
        public override State CheckStateChange() {
            if(!m_player.PlayerInput.SprintLeftHeld && !m_player.PlayerInput.SprintRightHeld)
            {
                // Charge is judged by the current clip name, not the timer, so sprintPrepare2 must
                // be playing at release.
                if(m_player.Sprite.CurrentAnimation=="sprintPrepare2")
                {
                    // The flip at release decides the direction: flipped means left.
                    if (m_player.Sprite.Flippage == SpriteEffects.FlipHorizontally)
                        return m_player.GetState(PlayerStateName.SprintLeft);
                    else
                        return m_player.GetState(PlayerStateName.SprintRight);

                }
                else
                {
                    return m_player.GetState(PlayerStateName.Idle);
                }
            }
            return base.CheckStateChange();
        }
    }
}
