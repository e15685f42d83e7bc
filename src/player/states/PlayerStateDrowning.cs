// Sinking in deep water: after DrownTime the dad loses a heart and is put back on the last safe ground.
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Entered when the player is under water. He sinks slowly without control for
    /// Stats.DrownTime seconds, then loses one health: at zero he dies, otherwise he is put back
    /// at the last ground position, briefly invincible.
    /// </summary>
    public class PlayerStateDrowning : PlayerState
    {
        private const float SinkSpeed = 40f;
        float m_drownTimer;

        public PlayerStateDrowning(Player _player) : base(_player, PlayerStateName.Drowning) { }

        public override void Enter()
        {
            base.Enter();
            m_drownTimer = m_player.Stats.DrownTime;
            m_player.Physics.ZeroVelocity();
            m_player.Sprite.PlayAnimation("fallIdle", true);
            Audio.PlaySound(SfxEnum.MISC_Splash, 0.5f);

            // One splash ring where he went under; the "water" pool holds a single particle.
            ParticleInitInfo info = new ParticleInitInfo(0.4f);
            info.StartColor = new Color(150, 200, 255);
            info.SetScaleTween(Vector2.One * 0.5f, Vector2.One * 1.5f, 0.4f, Ease.Linear);
            m_player.ParticleEmitter.Emit("water", m_player.Position, info);
        }

        public override void Update()
        {
            base.Update();
            m_player.Physics.SetVelocity(new Vector2(0, SinkSpeed));
        }

        public override State CheckStateChange()
        {
            m_drownTimer -= Time.DeltaTime;
            if (m_drownTimer <= 0)
            {
                DadStats.Dad.Health -= 1;
                if (DadStats.Dad.Health <= 0)
                {
                    // Dying sends the player to the dead state through the death event.
                    DadStats.Dad.Die();
                    return null;
                }

                m_player.ZeroVelocityAndGoToLastGroundPosition();
                m_player.SetInvincible();
                return m_player.GetState(PlayerStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }
}
