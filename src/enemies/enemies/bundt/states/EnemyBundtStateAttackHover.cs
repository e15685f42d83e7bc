// The Bundt's approach: it lifts off and floats at the player.
using System;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.bundt.states
{
    /// <summary>
    /// Without gravity, the Bundt floats toward the player (HoverAccel, up to HoverSpeed on each
    /// axis). It charges its burst once the player is inside its BurstRange, or when it has
    /// hovered for MaxHoverTime.
    /// </summary>
    public class EnemyBundtStateAttackHover : EnemyBundtState
    {
        private float m_hoverTimer;

        public EnemyBundtStateAttackHover(EnemyBundt _bundt) : base(_bundt, EnemyBundtStateName.AttackHover)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_hoverTimer = 0f;
            m_bundt.Physics.Gravity = Vector2.Zero;
            m_bundt.Sprite.PlayAnimation("startFly", true);
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "startFly")
            {
                m_bundt.Sprite.PlayAnimation("fly");
            }
        }

        public override void Update()
        {
            base.Update();

            if (m_bundt.Player != null)
            {
                Vector2 diff = m_bundt.Player.Position - m_bundt.Position;
                int dirX = Math.Sign(diff.X);
                int dirY = Math.Sign(diff.Y);
                m_bundt.Physics.ApplyForceUntil(Axis2D.X, m_bundt.HoverAccel.X * dirX, m_bundt.HoverSpeed.X * dirX);
                m_bundt.Physics.ApplyForceUntil(Axis2D.Y, m_bundt.HoverAccel.Y * dirY, m_bundt.HoverSpeed.Y * dirY);
            }

            m_bundt.Sprite.Flippage = m_bundt.Physics.Velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public override State CheckStateChange()
        {
            m_hoverTimer += Time.DeltaTime;
            if (m_hoverTimer >= m_bundt.MaxHoverTime || m_bundt.CheckInRange(m_bundt.Player, m_bundt.BurstRange))
            {
                return m_bundt.GetState((int)EnemyStateName.Bundt_Attack_Charge);
            }
            return base.CheckStateChange();
        }
    }
}
