/*
 * Two states for scripted sequences. Both restore the standing hitbox on entry when CanStand
 * allows it, apply ground friction every frame even in the air, and leave all transitions to the
 * base class. Each publishes itself through a static Instance that is set on Enter and cleared on
 * Exit. CutsceneControlled forces idle or jumpIdle every frame by ground contact. NoForce keeps
 * whatever clip is playing until a clip ends, then switches to idle or jumpIdle.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.player.states
{
    public class PlayerStateCutsceneControlled : PlayerState
    {

        public static PlayerStateCutsceneControlled Instance;

        public PlayerStateCutsceneControlled(Player _player) : base(_player, PlayerStateName.CutsceneControlled) { }

        public override void Enter() {
            base.Enter();

            // The hitbox is reset only if there is room to stand; otherwise the current size is
            // kept.
            if(m_player.CanStand)
            {
                m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
            }

            m_player.Sprite.PlayAnimation("idle", false);

            // Non-null only while this state is active, so other code can test it to know a
            // cutscene has control.
            Instance = this;
        }

        public override void Exit()
        {
            base.Exit();

            Instance = null;
        }

        public override void Update() {
            base.Update();

            if (m_player.OnGround)
            {
                m_player.Sprite.PlayAnimation("idle", false);
            }
            else
            {
                m_player.Sprite.PlayAnimation("jumpIdle", false);
            }

            // Ground friction is used in the air too, so horizontal drift stops at the ground
            // rate.
            m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
        }
        public override State CheckStateChange()
        {
            
            return base.CheckStateChange();
        }
    }
    public class PlayerStateCutsceneControlledNoForce : PlayerState
    {

        public static PlayerStateCutsceneControlledNoForce Instance;

        /// <summary>
        /// Reset on Enter, so each entry keeps the script's clip until that clip ends.
        /// </summary>
        bool m_animEnded;

        public PlayerStateCutsceneControlledNoForce(Player _player) : base(_player, PlayerStateName.CutsceneControlledNoForce) { }

        public override void Enter() {
            base.Enter();
            m_animEnded = false;

            if (m_player.CanStand)
            {
                m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
            }

            Instance = this;
        }

        public override void Exit()
        {
            base.Exit();

            Instance = null;
        }

        public override void Update() {
            base.Update();

           // Before any clip ends, the clip the script started keeps playing untouched.
           if(m_animEnded)
           {
                if (m_player.OnGround)
                {
                    m_player.Sprite.PlayAnimation("idle", false);
                }
                else
                {
                    m_player.Sprite.PlayAnimation("jumpIdle", false);
                }
           }
            m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
        }
        public override State CheckStateChange()
        {

            return base.CheckStateChange();
        }
        /// <summary>
        /// Reacts to the end of any clip, and switches to idle before Update picks idle or jumpIdle
        /// by ground contact.
        /// </summary>
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            m_player.Sprite.PlayAnimation("idle", false);
            m_animEnded = true;
        }
    }
}
