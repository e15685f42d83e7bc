/*
 * Runs the toad's spawn phase for SpawnTime seconds, copying a scale tween into the shield sprite
 * while one is set. It then switches to Idle and marks the shield Idle on exit.
 */
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.toad
{
    public class PlayerFamiliarToadStateSpawning : PlayerFamiliarToadState
    {
        private float m_spawnTimer;

        private Dad.tween.TweenInstance<Vector2> m_scaleTween;

        public float SpawnTime = 0.25f;

        public PlayerFamiliarToadStateSpawning(PlayerFamiliarToad _familiar) : base(_familiar, PlayerFamiliarToadStateName.Spawning)
        {
        }

        public override void Update()
        {
            base.Update();

            // Accumulates elapsed time, which CheckStateChange compares with SpawnTime, 0.25
            // seconds by default.
            m_spawnTimer += Time.DeltaTime;

            if (m_scaleTween != null)
            {
                m_familiar.Shield.Sprite.Scale = m_scaleTween.Value;
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Setting the shield state in Exit covers every way of leaving this state, not only
            // the timed switch.
            m_familiar.Shield.State = ToadShieldState.Idle;
        }

        public override Dad.components.State CheckStateChange()
        {

            //Default
            if (m_spawnTimer > SpawnTime)
            {
                return m_familiar.StateMachine.GetState((int)(PlayerFamiliarToadStateName.Idle));
            }

            return base.CheckStateChange();
        }
    }
}
