/*
 * Three left-facing roll states. Each sets a leftward starting X velocity from its own stat and
 * flips the sprite to face left; the rest of the roll lives in the base classes. The run and stand
 * rolls share PlayerStateRunRoll, and the crouch roll uses PlayerStateCrouchRoll.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.player.states
{
    public class PlayerStateRunRollLeft : PlayerStateRunRoll
    {
        public PlayerStateRunRollLeft(Player _player) : base(_player, PlayerStateName.RunRollLeft) { }

        public override void Enter()
        {
            base.Enter();

            // The negative sign sends the roll left; the velocity is set outright, not added, so
            // any earlier X speed is replaced.
            m_player.Physics.SetVelocityAxis(Axis2D.X, -m_player.Stats.RunRollInitSpeed);
            m_player.Sprite.Flippage = SpriteEffects.FlipHorizontally;
        }
        /// <summary>
        /// Only forwards to the base, which handles the clip's end.
        /// </summary>
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            
        }
    }
    public class PlayerStateCrouchRollLeft : PlayerStateCrouchRoll
    {
        public PlayerStateCrouchRollLeft(Player _player) : base(_player,PlayerStateName.CrouchRollLeft)  { }

        public override void Enter() {
            base.Enter();

            m_player.Physics.SetVelocityAxis(Axis2D.X, -m_player.Stats.CrouchRollInitSpeed);
            m_player.Sprite.Flippage = SpriteEffects.FlipHorizontally;
        }
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
        }
    }
    /// <summary>
    /// The stand roll reuses the run-roll base and differs only in its starting speed.
    /// </summary>
    public class PlayerStateStandRollLeft : PlayerStateRunRoll
    {
        public PlayerStateStandRollLeft(Player _player) : base(_player, PlayerStateName.StandRollLeft) { }

        public override void Enter()
        {
            base.Enter();

            // Same replacement of X velocity, using the stand-roll speed.
            m_player.Physics.SetVelocityAxis(Axis2D.X, -m_player.Stats.StandRollInitSpeed);
            m_player.Sprite.Flippage = SpriteEffects.FlipHorizontally;
        }
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
        }
    }
}
