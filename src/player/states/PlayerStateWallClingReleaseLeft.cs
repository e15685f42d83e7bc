/*
 * Release phase after pressing away from a left wall, with the sprite unflipped. While the ledge
 * is at hand, the stick points left past -0.25 without pushing up, and the player is not rising,
 * it enters the left edge hang. This path has no minimum fall speed or regrab check. Losing the
 * wall leads to slow falling.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateWallClingReleaseLeft : PlayerStateWallClingRelease
    {
        public PlayerStateWallClingReleaseLeft(Player _player) : base(_player, PlayerStateName.WallClingReleaseLeft)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
        }

        public override Dad.components.State CheckStateChange()
        {
            if (m_player.PlayerInput.VerticalAxis <= 0 && m_player.PlayerInput.HorizontalAxis < -0.25 &&
                m_player.Physics.Velocity.Y >= 0 && m_player.OnLeftEdge)
            {
                return m_player.StateMachine.GetState(PlayerStateName.EdgeHangLeft);
            }

            if (!m_player.OnLeftWall)
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }


            return base.CheckStateChange();
        }

    }
}
