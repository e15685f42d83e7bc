/*
 * Clinging to a wall on the player's left, with the sprite unflipped. Each check first tries an
 * edge hang. It then drops to slow falling when the wall is gone, and moves to the left release
 * state when right is pressed.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateWallClingLeft : PlayerStateWallCling
    {
        public PlayerStateWallClingLeft(Player _player) : base(_player, PlayerStateName.WallClingLeft)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
        }

        public override Dad.components.State CheckStateChange()
        {
            // The stick must point left past -0.25 and not upward, and the fall speed must be at
            // least both zero and MinEdgeGrabFallSpeed. The hang state must also allow a regrab.
            if (m_player.PlayerInput.VerticalAxis <= 0 && m_player.PlayerInput.HorizontalAxis < -0.25 &&
                m_player.Physics.Velocity.Y >= 0 && m_player.OnLeftEdge && m_player.Physics.Velocity.Y >= m_player.Stats.MinEdgeGrabFallSpeed)
            {
                PlayerStateEdgeHangLeft edgeState = (PlayerStateEdgeHangLeft)m_player.GetState(PlayerStateName.EdgeHangLeft);
                
                if (edgeState.CanReGrab)
                {
                    return edgeState;
                }                
            }

            if (!m_player.OnLeftWall)
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }

            // Pressing away from the wall does not fall at once; it hands over to the release
            // state, which keeps checking the edge and the wall.
            if(m_player.PlayerInput.RightPressed)
            {
                return m_player.GetState(PlayerStateName.WallClingReleaseLeft);
            }

            return base.CheckStateChange();
        }

    }
}
