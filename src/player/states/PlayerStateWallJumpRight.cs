/*
 * Wall jump state toward the right: after the base update it adds right air movement each frame,
 * and it switches to the slow right-wall fall as soon as the player touches a right wall.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateWallJumpRight : PlayerStateWallJump {

        public PlayerStateWallJumpRight(Player _player) : base(_player, PlayerStateName.WallJumpRight) {
        }

        public override void Enter() {
            base.Enter();
        }

        public override void Update() {
            base.Update();
            RightAirMovement();
        }

        public override State CheckStateChange() {
            //Wall
            if (m_player.OnRightWall) {
                return m_player.StateMachine.GetState(PlayerStateName.FallingSlowRightWall);
            }

            return base.CheckStateChange();
        }
    }
}
