/*
 * Wall jump state toward the left: after the base update it adds left air movement each frame, and
 * it switches to the slow left-wall fall as soon as the player touches a left wall.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateWallJumpLeft : PlayerStateWallJump {

        public PlayerStateWallJumpLeft(Player _player) : base(_player, PlayerStateName.WallJumpLeft) {
        }

        public override void Enter() {
            base.Enter();
        }

        public override void Update() {
            base.Update();
            LeftAirMovement();
        }

        public override State CheckStateChange() {
            //Wall
            if (m_player.OnLeftWall) {
                return m_player.StateMachine.GetState(PlayerStateName.FallingSlowLeftWall);
            }

            return base.CheckStateChange();
        }
    }
}
