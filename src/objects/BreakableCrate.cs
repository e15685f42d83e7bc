/*
 * A single-hit crate that falls under gravity, rotates with its horizontal speed in the air, and
 * slides to a stop on the ground. Destroying it spawns two pooled break particles inside its
 * bounds. Outside the tutorial region it also scatters gravel pickups. It then removes itself and
 * plays its break sound. Subclasses swap the sprite, health and sound through the virtual hooks.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.particles;
using DadQuest.src.levelgeneration;
using DadQuest.Data;

namespace DadQuest.src.objects
{
    public class BreakableCrate : BreakableObject
    {
        public BreakableCrate() : base()
        {
            // Positive Y gravity pulls the crate downward at 1600.
            m_physicsBody.Gravity = new Vector2(0, 1600);

            // The "crateBreak" pool is shared by all crates. It is created only by the first crate
            // constructed, so later crates don't recreate it.
            if (PoolManager.GetPool("crateBreak") == null)
                PoolManager.CreatePool("crateBreak");
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(LevelManager.CurrentRegion.Region == RegionEnum.Tutorial ? TextureEnum.Object_Crate_Breakable : TextureEnum.Object_Crate_Breakable));
            m_sprite.CenterOrigin();

            return m_sprite;
        }

        protected override Collider CreateCollider()
        {
            // The box matches the sprite bounds around the centred origin and sits on the "solid"
            // layer, so "solid" probes detect the crate.
            HitBox hitBox = new HitBox(-m_sprite.Origin, m_sprite.Size);
            hitBox.CollisionLayer = "solid";

            return hitBox;
        }

        protected override int SetHealth()
        {
            return 1;
        }

        public override void Destroy()
        {
            base.Destroy();

            Vector2 halfSize = Sprite.ScaledSize * 0.5f;
            // Particles land at a random point inside the scaled sprite. For example, a 32x32
            // crate offsets each particle by up to ±16 on each axis.
            for (int i = 0; i < 2; i++)
            {
                Vector2 position = Position + new Vector2(DadMath.RandomRange(-halfSize.X, halfSize.X), DadMath.RandomRange(-halfSize.Y, halfSize.Y));
                CrateBreakParticle particle = PoolManager.Spawn<CrateBreakParticle>("crateBreak", position);
                particle.Init(2f);
            }

            SpawnGravel();

            // Everything is spawned from Position before the crate leaves the scene.
            Scene.RemoveGameObject(this);
            PlayDestroySound();
        }

        protected virtual void PlayDestroySound()
        {
            Audio.PlaySound(SfxEnum.ENV_CrateBreak, 0.3f);
        }

        public void SpawnGravel()
        {
            if (LevelManager.CurrentRegion.Region != RegionEnum.Tutorial)
            {
                // The gravel count comes from RandomRange(5, 10). Each piece gets a random X speed
                // of -200..200 and an upward Y speed of -700..-300.
                int num = DadMath.RandomRange(5, 10);
                for (int i = 0; i < num; i++)
                {
                    GravelPickup gravel = PoolManager.Spawn<GravelPickup>("gravel", Position);
                    gravel.Init(2f);
                    gravel.Physics.Velocity = new Vector2(DadMath.RandomRange(-200, 200), DadMath.RandomRange(-700, -300));
                }
            }
        }

        public override void Update()
        {
            base.Update();

            // Grounded crates lose X speed through friction of 1200 and snap upright. Airborne
            // crates spin each frame by X velocity / 180; for example, a velocity of 360 rotates
            // by 2.
            if (m_onGround)
            {
                m_physicsBody.ApplyFriction(Axis2D.X, 1200);
                m_sprite.Rotation = 0;
            }
            else
            {
                m_sprite.Rotate((m_physicsBody.Velocity.X / 180));
            }
        }
    }
}
