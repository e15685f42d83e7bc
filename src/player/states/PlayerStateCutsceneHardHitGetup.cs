// Getting up from a scripted knock-down, staying under the script's control afterwards.
using Dad;
using Dad.components;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Plays the get-up clip, then hands the player to the cutscene-controlled state, since the
    /// script that knocked him down still owns him.
    /// </summary>
    public class PlayerStateCutsceneHardHitGetup : PlayerState
    {
        bool m_up;

        public PlayerStateCutsceneHardHitGetup(Player _player) : base(_player, PlayerStateName.CutsceneHardHitGetup) { }

        public override void Enter()
        {
            base.Enter();
            m_up = false;
            m_player.Sprite.PlayAnimation("hardHitGetup", true);
        }

        public override void Update()
        {
            base.Update();
            m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "hardHitGetup")
            {
                m_up = true;
            }
        }

        public override State CheckStateChange()
        {
            if (m_up)
            {
                return m_player.GetState(PlayerStateName.CutsceneControlled);
            }
            return base.CheckStateChange();
        }
    }
}
