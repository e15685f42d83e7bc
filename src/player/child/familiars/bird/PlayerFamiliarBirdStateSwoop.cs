/*
 * Dives the bird familiar at a target enemy for up to one second. Each Update re-aims at the
 * target if one is set, pushes along that direction and turns the sprite to match. It also fires a
 * bird-swoop attack event from the familiar's hitbox. CheckStateChange returns to Follow when the
 * time runs out or the target dies.
 */
using Dad;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.player.child.familiars.bird
{
    public class PlayerFamiliarBirdStateSwoop : PlayerFamiliarBirdState
    {
        private float m_swoopTimer;

        public Enemy Target;
        private Vector2 m_swoopDir;
        private float m_swoopTime = 1.0f;

        public PlayerFamiliarBirdStateSwoop(PlayerFamiliarBird _familiar) : base(_familiar, PlayerFamiliarBirdStateName.Swoop)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_swoopTimer = m_swoopTime;
        }

        public override void Update()
        {
            base.Update();
            m_swoopTimer -= Time.DeltaTime;

            if (Target != null)
            {
                // With no target, the previous direction is kept, and it is zero if none was ever
                // set.
                m_swoopDir = Target.Position - m_familiar.Position;
                m_swoopDir.Normalize();
            }

            m_familiar.Physics.ApplyForceUntil(Axis2D.X,  m_swoopDir.X * m_familiar.SwoopAccel,  m_swoopDir.X * m_familiar.SwoopSpeed);
            m_familiar.Physics.ApplyForceUntil(Axis2D.Y,  m_swoopDir.Y * m_familiar.SwoopAccel,  m_swoopDir.Y * m_familiar.SwoopSpeed);
            m_familiar.ChildSprite.Rotation = (float) Math.Atan2(m_swoopDir.Y, m_swoopDir.X) + DadMath.ToRadians(90);
            m_familiar.ChildSprite.Flippage = m_swoopDir.X < 0 ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;

            // Fires a new attack on every Update of the swoop. It deals 1 damage, knocks back
            // randomly -50 to 50 sideways and -300 upward, and stuns for 0.5 seconds.
            var attack = new PlayerAttackInstance(PlayerAttackName.BirdSwoop, PlayerAttackType.Familiar, m_familiar.HitBox, 1, 0, new KnockBackAbsolute(DadMath.RandomRange(-50, 50), -300f), new AttackEffectTimed(AttackEffectType.Stun, 0.5f, 0));
            EventManager.FireEvent(new AttackEvent(EventType.PlayerAttackEvent, attack));
        }

        public override Dad.components.State CheckStateChange()
        {
            if(m_swoopTimer <= 0 || (Target != null && !Target.Alive))
            {
                return m_familiar.StateMachine.GetState((int) (PlayerFamiliarBirdStateName.Follow));
            }

            return base.CheckStateChange();
        }
    }
}
