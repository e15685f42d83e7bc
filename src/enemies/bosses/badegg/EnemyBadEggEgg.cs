/*
 * Drives a falling egg projectile that is fired by the boss and reused from a pool. Init sets the
 * damage and launch velocity and starts the looping "fall" animation. Gravity of 1600 then pulls
 * it down, and Update watches for the vertical velocity to reach zero or below. When that happens,
 * it returns the egg to the pool and spawns a fire hazard at the same position. While lethal, any
 * overlap with the player fires an enemy attack event every Update. A repeating timer sprays
 * poison particles, but only while the body is on the ground.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.enemies.enemies;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.bosses.badegg {
    public class EnemyBadEggEgg : EnemyBullet {
        private AnimatedSprite m_sprite;
        private AnimatedSprite m_explosionSprite;
        private HitBox m_hitBox;
        private PhysicsBody m_physicsBody;
        private Timer m_destroyTimer;
        private ParticleEmitter m_particleEmitter;
        private Timer m_particleTimer;

        private int m_damage;
        private bool m_lethal = true;

        /// <summary>
        /// Sprite frames are 24x54. Every component is built once here because pooled instances are
        /// only re-armed through Init.
        /// </summary>
        public EnemyBadEggEgg() : base( null, null ) {
            // create components
            m_sprite = new AnimatedSprite( Assets.GetTexture2D( TextureEnum.ShadowEggShot ), 24, 54, AnimationEnd );
            m_sprite.CenterOrigin();
            m_sprite.AddAnimation( "fall", new int[] { 0, 1 }, 12, true );
            m_sprite.AddAnimation( "splash", new int[] { 2, 3, 4 }, 12, false );
            m_sprite.AddAnimation( "idle", new int[] { 5, 6, 7 }, 12, true );
            AddComponent( m_sprite );

            m_hitBox = new HitBox( -12, -8, 24, 24 );
            AddComponent( m_hitBox );

            // The body collides with "solid" using the hit box as its shape, so the box doubles as
            // the egg's physical footprint.
            m_physicsBody = new PhysicsBody( m_hitBox, "solid" );
            m_physicsBody.Gravity = new Vector2( 0, 1600 );
            AddComponent( m_physicsBody );

            m_destroyTimer = new Timer( EnemyBadEgg.MoveStats.EggDuration, false, Destroy, false );
            AddComponent( m_destroyTimer );

            m_particleEmitter = new ParticleEmitter();
            AddComponent( m_particleEmitter );

            // Only 4 poison particles are pooled. Each one lives 0.3 seconds and a new one comes
            // every 0.15 seconds, so few are alive at once.
            m_particleEmitter.CreatePool( "poison", new ParticleDefinition( Assets.GetTexture2D( TextureEnum.Particle_Circle_24x24 ) ), 4 );

            m_particleTimer = new Timer( 0.15f, true, EmitPoisonParticles, true );
            AddComponent( m_particleTimer );
        }

        private void EmitPoisonParticles() {
            if( m_physicsBody.OnGround ) {
                float duration = 0.3f;
                ParticleInitInfo particleInit = new ParticleInitInfo( duration );
                particleInit.StartColor = new Color( 255, 136, 4 );
                particleInit.SetPhysics( new Vector2( 0, -128 ), new Vector2( 0, 800 ), 0, 0 );
                particleInit.SetScaleTween( Vector2.One * DadMath.RandomRange( 0.2f, 0.6f ), Vector2.One * DadMath.RandomRange( 0f, 0.2f ), duration, Ease.Linear );
                // The random X offset of -12 to 12 matches the 24-wide hit box, so particles
                // appear across the egg's base.
                m_particleEmitter.Emit( "poison", Position + new Vector2( DadMath.RandomRange( -12, 12 ), 0 ), particleInit );
            }
        }

        private void Destroy() {
            PoolManager.Despawn( "EnemyBadEggShot", this );
        }

        /// <summary>
        /// When "splash" ends, the egg switches to the looping "idle" and restarts the destroy
        /// timer, so its lifetime counts from that moment.
        /// </summary>
        private void AnimationEnd( string _anim ) {
            switch( _anim ) {
                case "splash":
                    m_sprite.PlayAnimation( "idle" );
                    m_destroyTimer.ResetTime();
                    break;
            }
        }

        public void Init( int damage, Vector2 _velocity ) {
            m_damage = damage;
            m_sprite.PlayAnimation( "fall", true, 0 );

            m_physicsBody.Velocity = _velocity;
            m_lethal = true;
        }

        public override void Update() {
            base.Update();

            // With positive Y pointing down, a falling egg has Y velocity above 0. Y at or below 0
            // while still in "fall" means it has stopped or rebounded, which is treated as
            // landing.
            if( m_physicsBody.Velocity.Y <= 0 && m_sprite.CurrentAnimation == "fall" ) {
                Destroy();
                PoolManager.Create<EnemyBadEggFire>( Position ).Init( m_damage );
            }

            // hitting player
            if( m_lethal ) {
                Collision collision;

                // Knockback is 60 away from the egg horizontally and 200 upward. For example, a
                // player collider at X 150 against an egg at X 100 gets pushed +60.
                if( ( collision = m_hitBox.Collide( "player" ) ) != null ) {
                    AttackInstance attack = new EnemyAttackInstance(
                        EnemyAttackName.BadEggShot,
                        EnemyAttackType.Projectile,
                        m_hitBox,
                        m_damage,
                        0,
                        new KnockBackAbsolute(
                            collision.Collider.WorldPos.X > Position.X ? 60 : -60,
                            -200
                        ),
                        null,
                        false
                    );

                    EventManager.FireEvent( new AttackEvent(
                        EventType.EnemyAttack,
                        attack
                    ) );
                }
            }
        }
    }
}
