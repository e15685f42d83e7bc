/*
 * Base class for the rolls. The player uses RollHitBoxSize while rolling, and the default hitbox
 * is restored on exit only if there is room to stand. During the "runRollExit" animation a jump on
 * the ground or a melee can cancel the roll.
 */
using Dad;
using System;

namespace DadQuest.src.player.states
{
    public class PlayerStateRoll : PlayerStateControlled
    {
        public PlayerStateRoll(Player _player, PlayerStateName _stateName) : base(_player, _stateName)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_player.HitBox.Reset(m_player.RollHitBoxSize);
        }

        public override void Exit()
        {
            base.Exit();
            if (m_player.CanStand)
            {
                // If there is no room, the small hitbox is kept, and PlayerStateAir.Update or a
                // later state restores it.
                m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
            }
        }

        public override void AnimationEnd(String _anim)
        {
            base.AnimationEnd(_anim);
        }

        public override global::Dad.components.State CheckStateChange()
        {
            // The cancels are checked only during the exit animation, so the main roll animation
            // can't be interrupted.
            if (m_player.Sprite.CurrentAnimation == "runRollExit")
            {
                if (m_player.PlayerInput.JumpPressed && m_player.OnGround)
                {
                    return m_player.GetState(PlayerStateName.JumpPrepare);
                }
                if (m_player.PlayerInput.MeleeHeld && m_player.CanMelee())
                {
                    return m_player.GetState(PlayerStateName.ChildSwingDefaultCharge);
                }
            }
            return base.CheckStateChange();
        }
    }
}
