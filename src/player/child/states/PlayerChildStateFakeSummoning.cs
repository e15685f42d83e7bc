/*
 * State in which the child flies toward a target with solid collisions and gravity turned off.
 * Enter sets the target to the player and starts the summon sound; SetTarget can redirect the
 * child afterwards. Each Update accelerates up to SummonMaxSpeed and steers straight at the
 * target. It also spins the sprite in step with the speed and, above SummonMinDamageSpeed, fires a
 * summon attack on touching a live enemy. Exit sets the "solid" layer and fall gravity again and
 * stops the sound.
 */
#region using

using System;

using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.player.attack;

using Dad;
using Dad.components;

using Microsoft.Xna.Framework;
using DadQuest.Data;

#endregion //  using

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateFakeSummoning : PlayerChildStateHeldOther
    {
        /// <summary></summary>
        private DQGameObject m_target;

        /// <summary></summary>
        private float m_speed;

        /// <summary></summary>
        private Sound m_summonSFX;

        public PlayerChildStateFakeSummoning(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.FakeSummoning)
        {
        }

        public override void Enter()
        {
            base.Enter();

            // Disable solid collisions
            m_child.Physics.SolidLayer = null;

            m_child.Physics.Gravity = Vector2.Zero;

            // Speed starts from zero on each entry, so every summon ramps up again.
            m_speed = 0;

            // Play sfx
            m_summonSFX = Audio.PlaySound(SfxEnum.CHILD_Summon, 0.3f, 0, -1);

            // The target is reset to the player each time the state is entered, so a SetTarget
            // call made before Enter is overwritten.
            m_target = PlayerManager.Player;
        }

        public override void Exit()
        {
            base.Exit();
            
            m_child.Physics.SolidLayer = "solid";
            // Exit sets fixed values, the "solid" layer and fall gravity, rather than values saved
            // in Enter.
            m_child.Physics.Gravity = Vector2.UnitY * ChildStats.Child.MoveStats.FallGravity;

            // Stop sfx
            if (m_summonSFX != null) Dad.Audio.StopSound(m_summonSFX);
        }

        /// <summary>
        /// Speed grows by SummonAccel times DeltaTime each frame, capped at SummonMaxSpeed; with an
        /// acceleration of 2000 and a maximum of 800, it reaches full speed after 0.4 seconds.
        /// </summary>
        public override void Update()
        {
            // Call default updates
            base.Update();

            // Accelerate toward the target
            m_speed = Math.Min(m_speed + ChildStats.Child.MoveStats.SummonAccel * Time.DeltaTime, ChildStats.Child.MoveStats.SummonMaxSpeed);

            // Velocity is set outright each frame toward the target's current position, so the
            // child homes in rather than keeping momentum.
            Vector2 direction = m_target.Position - m_child.Position;
            direction.Normalize();
            
            direction = direction * m_speed;

            m_child.Physics.Velocity = direction;

            // Spin scales with speed; at 600 the sprite turns 0.2 per frame.
            m_child.Sprite.Rotate(m_speed / 3000.0f);

            // Check for collision with enemy
            if (m_child.Physics.Velocity.Length() > ChildStats.Child.MoveStats.SummonMinDamageSpeed)
            {
                Collision hit = m_child.HitBox.Collide("Enemy");
                // Dead enemies are skipped, so an attack is only fired against a live one.
                if (hit != null && ((Enemy)hit.Collider.GameObject).Alive)
                {
                    HandleEnemyCollision();
                }
            }
        }

        // Hit an enemy, deal damage
        private void HandleEnemyCollision()
        {
            // Called on every frame the hitbox overlaps a live enemy above the damage speed, so
            // one contact can fire several attacks; knockback is a fifth of velocity, so
            // (500,-100) gives (100,-20).
            AttackInstance attack = new PlayerAttackInstance(
                    PlayerAttackName.SummonDefault, 
                    PlayerAttackType.Summon, 
                    m_child.HitBox,
                    ChildStats.Child.ClassData.SummonDamage,
                    ChildStats.Child.ClassData.SummonCritChance,
                    new KnockBackAbsolute(m_child.Physics.Velocity.X * 0.2f, m_child.Physics.Velocity.Y * 0.2f));
            
            AttackEvent attackEvent = new AttackEvent(EventType.PlayerAttackEvent, attack);
            EventManager.FireEvent(attackEvent);
        }

        public void SetTarget(DQGameObject _target)
        {
            m_target = _target;
        }
    }
}
