/*
 * Ground state after a fall. Entry plays the landing animation with a short camera shake. Once the
 * animation ends, the player goes to Crouch if the vertical axis is above 0.25, otherwise to Idle.
 */
using Dad;
using Dad.components;
using Dad.input;
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateLanding : PlayerStateGround
    {
        /// <summary>
        /// Set by AnimationEnd and cleared on every Enter, so a finished landing cannot end the
        /// next one early.
        /// </summary>
        private bool m_endState;
        public PlayerStateLanding(Player _player) : base(_player, PlayerStateName.Landing)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_endState = false;
            m_player.Sprite.PlayAnimation("landing", false, 0);
            m_player.Scene.CameraControl.FireShake(new CameraShake(0.1f, new Vector2(2f, 4f)));
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "landing")
            {
                m_endState = true;
            }
        }

        public override Dad.components.State CheckStateChange()
        {
            if (m_endState)
            {
                // Only checked after the animation ends, so holding down during the landing turns
                // it into a crouch rather than interrupting it.
                if (m_player.PlayerInput.VerticalAxis > 0.25)
                {
                    return m_player.GetState(PlayerStateName.Crouch);
                }

                return m_player.GetState(PlayerStateName.Idle);
            }

            return base.CheckStateChange();
        }
    }

}
