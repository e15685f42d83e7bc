// The stun grenade's reaction to a landed hit: an electric burst on whatever it stunned.
using DadQuest.src.player.attack;

using Dad.components;

namespace DadQuest.src.player.child.states
{
    public partial class PlayerChildStateStunThrow
    {
        /// <summary>
        /// Called by the attack for each object it hits; a successful hit sparks on that object.
        /// </summary>
        private void AttackHit(AttackHitInfo _hitInfo)
        {
            if (_hitInfo.Success && _hitInfo.HitObject != null)
            {
                m_child.ParticleEmitter.Emit("electric", _hitInfo.HitObject.Position,
                    new AnimatedParticleInitInfo(1f, 16, false, true));
            }
        }
    }
}
