/*
 * Three right-facing roll states that mirror the left ones. Each sets a positive starting X
 * velocity from its stat and clears the sprite flip so it faces right. The run and stand rolls
 * share PlayerStateRunRoll, and the crouch roll uses PlayerStateCrouchRoll.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.player.states
{
    public class PlayerStateRunRollRight : PlayerStateRunRoll
    {
        public PlayerStateRunRollRight(Player _player) : base(_player, PlayerStateName.RunRollRight) { }

        public override void Enter() {
            base.Enter();

            // The positive value sends the roll right and replaces any earlier X speed.
            m_player.Physics.SetVelocityAxis(Axis2D.X, m_player.Stats.RunRollInitSpeed);
            m_player.Sprite.Flippage = SpriteEffects.None;
        }
        public override void AnimationEnd(string _anim) {
            base.AnimationEnd(_anim);
            
        }
    }
    public class PlayerStateCrouchRollRight : PlayerStateCrouchRoll
    {
        public PlayerStateCrouchRollRight(Player _player) : base(_player, PlayerStateName.CrouchRollRight) { }

        public override void Enter()
        {
            base.Enter();

            // Crouch-roll speed, set outright like the other rolls.
            m_player.Physics.SetVelocityAxis(Axis2D.X, m_player.Stats.CrouchRollInitSpeed);
            m_player.Sprite.Flippage = SpriteEffects.None;
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
        }
    }

    /// <summary>
    /// The stand roll reuses the run-roll base and differs only in its starting speed.
    /// </summary>
    public class PlayerStateStandRollRight : PlayerStateRunRoll
    {
        public PlayerStateStandRollRight(Player _player) : base(_player, PlayerStateName.StandRollRight) { }

        public override void Enter()
        {
            base.Enter();

            m_player.Physics.SetVelocityAxis(Axis2D.X, m_player.Stats.StandRollInitSpeed);
            m_player.Sprite.Flippage = SpriteEffects.None;
        }
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
        }
    }
}
