/*
 * Runs the dad's charge-up before a child swing. Entering resets a charge timer and starts a
 * charge sound, except in the default-charge subclass; Exit stops that sound. Each update applies
 * ground or air friction and, while airborne, allows weaker steering. Each state check advances
 * the timer and lets a grounded player cancel into a jump before the base transitions run.
 */
using Dad;
using Dad.components;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    // ===========================================================
    //           CHILD SWING CHARGE
    // ===========================================================

    public class PlayerStateChildSwingCharge : PlayerStateControlled
    {

        /// <summary>
        /// Seconds spent in this state, reset on Enter and advanced once per state check.
        /// </summary>
        protected float m_chargeTimer;
        protected Sound m_chargeSound;

        public PlayerStateChildSwingCharge(Player _player, PlayerStateName _name) : base(_player, _name)
        {

        }

        public override void Enter()
        {
            base.Enter();

            m_chargeTimer = 0;

            // The default-charge subclass never assigns m_chargeSound, so for it Exit finds null
            // and stops nothing.
            if (this as PlayerStateChildSwingDefaultCharge == null)
            {
                m_chargeSound = Audio.PlaySound(SfxEnum.CHILD_MeleeCharge, 0.5f, 0, -1);
            }
        }

        public override void Exit()
        {
            base.Exit();

            if (m_chargeSound != null)
            {
                Audio.StopSound(m_chargeSound);
            }
        }

        public override void Update()
        {
            base.Update();

            FlipDadSprite();

            if (m_player.OnGround)
            {
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            }
            else
            {
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);

                if (m_player.PlayerInput.HorizontalAxis < 0)
                {
                    // Air steering is capped at 80% of normal air acceleration and speed; with
                    // AirSpeedX of 10, the push stops near 8.
                    m_player.Physics.ApplyForceUntil(Axis2D.X, -m_player.Stats.AirAccelX * 0.8f, -m_player.Stats.AirSpeedX * 0.8f, 0.0001f);
                }
                if (m_player.PlayerInput.HorizontalAxis > 0)
                {
                    m_player.Physics.ApplyForceUntil(Axis2D.X, m_player.Stats.AirAccelX * 0.8f, m_player.Stats.AirSpeedX * 0.8f, 0.0001f);
                }
            }
        }

        public override State CheckStateChange()
        {
            m_chargeTimer += Time.DeltaTime;

            // The jump cancel needs ground contact and CanStand, and it is checked before the base
            // state's transitions.
            if (m_player.OnGround && m_player.PlayerInput.JumpPressed && m_player.CanStand)
            {
                return m_player.GetState(PlayerStateName.JumpPrepare);
            }

            return base.CheckStateChange();
        }
    }
}
