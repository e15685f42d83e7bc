/*
 * Charge state for the dash swing. Entry starts a tween that grows the child's sprite from normal
 * size to 1.25 times over ChildSwingDashMinChargeTime, and each Update copies the tween's current
 * value onto the child's scale. While charging, a childCharge particle is emitted ahead of the
 * player each time the charge counter passes half a second. Releasing melee moves to the dash
 * swing; otherwise the shared charge base decides the next state.
 */
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.player.states
{
    public class PlayerStateChildSwingDashCharge : PlayerStateChildSwingCharge
    {
        /// <summary>
        /// Created anew on every Enter, so Update always reads the tween started by the latest
        /// entry.
        /// </summary>
        private TweenInstance<Vector2> m_scaleTween;

        public PlayerStateChildSwingDashCharge(Player _player) : base(_player, PlayerStateName.ChildSwingDashCharge)
        {

        }

        


        /// <summary>
        /// The child swells while the swing charges (the Update follows this tween); the swing
        /// puts it back to its size.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            m_scaleTween = new TweenInstance<Vector2>(Vector2.One, Vector2.One * 1.25f, m_player.Stats.ChildSwingDashMinChargeTime, Ease.QuadOut);
            Tween.StartVector2(m_scaleTween, 0);
        }

        public override void Exit()
        {
            base.Exit();
        }

        private void EmitBeaconParticle()
        {
            // The beacon sits ChildSwingDashDistance + 32 pixels toward the look side. For
            // example, a distance of 100 while looking left gives Position - (132, 0). A
            // LookDirection.X of 0 makes Math.Sign return 0, which puts the beacon on the player.
            m_player.ParticleEmitter.Emit("childCharge", m_player.Position + Vector2.UnitX * (Math.Sign(m_player.PlayerInput.LookDirection.X) * (m_player.Stats.ChildSwingDashDistance + 32)), new AnimatedParticleInitInfo(1f, 18f, false, true));
        }

        public override void Update()
        {
            base.Update();

            m_player.Child.Sprite.Scale = m_scaleTween.Value;
            m_chargeTimer += Time.DeltaTime;

            // The counter is set back to zero after each emission, so the particle repeats roughly
            // every half second of this counter.
            if(m_chargeTimer > 0.5f)
            {
                EmitBeaconParticle();
                m_chargeTimer = 0f;
            }
        }

        public override State CheckStateChange()
        {
            
            // Releasing melee leaves the charge at once, with no minimum charge time checked in
            // this method.
            if (!m_player.PlayerInput.MeleeHeld)
            {
                return m_player.GetState(PlayerStateName.ChildSwingDash);
            }

            return base.CheckStateChange();
        }
    }
}
