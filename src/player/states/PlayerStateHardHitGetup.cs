/*
 * Plays the get-up clip under ground friction, and once that clip ends it returns to Idle through
 * the m_getUp flag, which AnimationEnd sets and CheckStateChange reads.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateHardHitGetup : PlayerState
    {
        public bool m_getUp;

        public PlayerStateHardHitGetup(Player _player) : base(_player,PlayerStateName.HardHitGetup) { }

        public override void Enter() {
            base.Enter();
            m_player.Sprite.PlayAnimation("hardHitGetup", true);
            // Cleared on each entry so the previous get-up does not end this one at once.
            m_getUp = false;
        }

        public override void Exit()
        {
            base.Exit();
            
        }

        public override void Update() {
            base.Update();
            // Only ground friction is used, since HardHitFall enters this state only while
            // grounded.
            m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
        }
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if(_anim=="hardHitGetup")
            {
                m_getUp = true;
            }
        }
        public override State CheckStateChange()
        {
            if(m_getUp)
            {
                return m_player.GetState(PlayerStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }

}
