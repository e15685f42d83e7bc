/*
 * Charging state for the vortex throw. Enter emits the charge particle and spawns a pooled
 * vortex-charge sprite that tracks the child, and Exit sends that sprite back to the pool. Update
 * jitters the child's sprite by values picked from -3 and 3, a wider range than the other charges
 * use. Throw moves the child into VortexThrow, whose Enter spawns the real vortex.
 */
#region using

using Dad;
using Dad.components;

using Microsoft.Xna.Framework;

#endregion // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child charging for the vortex throw mechanic
    /// </summary>
    public class PlayerChildStateVortexThrowCharge : PlayerChildStateThrowCharge
    {
        private PlayerChildVortexCharge m_vortexCharge;

        public PlayerChildStateVortexThrowCharge(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.VortexThrowCharge)
        {
        }

        public override void Enter()
        {
            base.Enter();

            m_child.Player.ParticleEmitter.Emit("childCharge",
                m_child.Position,
                new AnimatedParticleInitInfo(1f, 18, false, true));

            // spawn child vortex charge
            m_vortexCharge = PoolManager.Spawn<PlayerChildVortexCharge>("PlayerChild", m_child.Position);
            // Each Enter spawns one charge sprite and the matching Exit cancels it, so this field
            // always holds the current one.
            m_vortexCharge.Init(m_child);
        }

        public override void Exit()
        {
            base.Exit();

            // despawn child vortex charge
            m_vortexCharge.Cancel();
        }

        public override void Update()
        {
            base.Update();

            // Random vibration
            m_child.Sprite.Offset = m_childOffset +
                new Vector2(DadMath.Choose(-3, 3), DadMath.Choose(-3, 3));
        }

        public override void Throw()
        {
            m_child.GoToState(PlayerChildStateName.VortexThrow);
        }
    }
}
