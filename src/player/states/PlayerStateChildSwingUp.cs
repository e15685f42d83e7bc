/*
 * Upward child swing that mirrors the down swing. When its own clip ends, it either plays its end
 * clip and starts the small end lag, or, after a combo press, marks a combo so CheckStateChange
 * moves to ChildSwingDown.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.player.states
{
    public class PlayerStateChildSwingUp : PlayerStateChildSwing
    {
        public PlayerStateChildSwingUp(Player _player) : base(_player, PlayerStateName.ChildSwingUp) { }

        public override void Enter() {
            base.Enter();
            

            m_player.Sprite.PlayAnimation("childSwingUp", true);
        }

        public override void Update() {
            base.Update();
        }
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            // Only the end of childSwingUp is acted on, so the end clips finishing do nothing
            // here.
            if (_anim == "childSwingUp")
            {
                if (!m_comboPressed)
                {
                    m_player.Sprite.PlayAnimation("childSwingUpEnd", false);
                    m_endLagTimer = m_player.Stats.ChildSwingEndLagSmall;
                }
               
                else
                {
                    // The combo path plays childSwingDownEnd, the clip name CheckStateChange looks
                    // for.
                    m_player.Sprite.PlayAnimation("childSwingDownEnd", false);
                    m_comboSwing = true;
                    
                }
            }
        }
        public override State CheckStateChange()
        {

            // A combo press made while childSwingDownEnd is playing also chains, even before
            // m_comboSwing is set.
            if (m_comboSwing || (m_player.Sprite.CurrentAnimation == "childSwingDownEnd" && m_comboPressed) )
            {
                return m_player.GetState(PlayerStateName.ChildSwingDown);
            }
            else
                return base.CheckStateChange();
        }
    }
}
