/*
 * A thrown-child state that softens bounces at launch and ends its flight on the first collision
 * it handles. That collision runs the base handling, then the shared default-throw collision
 * logic, then switches to Idle. Leaving the state, by any route, runs the base exit and then
 * SpawnFamiliar.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateFamiliarThrow : PlayerChildStateThrown
    {
        #region Variables
        private float m_particleTimer;
        #endregion

        #region Initialization
        public PlayerChildStateFamiliarThrow(PlayerChild _playerChild, PlayerChildStateName _stateName) : base(_playerChild, _stateName)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_particleTimer = 0.1f;
        }

        public override void ThrowInit()
        {
            base.ThrowInit();
            // Scales whatever the base ThrowInit left: a bounce factor of 0.8 becomes 0.4, so the
            // child rebounds with half the strength.
            m_child.Physics.BounceFactor *= 0.5f;
        }

        public override void HandleThrowCollision(Dad.Collision _hit)
        {
            base.HandleThrowCollision(_hit);
            PlayerChildStateDefaultThrow.ThrowCollision(m_child, _hit);
            m_child.GoToState(PlayerChildStateName.Idle);
        }

        /// <summary>
        /// The familiar comes out where the child's flight ends, however it ends.
        /// </summary>
        public override void Exit()
        {
            base.Exit();
            SpawnFamiliar();
        }

        /// <summary>
        /// Does nothing here, so Exit produces a familiar only in a derived state that overrides
        /// it.
        /// </summary>
        public virtual void SpawnFamiliar(){}
        #endregion
    }
}
