/*
 * Clinging to a wall on the player's right. Entry flips the sprite and plays the wallcling
 * animation. Each check tries an edge hang first, then drops to slow falling when the wall is
 * gone, and moves to the right release state when left is pressed.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateWallClingRight : PlayerStateWallCling
    {
        public PlayerStateWallClingRight(Player _player) : base(_player, PlayerStateName.WallClingRight)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
            m_player.Sprite.PlayAnimation("wallcling", true);
        }

        public override Dad.components.State CheckStateChange()
        {
            // Requires the stick past 0.25 to the right and not up, a fall speed at least zero and
            // at least MinEdgeGrabFallSpeed, and a hang state that allows a regrab.
            if (m_player.PlayerInput.VerticalAxis <= 0 && m_player.PlayerInput.HorizontalAxis > 0.25 &&
                m_player.Physics.Velocity.Y >= 0 && m_player.OnRightEdge && m_player.Physics.Velocity.Y >= m_player.Stats.MinEdgeGrabFallSpeed)
            {
                PlayerStateEdgeHangRight edgeState = (PlayerStateEdgeHangRight)m_player.GetState(PlayerStateName.EdgeHangRight);

                if (edgeState.CanReGrab)
                {
                    return edgeState;
                }
            }

            if (!m_player.OnRightWall)
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }

            // Reached only while still on the wall, so the release state always starts with a wall
            // present.
            if (m_player.PlayerInput.LeftPressed)
            {
                return m_player.GetState(PlayerStateName.WallClingReleaseRight);
            }


            return base.CheckStateChange();
        }


    }
}
