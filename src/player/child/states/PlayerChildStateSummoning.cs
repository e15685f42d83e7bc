/*
 * Flies the child straight toward the player, with no solid layer and no gravity. Its speed grows
 * by SummonAccel each second up to SummonMaxSpeed, and the sprite spins faster as speed rises.
 * Above SummonMinDamageSpeed, touching a live enemy fires a summon attack event on each such
 * frame. Exit restores the "solid" layer and fall gravity and stops the looping summon sound
 * started in Enter.
 */
using System;
using System.Linq;
using DadQuest.src.player.attack;
using DadQuest.src.events;
using Microsoft.Xna.Framework;
using Dad;
using DadQuest.src.player;
using DadQuest.src.enemies;
using DadQuest.Data;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateSummoning : PlayerChildStateControlled
    {

        private float m_speed;

        private Sound m_summonSFX;

        public PlayerChildStateSummoning(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.Summoning)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_child.Physics.SolidLayer = null;
            m_child.Physics.Gravity = Vector2.Zero;
            m_speed = 0;
            // The sound handle is kept so that Exit can stop it.
            m_summonSFX = Audio.PlaySound(SfxEnum.CHILD_Summon, 0.3f, 0, -1);
        }

        public override void Exit()
        {
            base.Exit();
            m_child.Physics.SolidLayer = "solid";
            m_child.Physics.Gravity = Microsoft.Xna.Framework.Vector2.UnitY * ChildStats.Child.MoveStats.FallGravity;

            if (m_summonSFX != null)
            {
                Dad.Audio.StopSound(m_summonSFX);
            }
        }

        public override void Update()
        {
            base.Update();
            // For example, with SummonAccel 2000 and a frame of 0.016 s, speed rises by 32 per
            // frame until it reaches the cap.
            m_speed = Math.Min(m_speed + ChildStats.Child.MoveStats.SummonAccel * Time.DeltaTime, ChildStats.Child.MoveStats.SummonMaxSpeed);

            

            Vector2 targetOffset = m_child.Player.Position - m_child.Position;
            targetOffset.Normalize();
            targetOffset *= m_speed;
            // Velocity is replaced every frame, not added to, so the child heads straight at the
            // player's current position.
            m_child.Physics.Velocity = targetOffset;
            // The sprite turns by speed divided by 3000 each frame: 0.5 at a speed of 1500.
            m_child.Sprite.Rotate(m_speed / 3000);

            if (m_child.Physics.Velocity.Length() > ChildStats.Child.MoveStats.SummonMinDamageSpeed)
            {
                Collision collider = m_child.HitBox.Collide("Enemy");
                // The collider's game object is cast to Enemy, and only a live enemy triggers the
                // attack.
                if (collider != null && ((Enemy)collider.Collider.GameObject).Alive)
                {
                    HandleEnemyCollision();
                }
            }
        }

        private void HandleEnemyCollision()
        {
            // Knockback is 20% of the child's velocity on each axis. Damage and crit chance come
            // from the class data.
            AttackInstance attack = new PlayerAttackInstance(PlayerAttackName.SummonDefault, PlayerAttackType.Summon, m_child.HitBox, 
                ChildStats.Child.ClassData.SummonDamage, ChildStats.Child.ClassData.SummonCritChance, new KnockBackAbsolute(m_child.Physics.Velocity.X * 0.2f, m_child.Physics.Velocity.Y * 0.2f), null, false);
            EventManager.FireEvent(new AttackEvent( events.EventType.PlayerAttackEvent, attack));
        }
    }
}
