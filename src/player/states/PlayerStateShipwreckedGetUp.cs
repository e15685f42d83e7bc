// Slowly getting up after being washed ashore, then back to normal control.
using Dad;
using Dad.components;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Plays the slow get-up from lying fallen and returns to idle when it ends.
    /// </summary>
    public class PlayerStateShipwreckedGetUp : PlayerState
    {
        bool m_up;

        public PlayerStateShipwreckedGetUp(Player _player) : base(_player, PlayerStateName.ShipwreckedGetUp) { }

        public override void Enter()
        {
            base.Enter();
            m_up = false;
            FlipDadSprite();
            m_player.Sprite.PlayAnimation("fallenGetUp", true);
        }

        public override void Update()
        {
            base.Update();
            m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "fallenGetUp")
            {
                m_up = true;
            }
        }

        public override State CheckStateChange()
        {
            if (m_up)
            {
                return m_player.GetState(PlayerStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }
}
