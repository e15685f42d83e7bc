/*
 * Two states used while the player controls the child. The held state adds nothing to its base.
 * The charge state saves the sprite offset on Enter and restores it on Exit, adds frame time to a
 * charge timer in each Update, and plays a charge sound unless it is the default-throw variant.
 * Throw is an empty hook for subclasses.
 */
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.Data;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateHeld : PlayerChildStateControlled
    {
        public PlayerChildStateHeld(PlayerChild _playerChild, PlayerChildStateName _name) :
            base(_playerChild, _name)
        {

        }
    }

    public class PlayerChildStateThrowCharge : PlayerChildStateControlled
    {
        protected Vector2 m_childOffset;

        protected float m_chargeTimer;

        protected Sound m_chargeSFX;

        public PlayerChildStateThrowCharge(PlayerChild _playerChild, PlayerChildStateName _name) :
            base(_playerChild, _name)
        {

        }

        public override void Enter()
        {
            base.Enter();
            // Saved so Exit can put the sprite back after a subclass shifts it during the charge.
            m_childOffset = m_child.Sprite.Offset;
            m_chargeTimer = 0;

            if (!(this is PlayerChildStateDefaultThrowCharge))
                m_chargeSFX = Audio.PlaySound(SfxEnum.CHILD_Charge, 0.5f, 0f, -1);
        }

        public override void Exit()
        {
            base.Exit();
            m_child.Sprite.Offset = m_childOffset;

            // The default-throw variant never assigns the sound in Enter, so for that instance it
            // stays null and nothing is stopped.
            if (m_chargeSFX != null)
                Dad.Audio.StopSound(m_chargeSFX);
        }

        public override void Update()
        {
            base.Update();
            // Elapsed time since Enter, for subclasses to read as charge progress.
            m_chargeTimer += Time.DeltaTime;
        }

        public virtual void Throw()
        {

        }
    }
}
