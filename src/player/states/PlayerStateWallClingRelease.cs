/*
 * Runs a wall cling that lasts a set time. A timer starts at WallClingReleaseDelay, and when it
 * reaches zero the player drops to FallingSlow.
 */
using Dad;

namespace DadQuest.src.player.states
{
    public class PlayerStateWallClingRelease : PlayerStateWallCling
    {
        private float m_releaseTimer;
        public PlayerStateWallClingRelease(Player _player, PlayerStateName _stateName) : base(_player, _stateName) { }

        public override void Enter()
        {
            base.Enter();            
            m_releaseTimer = m_player.Stats.WallClingReleaseDelay;
        }

        public override void Exit()
        {
            base.Exit();
            m_releaseTimer = 0;
        }

        public override Dad.components.State CheckStateChange()
        {
            // The timer is checked before the wall-cling checks, so when it expires it overrides
            // flex, jump and landing.
            m_releaseTimer -= Time.DeltaTime;
            if (m_releaseTimer <= 0)
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }

            return base.CheckStateChange();
        }
    }
}
