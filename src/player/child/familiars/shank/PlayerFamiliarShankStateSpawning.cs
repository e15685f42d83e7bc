/*
 * Pops the shank familiar upward when it appears. Enter clears its velocity and applies a -300
 * vertical impulse, and Update counts elapsed time. After 0.3 seconds, CheckStateChange hands over
 * to the Following state.
 */
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.shank
{
    public class PlayerFamiliarShankStateSpawning : PlayerFamiliarShankState
    {
        float m_spawnTimer;

        public PlayerFamiliarShankStateSpawning(PlayerFamiliarShankChild _familiar) : base(_familiar, PlayerFamiliarShankStateName.Spawning)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_spawnTimer = 0;
            // Zeroing the velocity first makes every spawn hop the same height, whatever the
            // familiar's earlier motion.
            m_familiar.Physics.ZeroVelocity();
            m_familiar.Physics.ApplyImpulse(Axis2D.Y, -300);
        }

        public override void Update()
        {
            base.Update();
            m_spawnTimer += Time.DeltaTime;
        }

        public override Dad.components.State CheckStateChange()
        {
            //Default
            if (m_spawnTimer > 0.3f)
            {
                return m_familiar.StateMachine.GetState((int)(PlayerFamiliarShankStateName.Following));
            }

            return base.CheckStateChange();
        }
    }
}
