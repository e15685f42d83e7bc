/*
 * Bird familiar: winged sprite with Spawning, Follow and Swoop states, plus a particle emitter
 * holding a small pool for the laser particle. Init starts it in Spawning. Attack aims the Swoop
 * state at an enemy and switches to it. On being added to a scene, it is pushed upward out of any
 * solid it overlaps. It only returns to the child while following, so a spawn or swoop in progress
 * delays the return past the despawn timer. SetFlippage mirrors and tilts the sprites to face the
 * given horizontal direction.
 */
using System;
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.enemies;
using DadQuest.src.player.child.familiars.bird;
using DadQuest.src.player.child.states;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars
{
    public class PlayerFamiliarBird : PlayerFamiliar
    {
        //*============================
        // COMPONENTS
        //*============================
        private AnimatedSprite m_wingSprite;        // the literal wings, just to make this a little more animated and cool looking
        private ParticleEmitter m_particleEmitter;

        //*============================
        // PROPERTIES
        //*============================
        public ParticleEmitter ParticleEmitter
        {
            get { return m_particleEmitter; }
        }

        /// <summary>
        /// Public tuning values kept on the familiar for its states to read.
        /// </summary>
        public float SightDistance = 256;
        public float SwoopAccel = 1400;
        public float SwoopSpeed = 600;


        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerFamiliarBird()
        {
            m_wingSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Child_Familiar_Wings), 48, 48);
            // Six frames, 0 to 5, played at 12 and looped.
            m_wingSprite.AddAnimation("fly", new int[] { 0, 1, 2, 3, 4, 5 }, 12f, true);
            m_wingSprite.PlayAnimation("fly");
            m_wingSprite.CenterOrigin();
            AddComponent(m_wingSprite);

            m_stateMachine.AddState((int)PlayerFamiliarBirdStateName.Spawning, new PlayerFamiliarBirdStateSpawning(this));
            m_stateMachine.AddState((int)PlayerFamiliarBirdStateName.Follow, new PlayerFamiliarBirdStateFollow(this));
            m_stateMachine.AddState((int)PlayerFamiliarBirdStateName.Swoop, new PlayerFamiliarBirdStateSwoop(this));

            // create the particle emitter 

            m_particleEmitter = new ParticleEmitter();
            AddComponent(m_particleEmitter);

            // make the laser particle
            ParticleDefinition _laserParticleDef = new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_ExpOrb));
            // Reserves four laser particles under the name "laserParticle".
            m_particleEmitter.CreatePool("laserParticle", _laserParticleDef, 4);
        }

        internal void Attack(Enemy _enemy)
        {
            // lets start the swoop
            PlayerFamiliarBirdStateSwoop _swoop = (PlayerFamiliarBirdStateSwoop)m_stateMachine.GetState((int)PlayerFamiliarBirdStateName.Swoop);
            // The target is set before the switch so the Swoop state has it when entered.
            _swoop.Target = _enemy;
            m_stateMachine.GotoState((int)_swoop.Name);
        }


        public override void Added()
        {
            base.Added();

            // check if this thing got spawned into a wall, and if it did push it out

            Collision _hit = m_hitBox.Collide("solid");
            // Moves up one unit per pass until the hitbox is clear of solids. Embedded ten units
            // deep takes ten passes, and the loop never exits while a solid stays overlapped.
            while (_hit != null)
            {
                m_position.Y--;
                _hit = m_hitBox.Collide("solid");
            }
        }

        //*============================
        // COLLISION
        //*============================
        protected override bool CanReturn()
        {
            // Returning waits until the Follow state, never cutting off Spawning or Swoop.
            return m_stateMachine.CurrentState is PlayerFamiliarBirdStateFollow;
        }

        //*============================
        // UPDATE
        //*============================
        public override void Update()
        {
            base.Update();
        }

        //*============================
        // INIT
        //*============================
        public override void Init(PlayerChild _child)
        {
            base.Init(_child);

            // Every spawn, pooled or new, restarts in Spawning.
            m_stateMachine.GotoState((int)PlayerFamiliarBirdStateName.Spawning);
        }


        //*============================
        // FACING
        //*============================
        public void SetFlippage(int _hDir)
        {
            // 1 faces right with the child tilted +45°, and -1 mirrors with -45°. Any other value,
            // such as 0, leaves the facing unchanged.
            if (_hDir == 1)
            {
                m_childSprite.Flippage = m_wingSprite.Flippage = SpriteEffects.None;
                m_childSprite.Rotation = (float)Math.PI / 4;
            }
            else if (_hDir == -1)
            {
                m_childSprite.Flippage = m_wingSprite.Flippage = SpriteEffects.FlipHorizontally;
                m_childSprite.Rotation = (float)-Math.PI / 4;
            }
        }

        public override void Despawn()
        {
            base.Despawn();

            // Must match the pool name used by PlayerChildStateBirdThrow.
            PoolManager.Despawn("PlayerFamiliarBird", this);
        }
    }
}
