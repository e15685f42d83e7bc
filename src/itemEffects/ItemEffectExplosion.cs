// ItemEffectExplosion: the blast an explosive tag leaves: one attack on everything in its radius,
// then a short flash that fades before it goes back to its pool.
using System.Collections;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.Data;
using DadQuest.src.events;
using DadQuest.src.player.attack;

namespace DadQuest.src.itemEffects
{
    public class ItemEffectExplosion : DQGameObject
    {
        private const int Radius = 40;
        private const float FadeTime = 0.3f;

        private Sprite m_sprite;
        private CircleCollider m_collider;

        public ItemEffectExplosion() : base(null, null)
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Particle_Enemy_Explosion_Outside));
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            m_collider = new CircleCollider(Vector2.Zero, Radius);
            AddComponent(m_collider);
        }

        /// <summary>
        /// Blasts once where it stands: a player attack (_eventType PlayerAttackEvent) hurts
        /// enemies, any other type hurts the player. Call it after spawning.
        /// </summary>
        public void Init(EventType _eventType, int _damage)
        {
            AttackInstance attack;
            if (_eventType == EventType.PlayerAttackEvent)
            {
                attack = new PlayerAttackInstance(PlayerAttackName.ExplosionTag, PlayerAttackType.Toy, m_collider, _damage, 0, new KnockBackRelative(200));
            }
            else
            {
                attack = new EnemyAttackInstance(EnemyAttackName.None, EnemyAttackType.Contact, m_collider, _damage, 0, new KnockBackRelative(200));
            }

            Audio.PlaySound(SfxEnum.MISC_Explode, 0.5f);
            EventManager.FireEvent(new AttackEvent(_eventType, attack));

            StartCoroutine("Fade", Fade());
        }

        /// <summary>Grows the flash and fades it out, then returns to the pool.</summary>
        private IEnumerator Fade()
        {
            float time = 0f;
            while (time < FadeTime)
            {
                float progress = time / FadeTime;
                m_sprite.Scale = Vector2.One * (1f + progress);
                m_sprite.Alpha = 1f - progress;
                time += Time.DeltaTime;
                yield return null;
            }

            m_sprite.Scale = Vector2.One;
            m_sprite.Alpha = 1f;
            PoolManager.Despawn("ItemEffects", this);
        }
    }
}
