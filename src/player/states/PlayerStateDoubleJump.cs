/*
 * Air state for the second jump. Entry spends the double jump, clears TerminalFalling, and plays
 * the doublejump animation and sound. Update steers left and right, and when the animation ends
 * the state machine goes straight to Falling.
 */
using Dad;
using Dad.components;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public class PlayerStateDoubleJump : PlayerStateAir
    {
        public PlayerStateDoubleJump(Player _player) : base(_player, PlayerStateName.DoubleJump)
        {

        }

        public override void Enter()
        {
            base.Enter();
            // Once cleared here, another double jump needs something that sets CanDoubleJump
            // again, such as the jump off nearby solid ground in the falling state.
            m_player.CanDoubleJump = false;
            m_player.Sprite.PlayAnimation("doublejump", true, 0);
            m_player.TerminalFalling = false;
            Audio.PlaySound(SfxEnum.DAD_JumpDouble);
        }

        public override Dad.components.State CheckStateChange()
        {


            return base.CheckStateChange();
        }

        public override void Update()
        {
            base.Update();
            LeftAirMovement();
            RightAirMovement();

        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "doublejump")
            {
                m_player.StateMachine.GotoState(PlayerStateName.Falling);
            }
        }

    }
}
