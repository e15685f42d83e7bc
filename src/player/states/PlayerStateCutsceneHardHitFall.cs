// A scripted knock-down: the dad is thrown to the ground and stays there for the script.
using Dad;
using Dad.components;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Falls down as from a hard hit, without damage, invincibility or dropping what he holds,
    /// and lies there until the script moves him on, usually to CutsceneHardHitGetup.
    /// </summary>
    public class PlayerStateCutsceneHardHitFall : PlayerState
    {
        public PlayerStateCutsceneHardHitFall(Player _player) : base(_player, PlayerStateName.CutsceneHardHitFall) { }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.PlayAnimation("cutsceneHardHitFall", true);
            Audio.PlaySound(SfxEnum.DAD_HurtM);
        }

        public override void Update()
        {
            base.Update();

            if (m_player.OnGround)
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            else
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);
        }
    }
}
