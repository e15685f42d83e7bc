/*
 * Pooled gravity-well object for the vortex throw. After Init it sits Idle and follows the child's
 * position each frame. Explode switches it to Exploding, plays a sound, shakes the camera and
 * resets the two-second timer that has Despawn as its callback. While exploding, it grows and
 * pulls every Enemy within 480 pixels toward its centre. It also fires a whirlpool attack from its
 * 48-pixel circle collider on every frame. Init is needed after each spawn because the pool reuses
 * instances.
 */
#region using

using System.Collections.Generic;

using DadQuest.src.enemies;
using DadQuest.src.player.attack;

using Dad;
using Dad.components;

using Microsoft.Xna.Framework;
using DadQuest.Data;

using Events = DadQuest.src.events;

#endregion // using

namespace DadQuest.src.player.child
{
    /// <summary>
    /// 
    /// </summary>
    public class PlayerChildVortex : GameObject
    {
        #region Enums

        /// <summary></summary>
        private enum VortexState
        {
            Idle,
            Exploding
        }

        #endregion // Enums

        #region Member Vars

        /// <summary></summary>
        private PlayerChild m_child;

        /// <summary></summary>
        private Sprite m_sprite;
        
        /// <summary></summary>
        private VortexState m_state = VortexState.Idle;

        /// <summary></summary>
        private Timer m_explodeTimer;

        /// <summary></summary>
        private CircleCollider m_collider;

        #endregion // Member Vars
        
        #region Constructors

        /// <summary>
        /// 
        /// </summary>
        public PlayerChildVortex()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Particle_Vortex));
            m_sprite.Color = Color.LightBlue;
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            // Timers
            m_explodeTimer = new Timer(2f, false, Despawn);
            // Explode resets this timer, and Despawn runs as its callback, which returns the
            // vortex to the pool.
            AddComponent(m_explodeTimer);

            // Hit Box
            m_collider = new CircleCollider(Vector2.Zero, 48);
            // A 48-pixel-radius circle at the object's centre; it is the hit box of the whirlpool
            // attack and is separate from the 480-pixel pull range.
            AddComponent(m_collider);
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// 
        /// </summary>
        private void Despawn()
        {
            // Returns this instance to the "PlayerChild" pool, the same key the vortex throw state
            // spawns it from.
            PoolManager.Despawn("PlayerChild", this);
        }

        /// <summary>
        /// 
        /// </summary>
        public void Init(PlayerChild _child)
        {
            m_child = _child;
            // Resetting the state and scale matters because a pooled instance can come back still
            // Exploding and enlarged from its last use.
            m_state = VortexState.Idle;
            m_sprite.Scale = Vector2.One;
        }

        /// <summary>
        /// Cancel the attack, despawn
        /// </summary>
        public void Cancel()
        {
            Despawn();
        }

        /// <summary>
        /// 
        /// </summary>
        public void Explode()
        {
            // Set to exploding
            m_state = VortexState.Exploding;
            // The two-second countdown to Despawn is measured from the moment of explosion.
            m_explodeTimer.ResetTime();
            
            // Play SFX
            Audio.PlaySound(SfxEnum.MISC_GravityWell);

            // Fire screen shake
            if (Scene != null)
            {
                // Guarded so that a vortex outside a scene still changes its state, timer and
                // sound, but fires no shake.
                Scene.CameraControl.FireShake(new CameraShake(2f, new Vector2(2, 2)));
            }
        }

        #endregion // Methods

        #region Update

        /// <summary>
        /// 
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Rotate sprite
            m_sprite.Rotate(-DadMath.Pif * 0.075f);

            // what state
            switch(m_state)
            {
                // IDLE
                case VortexState.Idle:
                    // m_child is null until Init. While Idle, the vortex rides along with the
                    // thrown child, so it explodes wherever the child is when Explode is called.
                    if (m_child != null)
                    {
                        m_position = m_child.Position;
                    }
                break;

                // EXPLODING
                case VortexState.Exploding:
                    // grow
                    m_sprite.Scale += Vector2.One * 0.02f;

                    // On each exploding frame the sprite grows by 0.02, and every object tagged
                    // Enemy that is an Enemy and closer than 480 pixels (compared squared, against
                    // 230400) is pulled toward the vortex.
                    IList<GameObject> enemies = Scene.FindAllGameObjects("Enemy");
                    for (int i = 0; i < enemies.Count; ++i)
                    {
                        Vector2 force = this.Position - enemies[i].Position;
                        // The type check guards the cast below, since the tag alone does not make
                        // the object an Enemy.
                        if (enemies[i] is Enemy && force.LengthSquared() < 480 * 480)
                        {
                            Enemy enemy = (Enemy)enemies[i];
                            
                            // Normalising gives the pull the same strength at any distance inside
                            // the range; an enemy 300 pixels to the left gets the direction (1,0),
                            // so it receives 2400 and 1600 on X and 0 on Y.
                            force.Normalize();
                            enemy.Physics.ApplyForceUntil(Axis2D.X, force.X * 2400f, force.X * 1600f, 1.0f / 10000.0f);
                            enemy.Physics.ApplyForceUntil(Axis2D.Y, force.Y * 2400f, force.Y * 1600f, 1.0f / 10000.0f);
                        }
                    }
                    
                    // Attack
                    AttackInstance attack;
                    // A new attack is fired on every exploding frame, with the whirlpool ability's
                    // first damage value, zero crit chance and a relative knockback of 60.
                    attack = new PlayerAttackInstance(
                        PlayerAttackName.Vortex,
                        PlayerAttackType.Throw,
                        m_collider,
                        ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_Whirlpool).Damage[0],
                        0f,
                        new KnockBackRelative(60f));

                    // Fire the attack event
                    Events.AttackEvent attackEvent = new Events.AttackEvent(Events.EventType.PlayerAttackEvent, attack);
                    EventManager.FireEvent(attackEvent);
                break;
            }
        }

        #endregion // Update
    }
}
