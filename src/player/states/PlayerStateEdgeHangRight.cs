/*
 * Hanging from a ledge on the player's right, the mirror of the left hang. Entry clears sprite
 * flipping, lifts the player while the right edge check hits, then steps it right until ground is
 * found one pixel to its right. The check falls slowly when the ledge is lost, rolls up and right
 * onto the ledge on a roll press if space allows, and restarts the release timer when left is
 * pressed.
 */
using Dad;
using Dad.input;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateEdgeHangRight : PlayerStateEdgeHang
    {

        public PlayerStateEdgeHangRight(Player _player) : base(_player, PlayerStateName.EdgeHangRight)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
            if(m_player.CheckRightEdgeHit())
            {
                while(m_player.CheckRightEdgeHit())
                {
                    m_player.Position -= new Vector2(0, 1);
                }
            }

            while (m_player.CheckGroundCollision(Vector2.UnitX) == null)
            {
                m_player.Position += Vector2.UnitX;
            }
        }

        public override Dad.components.State CheckStateChange()
        {
            if (!(m_player.CheckLedgeHit(Side.Right, Vector2.UnitY)))
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }
            else if (m_player.PlayerInput.RollPressed)
            {
                m_player.HitBox.Reset(m_player.RollHitBoxSize);
                // Space is tested 54 pixels up and again 32 pixels to the right of that. Failure
                // restores the default hitbox, so the roll box is only kept when the climb
                // happens.
                if (m_player.HitBox.Collide(new Vector2(0, -54), m_player.Physics.SolidLayer) == null &&
                    m_player.HitBox.Collide(new Vector2(32, -54), m_player.Physics.SolidLayer) == null)
                {

                    m_player.Position += new Vector2(0, -54);
                    return m_player.GetState(PlayerStateName.CrouchRollRight);
                }
                else
                {
                    m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
                }
            }

            // Pressing away from the ledge reloads WallClingReleaseDelay into the release timer
            // that the base hang state uses.
            if (m_player.PlayerInput.LeftPressed)
            {
                m_releaseTimer = m_player.Stats.WallClingReleaseDelay;
            }

            return base.CheckStateChange();
        }


    }
}
