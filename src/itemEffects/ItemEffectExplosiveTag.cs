/*
 * A pooled tag stuck to an enemy that follows it, turns to face the enemy's direction of travel,
 * and spawns an explosion when its timer runs out. Each use needs Init after the tag is spawned
 * from the pool, because Init sets the target, restarts the timer and raises the enemy's
 * ExplosiveTag flag. Explode returns the tag to the pool, clears that flag and spawns an explosion
 * where the tag is.
 */
#region Imports

using Dad;
using Dad.components;
using DadQuest.src.enemies;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

#endregion Imports

namespace DadQuest.src.itemEffects
{
    public class ItemEffectExplosiveTag : DQGameObject
    {
        #region Private variables

        private Sprite m_sprite;
        private Timer m_timer;
        private Enemy m_target;

        #endregion Private variables

        #region Constructor

        public ItemEffectExplosiveTag()
            : base(null, null)
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Explosive_Tag));
            // The origin is centred horizontally and a quarter of the way down.
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height * 0.25f);
            AddComponent(m_sprite);

            m_timer = new Timer(2, false, new TimeOutEvent(Explode));
            AddComponent(m_timer);

            // The layer is set 5 away from the enemy layer, so the tag draws in a fixed order
            // relative to enemies.
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Enemy) - 5;
        }

        #endregion Constructor

        #region Mono Methods

        private void Explode()
        {
            PoolManager.Despawn("ItemEffects", this);

            // The target reference is still held after the despawn, so the flag can be cleared
            // here.
            m_target.ExplosiveTag = false;

            ItemEffectExplosion explosion = PoolManager.Spawn<ItemEffectExplosion>("ItemEffects", Position);
            // The explosion is given the player attack event type and a value of 50.
            explosion.Init(events.EventType.PlayerAttackEvent, 50);
        }

        #region CTOR Methods

        public void Init(Enemy _target, float _explodeDelay)
        {
            m_target = _target;
            m_timer.ResetTime(_explodeDelay);
            _target.ExplosiveTag = true;
        }

        #endregion CTOR Methods

        #region Update methods

        public override void Update()
        {
            base.Update();

            if (m_target != null)
            {
                // The position field is written directly so the tag tracks the centre of the
                // enemy's hitbox.
                m_position = m_target.HitBox.WorldPosCenter;
                // Atan2 of velocity y and x gives the angle of travel in radians. A stationary
                // enemy gives 0.
                m_sprite.Rotation = (float)Math.Atan2(m_target.Physics.Velocity.Y, m_target.Physics.Velocity.X);
            }
        }

        #endregion Update methods

        #endregion Mono Methods
    }
}
