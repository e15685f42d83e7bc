/*
 * Opening state of the bird familiar: it holds the bird in place by zeroing its velocity on entry,
 * then counts elapsed time. Once more than 0.3 s has passed, CheckStateChange hands control to the
 * Follow state. At 60 frames per second that is about 19 frames.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using Dad.components;

namespace DadQuest.src.player.child.familiars.bird
{
    public class PlayerFamiliarBirdStateSpawning : PlayerFamiliarBirdState
    {
        //*============================
        // FIELDS
        //*============================
        private float m_spawnTimer;



        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerFamiliarBirdStateSpawning(PlayerFamiliarBird _familiar) : base(_familiar, PlayerFamiliarBirdStateName.Spawning) { }

        //*============================
        // INITIALIZERS
        //*============================
        public override void Enter()
        {
            base.Enter();

            // Reset on every entry, because a pooled bird re-enters this state on each Init.
            m_spawnTimer = 0;
            m_familiar.Physics.ZeroVelocity();
        }

        //*============================
        // UPDATE
        //*============================
        public override void Update()
        {
            base.Update();

            m_spawnTimer += Time.DeltaTime;
        }

        //*============================
        // EVENTS
        //*============================
        public override State CheckStateChange()
        {
            // The comparison is strict, so exactly 0.3 s has not yet switched.
            if (m_spawnTimer > 0.3f)
            {
                return m_familiar.StateMachine.GetState((int)PlayerFamiliarBirdStateName.Follow);
            }
            return base.CheckStateChange();
        }
    }
}
