using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Newtonsoft.Json;
using DadQuest.Data;

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Thrown state that leaves a burning trail while airborne and explodes when the state is left.
    /// </summary>
    public class PlayerChildStateFireThrow : PlayerChildStateThrown
    {
        private float m_explodeTimer;    // while in the air, how often to spawn a little bit of fire behind the child

                                         //*============================
                                         // CONSTRUCTOR
                                         //*============================
        public PlayerChildStateFireThrow(PlayerChild _playerChild) : base(_playerChild, PlayerChildStateName.FireThrow) { }


        //*============================
        // INITIALIZERS
        //*============================
        public override void ThrowInit()
        {
            base.ThrowInit();

            // set the child's bounce factor to 0 so that the child doesn't just bounce around. want need for stationary fire explosion
            m_child.Physics.BounceFactor = Vector2.Zero;
        }

        public override void Enter()
        {
            base.Enter();

            m_explodeTimer = 0;
        }


        public override void Update()
        {
            base.Update();

            // The timer accumulates frame time, so the trail spacing depends on elapsed time
            // rather than frame count.
            m_explodeTimer += Time.DeltaTime;

            // every x amount of time spawn a little bit of fire to create a trail

            if (m_explodeTimer > 0.075f)
            {
                // Reset to zero instead of subtracting the interval, so a long frame yields one
                // burst, not several; at 60 fps (about 0.0167 s a frame) a burst lands roughly
                // every fifth frame.
                m_explodeTimer = 0;

                // start the attack

                AttackCollider _attackCollider = PoolManager.Spawn<AttackCollider>("AttackCollider", m_child.Position);
                // Each trail burst is a separate pooled collider dealing 1 damage with a burn
                // effect, and it lives for 0.25 s.
                AttackInstance _attack = new PlayerAttackInstance(PlayerAttackName.FireThrowTrail, PlayerAttackType.Throw, _attackCollider.Collider, 1, 0, new KnockBackAbsolute(0, -1), new AttackEffectTimed(AttackEffectType.Burn, 3, 8), false);
                // The hit box is centered on the child: a 96x96 square offset by -48 on each axis.
                _attackCollider.Init(EventType.PlayerAttackEvent, _attack, new HitBox(-48, -48, 96, 96), 0.25f);

                // create a little bit of fire under the child

                AnimatedParticleInitInfo _fireInfo = new AnimatedParticleInitInfo(2, 14f, false, true);
                m_child.ParticleEmitter.Emit("fireBurst", m_child.Position, _fireInfo);

                // shake the screen a dab

                m_child.Scene.CameraControl.FireShake(new CameraShake(0.15f, new Vector2(3, 3)));

                // play the touching-fire effect with low volume

                Audio.PlaySound(SfxEnum.MISC_Explode, 0.1f);
            }
        }

        /// <summary>
        /// Any exit from this state triggers the explosion, whether the exit comes from an enemy
        /// hit or from the base state's own transitions.
        /// </summary>
        public override void Exit()
        {
            base.Exit();

            // when exiting the state, create an explosion and set the projectile back to being bouncy

            Vector2 _offset = new Vector2(-64, -64);
            // The offset is half the size, so the 128x128 explosion box is centered on the child.
            Vector2 _size = new Vector2(128, 128);

            // start the attack

            AttackCollider _attackCollider = PoolManager.Spawn<AttackCollider>("AttackCollider", m_child.Position);
            AttackInstance _attack = new PlayerAttackInstance(PlayerAttackName.FireThrowExplosion, PlayerAttackType.Throw, _attackCollider.Collider, 4, 0, new KnockBackAbsolute(0, -1), new AttackEffectTimed(AttackEffectType.Burn, 3, 8), false);
            _attackCollider.Init(EventType.PlayerAttackEvent, _attack, new HitBox(_offset, _size), 0.25f);

            // create a little bit of fire all around the child

            for (int i = 0; i < 4; i++)
            {
                // Four bursts at 0, 90, 180 and 270 degrees on a circle of radius 64 (half of
                // 128), so they sit on the edge of the explosion box.
                Vector2 _firePos = DadMath.GetCirclePosition(Vector2.Zero, _size.X / 2, (float)(i * Math.PI / 2));
                AnimatedParticleInitInfo _fireInfo = new AnimatedParticleInitInfo(0.25f, 16f, true, false);
                m_child.ParticleEmitter.Emit("fireBurst", m_child.Position + _firePos, _fireInfo);
            }

            // shake the camera a lot

            m_child.Scene.CameraControl.FireShake(new CameraShake(0.15f, new Vector2(6, 6)));

            // play the touching-fire effect with medium volume

            Audio.PlaySound(SfxEnum.MISC_Explode, 0.5f);

            // change the projectile's bounce factor back to what it was

            m_child.Physics.BounceFactor = Vector2.One * ChildStats.Child.MoveStats.BounceFactor;
        }

        public override State CheckStateChange()
        {
            // collide with enemies

            if (m_child.HitBox.Collide("Enemy") != null)
            {
                // Touching any enemy ends the throw at once, and Exit then produces the explosion.
                return m_child.GetState(PlayerChildStateName.Idle);
            }


            return base.CheckStateChange();
        }

        /// <summary>
        /// Wall hits deal class throw damage directly through an event rather than through a pooled
        /// collider.
        /// </summary>
        public override void HandleThrowCollision(Collision _hit)
        {
            base.HandleThrowCollision(_hit);

            // start the attack

            AttackInstance _attack = new PlayerAttackInstance(PlayerAttackName.FireThrowExplosion, PlayerAttackType.Throw, m_child.HitBox, ChildStats.Child.ClassData.ThrowDamage, ChildStats.Child.ClassData.ThrowCritChance, new KnockBackAbsolute(m_child.Physics.Velocity.X * 0.25f, -200), new AttackEffectTimed(AttackEffectType.Burn, 0.4f, 0), false);
            EventManager.FireEvent(new events.AttackEvent(events.EventType.PlayerAttackEvent, _attack));

            // bounce the child off the wall

            m_child.Physics.Velocity = new Vector2(-m_child.Physics.Velocity.X * ChildStats.Child.MoveStats.BounceFactor, m_child.Physics.Velocity.Y);
        }
    }
}
