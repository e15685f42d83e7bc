/*
 * Runs a roll started from a crouch. It shrinks the hitbox through PlayerStateRoll and plays
 * "crouchRoll", then "runRollExit". AnimationEnd records the next state in m_exitState, and
 * CheckStateChange returns it on its next call.
 */
using Dad;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework.Audio;
using System;

namespace DadQuest.src.player.states
{
    public class PlayerStateCrouchRoll : PlayerStateRoll
    {
        private PlayerStateName m_exitState;

        public PlayerStateCrouchRoll(Player _player, PlayerStateName _stateName) : base(_player, _stateName)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // This is reset on every entry so a state left over from the previous roll isn't
            // returned right away.
            m_exitState = PlayerStateName.Null;
            m_player.Sprite.PlayAnimation("crouchRoll", true);
        }

        public override void Update()
        {
            base.Update();
            m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.CrouchRollFriction);
        }

        public override void AnimationEnd(String _anim)
        {
            base.AnimationEnd(_anim);

            if (_anim == "crouchRoll")
            {
                // The player stays crouched if they are holding down on the ground or have no room
                // to stand, and the exit animation is skipped.
                if ((m_player.PlayerInput.DownHeld && m_player.OnGround) || !m_player.CanStand)
                {
                    m_exitState = PlayerStateName.Crouch;
                }
                else
                {
                    m_player.Sprite.PlayAnimation("runRollExit", true);
                }
            }
            // This is a separate check because PlayAnimation above switches to "runRollExit", and
            // the state is chosen only when that animation ends.
            if (_anim == "runRollExit")
            {
                if (m_player.OnGround)
                {
                    if (m_player.PlayerInput.RightHeld ||
                    m_player.PlayerInput.LeftHeld)
                    {
                        m_exitState = PlayerStateName.Running;
                    }
                    else
                    {
                        m_exitState = PlayerStateName.Idle;
                    }
                }
                else
                {
                    // If the player ends the roll in the air, they fall, even if a direction is
                    // held.
                    m_exitState = PlayerStateName.FallingSlow;
                }
            }
        }

        public override global::Dad.components.State CheckStateChange()
        {
            if (m_exitState != PlayerStateName.Null)
            {
                // The recorded state takes priority over the jump and melee cancels in
                // PlayerStateRoll.
                return m_player.GetState(m_exitState);
            }
            return base.CheckStateChange();
        }
    }
}
