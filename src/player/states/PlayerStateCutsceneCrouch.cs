// A scripted crouch: the dad ducks with the short hit box until the script moves him on.
using Dad;
using Dad.components;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Crouches without control, with the same short hit box as the crouch state.
    /// </summary>
    public class PlayerStateCutsceneCrouch : PlayerState
    {
        public PlayerStateCutsceneCrouch(Player _player) : base(_player, PlayerStateName.CutsceneCrouch) { }

        public override void Enter()
        {
            base.Enter();
            m_player.HitBox.Reset(-12, 0, 24, 32);
            m_player.Sprite.PlayAnimation("crouch", false, 0);
        }

        public override void Exit()
        {
            if (m_player.CanStand)
            {
                m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
            }
            base.Exit();
        }

        public override void Update()
        {
            base.Update();
            m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
        }
    }
}
