// A scripted run: a cutscene sets the stick direction and facing, and the dad runs by himself.
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using System;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Runs like the running state, but from HorizontalAxis and LookDir that a script sets,
    /// ignoring the player's input. The script leaves it by changing state.
    /// </summary>
    public class PlayerStateCutsceneRun : PlayerState
    {
        /// <summary>
        /// Scripted stick position, -1 (left) to 1 (right); 0 stands still.
        /// </summary>
        public float HorizontalAxis;

        /// <summary>
        /// Scripted facing; it becomes the player's look direction while this state runs.
        /// </summary>
        public Vector2 LookDir = Vector2.UnitX;

        public PlayerStateCutsceneRun(Player _player) : base(_player, PlayerStateName.CutsceneRun) { }

        public override void Enter()
        {
            base.Enter();
            m_player.PlayerInput.LookDirection = LookDir;
            FlipDadSprite();
        }

        public override void Update()
        {
            base.Update();
            m_player.PlayerInput.LookDirection = LookDir;
            FlipDadSprite();

            if (HorizontalAxis == 0)
            {
                m_player.Sprite.PlayAnimation("idle");
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
                return;
            }

            // Running against the facing plays the backward run at the backward speed.
            bool backwards = Math.Sign(HorizontalAxis) != Math.Sign(LookDir.X) && LookDir.X != 0;
            m_player.Sprite.PlayAnimation(backwards ? "runBackwards" : "run");
            float maxSpeed = backwards ? m_player.Stats.RunBackwardSpeed : m_player.Stats.RunSpeed;
            m_player.Physics.ApplyForceUntil(Axis2D.Horizontal, Math.Sign(HorizontalAxis) * m_player.Stats.RunAccel, Math.Sign(HorizontalAxis) * maxSpeed * Math.Abs(HorizontalAxis));

            if ((m_player.Sprite.Frame == 10 && m_player.PrevAnimFrame != 10) ||
                (m_player.Sprite.Frame == 14 && m_player.PrevAnimFrame != 14) ||
                (m_player.Sprite.Frame == 20 && m_player.PrevAnimFrame != 20) ||
                (m_player.Sprite.Frame == 24 && m_player.PrevAnimFrame != 24))
            {
                Audio.PlaySound(DadMath.Choose(SfxEnum.DAD_Footstep1, SfxEnum.DAD_Footstep2, SfxEnum.DAD_Footstep3), 0.35f);
            }
        }
    }
}
