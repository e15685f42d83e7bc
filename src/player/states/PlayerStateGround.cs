/*
 * Shared behaviour for standing states. CheckStateChange checks jump, leaving the ground, having
 * no room to stand, and the ladder, in that order. Enter refreshes the jump flags, and Update
 * applies ground friction.
 */
using DadQuest.src.player.child;

namespace DadQuest.src.player.states
{
    public class PlayerStateGround : PlayerStateControlled
    {
        public PlayerStateGround(Player _player, PlayerStateName _name) : base(_player, _name){}

        public override Dad.components.State CheckStateChange()
        {
            if (m_player.PlayerInput.JumpPressed && m_player.CanStand)
            {
                // A jump needs headroom, so a player under a low ceiling can't start one.
                return m_player.GetState(PlayerStateName.JumpPrepare);
            }

            // The JumpPrepare exception means a player already preparing to jump isn't switched to
            // FallingSlow just because they left the ground.
            if (m_player.OnGround == false && m_player.CurrentState != m_player.GetState(PlayerStateName.JumpPrepare))
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }
            
            if (!m_player.CanStand)
            {
                return m_player.GetState(PlayerStateName.Crouch);
            }

            if (m_player.PlayerInput.UpHeld && m_player.OnLadder)
            {
                return m_player.GetState(PlayerStateName.Climbing);
            }
            

            return base.CheckStateChange();
        }

        public override void Enter()
        {
            base.Enter();
            // Touching the ground gives the double jump back and clears terminal falling.
            m_player.CanDoubleJump = true;
            m_player.TerminalFalling = false;
        }

        public override void Update()
        {
            base.Update();
            m_player.Physics.ApplyFriction(Dad.Axis2D.X, m_player.Stats.GroundFriction);
        }
    }
}
