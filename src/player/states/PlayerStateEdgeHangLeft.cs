/*
 * Hanging from a ledge on the player's left. Entry flips the sprite, moves the player up a pixel
 * at a time while the left edge check hits, then moves it left until ground is found one pixel to
 * its left, seating it on the ledge. The check drops to slow falling when the ledge is gone,
 * climbs into a left crouch roll on a roll press when there is room, and restarts the release
 * timer when right is pressed.
 */
using Dad;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateEdgeHangLeft : PlayerStateEdgeHang
    {
        public PlayerStateEdgeHangLeft(Player _player) : base(_player, PlayerStateName.EdgeHangLeft)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;

            if (m_player.CheckLeftEdgeHit())
            {
                while (m_player.CheckLeftEdgeHit())
                {
                    m_player.Position -= new Vector2(0, 1);
                }
            }

            while (m_player.CheckGroundCollision(-Vector2.UnitX) == null)
            {
                m_player.Position -= Vector2.UnitX;
            }

        }

        public override State CheckStateChange()
        {
            if (!(m_player.CheckLedgeHit(Side.Left, Vector2.UnitY)))
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }
            else if (m_player.PlayerInput.RollPressed)
            {
                m_player.HitBox.Reset(m_player.RollHitBoxSize);
                // The roll box must fit both 54 pixels straight up and 32 pixels left of that
                // spot. If either is blocked, the default box is put back and the hang continues.
                if (m_player.HitBox.Collide(new Vector2(0, -54), m_player.Physics.SolidLayer) == null &&
                    m_player.HitBox.Collide(new Vector2(-32, -54), m_player.Physics.SolidLayer) == null)
                {
                    
                    // The player is moved before the state change, so the crouch roll starts on
                    // top of the ledge with the roll box already set.
                    m_player.Position += new Vector2(0, -54);
                    return m_player.GetState(PlayerStateName.CrouchRollLeft);
                }
                else
                {
                    m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
                }
            }
                        
            if(m_player.PlayerInput.RightPressed)
            {
                m_releaseTimer = m_player.Stats.WallClingReleaseDelay;
            }

            return base.CheckStateChange();
        }
    }
}
