// The burst a dead enemy leaves: it plays the death sound, drops what the enemy's data says and
// fades out.
using Dad;
using Dad.components;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.src.player.child;
using DadQuest.Data;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.states
{
    /// <summary>
    /// Put where an enemy exploded. On arrival it gives the child the enemy's experience, throws
    /// out gravel (a count between the two parts of Drops.Gravel) and rolls each heirloom and toy
    /// drop against its rate; then its outer ring grows and its core shrinks as both fade, and it
    /// removes itself.
    /// </summary>
    public class EnemyExplosion : GameObject
    {
        private const float Duration = 0.4f;

        private readonly EnemyData m_enemyData;
        private readonly Sprite m_outside;
        private readonly Sprite m_inside;
        private float m_time;

        public EnemyExplosion(EnemyData _enemyData)
            : base(null, "Effect")
        {
            m_enemyData = _enemyData;
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Enemy);

            m_outside = new Sprite(Assets.GetTexture2D(TextureEnum.Particle_Enemy_Explosion_Outside));
            m_outside.CenterOrigin();
            AddComponent(m_outside);

            m_inside = new Sprite(Assets.GetTexture2D(TextureEnum.Particle_Enemy_Explosion_Inside));
            m_inside.CenterOrigin();
            AddComponent(m_inside);
        }

        public override void Added()
        {
            base.Added();
            m_time = 0f;

            Audio.PlaySound(SfxEnum.ENEMY_Death, 0.5f);
            SpawnDrops();
        }

        private void SpawnDrops()
        {
            EnemyDropData drops = m_enemyData?.Drops;
            if (drops == null)
            {
                return;
            }

            if (drops.Experience > 0 && ChildStats.Child != null)
            {
                ChildStats.Child.AddExp(drops.Experience);
            }

            int gravel = DadMath.RandomRange((int)drops.Gravel.X, (int)drops.Gravel.Y + 1);
            for (int i = 0; i < gravel; i++)
            {
                GravelPickup pickup = PoolManager.Spawn<GravelPickup>("gravel", Position);
                pickup.Init(2f);
                pickup.Physics.Velocity = new Vector2(DadMath.RandomRange(-200, 200), DadMath.RandomRange(-700, -300));
            }

            if (drops.Heirlooms != null)
            {
                foreach (HeirloomDropData heirloom in drops.Heirlooms)
                {
                    if (DadMath.Roll(heirloom.Rate))
                    {
                        DropItem(Inventory.CreateHeirloomInfo(heirloom.Name));
                    }
                }
            }

            if (drops.Toys != null)
            {
                foreach (ToyDropData toy in drops.Toys)
                {
                    if (DadMath.Roll(toy.Rate))
                    {
                        DropItem(Inventory.CreateToyInfo(toy.Name));
                    }
                }
            }
        }

        /// <summary>Throws the item out as a pickup; items the inventory does not define are skipped.</summary>
        private void DropItem(ItemData _item)
        {
            if (_item == null)
            {
                return;
            }

            PickUp pickup = PoolManager.Spawn<PickUp>("PickUp", Position);
            pickup.Init(_item, true);
            pickup.Physics.Velocity = new Vector2(DadMath.RandomRange(-100, 100), -400);
        }

        public override void Update()
        {
            base.Update();

            m_time += Time.DeltaTime;
            float t = MathHelper.Clamp(m_time / Duration, 0f, 1f);

            m_outside.Scale = Vector2.One * MathHelper.Lerp(1f, 2.5f, t);
            m_outside.Alpha = 1f - t;
            m_inside.Scale = Vector2.One * MathHelper.Lerp(1.5f, 0f, t);
            m_inside.Alpha = 1f - t;

            if (m_time >= Duration)
            {
                Scene?.RemoveGameObject(this);
            }
        }
    }
}
