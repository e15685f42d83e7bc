/*
 * A fire hazard left by the bad egg boss that hurts the player on contact and removes itself after
 * the boss's egg duration. It shows an idle flame and a one-shot explosion that hides itself when
 * its animation ends. A timer keeps emitting small poison particles. Added restarts both
 * animations and makes the explosion visible again each time the object is added, and Destroy
 * hands it to PoolManager. m_damage stays 0 until Init sets it.
 */
using Dad;
using Dad.components;
using DadQuest.src.player.attack;
using DadQuest.src.events;


namespace DadQuest.src.enemies.bosses.badegg
{
    public class EnemyBadEggFire : DQGameObject
    {
        private AnimatedSprite m_sprite;
        private AnimatedSprite m_explosionSprite;
        private HitBox m_hitBox;
        private Timer m_destroyTimer;
        private ParticleEmitter m_particleEmitter;
        private Timer m_particleTimer;
        private int m_damage;

        public EnemyBadEggFire() : base(null, null)
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.ShadowEggFire), 32, 48);
            m_sprite.CenterOrigin();
            m_sprite.AddAnimation("idle", new int[] { 0, 1, 2 }, 12);
            AddComponent(m_sprite);

            m_explosionSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.ShadowEggExplode), 64, 48, ExplodeAnimEnd);
            m_explosionSprite.CenterOrigin();
            m_explosionSprite.AddAnimation("explode", new int[] { 0, 1, 2, 3, 4 }, 12, false);
            AddComponent(m_explosionSprite);

            m_hitBox = new HitBox(-8, 8, 16, 8);
            AddComponent(m_hitBox);

            m_destroyTimer = new Timer(EnemyBadEgg.MoveStats.EggDuration, false, Destroy);
            AddComponent(m_destroyTimer);

            m_particleEmitter = new ParticleEmitter();
            AddComponent(m_particleEmitter);

            // Creates a pool of 4 particles under the name "poison"; EmitParticles must use the
            // same name.
            m_particleEmitter.CreatePool("poison", new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_24x24)), 4);

            m_particleTimer = new Timer(0.15f, true, EmitParticles);
            AddComponent(m_particleTimer);
        }

        private void ExplodeAnimEnd(string _anim)
        {
            m_explosionSprite.Visible = false;
        }

        public override void Added()
        {
            base.Added();
            m_sprite.PlayAnimation("idle", false);
            // ExplodeAnimEnd hid this sprite at the end of any earlier play, so it is shown again
            // before replaying.
            m_explosionSprite.Visible = true;
            m_explosionSprite.PlayAnimation("explode", false);
        }

        private void Destroy()
        {
            PoolManager.Destroy(this);
        }

        private void EmitParticles()
        {
            var lifetime = 0.3f;
            ParticleInitInfo init = new ParticleInitInfo(lifetime);
            // Each particle picks one of three colours at random.
            init.StartColor = DadMath.Choose(new  Microsoft.Xna.Framework.Color(255, 103, 231), new  Microsoft.Xna.Framework.Color(255, 255, 255), new Microsoft.Xna.Framework.Color(79, 1, 38));
            init.SetPhysics(new Microsoft.Xna.Framework.Vector2(DadMath.RandomRange(-128, 128), -128), new Microsoft.Xna.Framework.Vector2(0, 800), 0.0f, 0.0f);
            // Scale shrinks linearly over the particle's 0.3 lifetime from a random 0.2 to 0.4
            // down to a random 0 to 0.2.
            init.SetScaleTween(Microsoft.Xna.Framework.Vector2.One * DadMath.RandomRange(0.2f, 0.4f), Microsoft.Xna.Framework.Vector2.One * DadMath.RandomRange(0.0f, 0.2f), lifetime, Dad.tween.Ease.Linear);

            // Particles spawn at the fire's height, up to 12 to either side of its position.
            m_particleEmitter.Emit("poison", Position + new Microsoft.Xna.Framework.Vector2(DadMath.RandomRange(-12, 12), 0), init);
        }

        public override void  Update()
        {
 	        base.Update();

            // An attack event is fired on every update in which the hit box touches the player.
            Collision playerCollision = m_hitBox.Collide("player");

            if (playerCollision != null)
            {
                // Knockback is 60 horizontally away from the fire and -200 vertically: with the
                // player's collider at X 110 and the fire at X 100, the X part is +60.
                AttackInstance atkInst = new EnemyAttackInstance(
                    EnemyAttackName.BadEggFire, EnemyAttackType.Projectile,
                    m_hitBox, m_damage, 0.0f, 
                    new KnockBackAbsolute(((playerCollision.Collider.WorldPos.X > Position.X) ? 60 : -60), -200));

                EventManager.FireEvent<AttackEvent>(
                    new AttackEvent(EventType.EnemyAttack, atkInst));
            }
        }

        internal void Init(int damage)
        {
            m_damage = damage;
        }
    }
}
