/*
 * Pooled egg projectile. After Spawn, Init sets its velocity and damage. Each update counts down
 * its lifetime, switches to a harmless splash once it stops moving down, and, while still lethal,
 * fires an enemy attack event on touching the player. It returns to the "EnemyEggmanEgg" pool when
 * the timer runs out or when the splash animation finishes.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;


namespace DadQuest.src.enemies.enemies.eggman{
    public class EnemyEggmanEgg : EnemyBullet{
        PhysicsBody m_physicsBody;

        private AnimatedSprite m_sprite;
        private HitBox m_hitBox;
        private float m_destroyTimer;
        bool m_lethal = true;

        float m_lifeTime = 4;

        public EnemyEggmanEgg() : base(null, null){
            
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_Eggman_Egg), 32, 32, AnimationEnd);
            m_sprite.CenterOrigin();
            m_sprite.AddAnimation("idle", new[]{0, 1, 2}, 14, true);
            m_sprite.AddAnimation("splash", new[]{3, 4, 5, 6}, 14);
            AddComponent(m_sprite);

            m_hitBox = new HitBox(-16, -16, 32, 32);
            AddComponent(m_hitBox);

            m_physicsBody = new PhysicsBody(m_hitBox, "solid");
            m_physicsBody.Gravity = new Vector2(0, 1600);

            AddComponent(m_physicsBody);
        }

        private void AnimationEnd(string _anim){
            if (_anim == "splash"){
                PoolManager.Despawn("EnemyEggmanEgg", this);
            }
        }

        /// <summary>
        /// Call this after every Spawn, because a pooled egg keeps its old state. A fresh egg's
        /// timer starts at 0, so without this call the first Update would despawn it at once.
        /// </summary>
        public void Init(Vector2 _velocity, int _damage){
            m_sprite.PlayAnimation("idle", true);
            m_physicsBody.Velocity = _velocity;
            m_lethal = true;
            m_destroyTimer = m_lifeTime;
            this.Damage = _damage;
        }

        public override void Update(){
            base.Update();

            m_destroyTimer -= Time.DeltaTime;

            if (m_destroyTimer <= 0){
                PoolManager.Despawn("EnemyEggmanEgg", this);
            }

            // A Y velocity of zero or less means the fall has stopped or reversed. Requiring the
            // idle animation makes the splash start only once.
            if (m_physicsBody.Velocity.Y <= 0 && m_sprite.CurrentAnimation == "idle"){
                m_sprite.PlayAnimation("splash");
                m_lethal = false;
            }

            if (!m_lethal){
                return;
            }

            Collision c = m_hitBox.Collide("player");

            if (c != null){
                // Knockback is 120 away from the egg horizontally and 200 upward. For example, a
                // player at X 50 hit by an egg at X 40 gets +120.
                var attackNew = new EnemyAttackInstance(EnemyAttackName.EggmanEgg, EnemyAttackType.Projectile, m_hitBox, Damage, 0,
                                    new KnockBackAbsolute(c.Collider.WorldPos.X > Position.X ? 120 : -120, -200), null, false);
                EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, attackNew));
            }

            
        }

        
    }
}
