/*
 * Release phase after pressing away from a right wall, with the sprite flipped. It takes the right
 * edge hang whenever the ledge is there, the stick points right past 0.25 without pushing up, and
 * vertical speed is not upward; no fall-speed minimum or regrab check applies. Leaving the wall
 * leads to slow falling.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateWallClingReleaseRight : PlayerStateWallClingRelease
    {
        public PlayerStateWallClingReleaseRight(Player _player) : base(_player, PlayerStateName.WallClingReleaseRight)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
        }

        public override Dad.components.State CheckStateChange()
        {
            if (m_player.PlayerInput.VerticalAxis <= 0 && m_player.PlayerInput.HorizontalAxis > 0.25 &&
                m_player.Physics.Velocity.Y >= 0 && m_player.OnRightEdge)
            {
                return m_player.StateMachine.GetState(PlayerStateName.EdgeHangRight);
            }

            if (!m_player.OnRightWall)
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }

            return base.CheckStateChange();
        }
    }

}
