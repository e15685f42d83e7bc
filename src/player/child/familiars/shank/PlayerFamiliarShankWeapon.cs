/*
 * A blade that circles the shank familiar and damages what it touches, with a cooldown between
 * hits. Update places it on a 24-unit orbit around the familiar and spins the sprite. When its
 * hitbox overlaps an Enemy, NPC or Breakable object and a shank is available, it fires a familiar
 * attack event and restarts the 0.5 second timer. The timer's timeout makes the next shank
 * available.
 */
using Dad;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.player.child.familiars.shank
{
    public class PlayerFamiliarShankWeapon : GameObject
    {

        Dad.components.Sprite m_sprite;
        Dad.components.HitBox m_hitBox;
        private PlayerFamiliarShankChild m_familiar;

        private float m_orbitTime;
        private float m_orbitSpeed = 8f;
        private float m_orbitRadius = 24f;
        private Dad.components.Timer m_shankTimer;
        /// <summary>
        /// Starts false, so no hit lands until the timer times out for the first time.
        /// </summary>
        private bool m_canShank;

        public PlayerFamiliarShankWeapon(PlayerFamiliarShankChild _familiar)
        {
            m_familiar = _familiar;
            m_sprite = new Dad.components.Sprite(Assets.GetTexture2D(TextureEnum.Player_Child_Familiar_Shank), new Rectangle());
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            m_hitBox = new Dad.components.HitBox(-8, -8, 16, 16);
            AddComponent(m_hitBox);

            m_shankTimer = new Dad.components.Timer(0.5f, true, new Dad.components.TimeOutEvent(ResetShank));
            AddComponent(m_shankTimer);
        }

        private void ResetShank()
        {
            m_canShank = true;
        }

        public override void Added()
        {
            base.Added();
            m_orbitTime = 0;

            // Restarting the timer when the blade is added means the first shank waits a full
            // cooldown.
            m_shankTimer.ResetTime();
        }

        public override void Update()
        {
            base.Update();

            if (m_familiar != null)
            {
                m_orbitTime += Time.DeltaTime;
                // The angle is elapsed time times 8 radians per second, so one orbit takes about
                // 0.79 seconds.
                Position = m_familiar.Position + new Vector2((float)Math.Cos(m_orbitTime * m_orbitSpeed) * m_orbitRadius, (float)Math.Sin(m_orbitTime * m_orbitSpeed) * m_orbitRadius);
                m_sprite.Rotate((float)Math.PI / 8f);

            }

            if (m_hitBox.Collide(Vector2.Zero, "Enemy", "NPC", "Breakable") != null && m_canShank)
            {
                var attack = new PlayerAttackInstance(PlayerAttackName.Shank, PlayerAttackType.Familiar, m_hitBox, ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_Shank).Damage[1], 0, new KnockBackRelative(200));
                EventManager.FireEvent(new AttackEvent(EventType.PlayerAttackEvent, attack));
                m_canShank = false;
                m_shankTimer.ResetTime();

            }
        }
    }
}
