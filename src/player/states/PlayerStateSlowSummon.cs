/*
 * Ground state in which the player holds throw to charge a summon of the child. Enter resets the
 * hitbox and starts a camera shake, and Update raises the shake's strength as the hold timer
 * grows. CheckStateChange keeps this state while throw is held and the timer has not passed
 * SlowSummonWaitTime; otherwise it picks the next state from input. Exit summons only if the timer
 * reached the wait time, so releasing early cancels the summon, and it always zeroes the shake.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.levelgeneration;
using DadQuest.src.player.child.states;

namespace DadQuest.src.player.states
{
    public class PlayerStateSlowSummon : PlayerStateGround
    {
        public CameraShake m_shake;
        public float m_timer;

        public PlayerStateSlowSummon(Player _player) : base(_player, PlayerStateName.SlowSummon)
        {

        }


        public override void Enter()
        {
            base.Enter();

            // A player who cannot stand gets a hitbox two pixels shorter that starts two pixels
            // lower.
            if (m_player.CanStand)
            {
                m_player.HitBox.Reset(-12, 0, 24, 32);
            }
            else
            {
                m_player.HitBox.Reset(-12, 2, 24, 30);
            }

            m_player.Sprite.PlayAnimation("summon", false);
            m_timer = 0;
			// The shake lasts the full wait time but starts at zero strength; Update raises it.
			m_shake = new CameraShake(m_player.Stats.SlowSummonWaitTime, Vector2.Zero);

    		CameraManager.FireShake(m_shake);
        }

        public override void Update()
        {
            base.Update();

            if (m_player != null && m_player.Child != null)
            {
                // Turns the player toward the child.
                m_player.Sprite.Flippage = (m_player.Child.Position.X < m_player.Position.X) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            }

            if (m_player.SummoningEnabled && m_player.PlayerInput.ThrowHeld)
            {
                m_timer += Time.DeltaTime;
                // The magnitude grows linearly to 1.5 per axis at the wait time. For example, a 2
                // s wait with 1 s held gives 0.75.
                m_shake.Magnitude = (Vector2.One * 1.5f) * (m_timer / m_player.Stats.SlowSummonWaitTime);
            }
        }

        public override State CheckStateChange()
        {
            // Staying needs summoning enabled, throw held and the timer not past the wait. The
            // base ground checks can still leave earlier.
            if (m_player.SummoningEnabled && m_player.PlayerInput.ThrowHeld && m_timer <= m_player.Stats.SlowSummonWaitTime)
            {
                return base.CheckStateChange();
            }
            else
            {
                // After release or a full charge, the next state follows input in this priority:
                // jump, look up, right, left, down, melee, sprint, flex, then rolls. A plain roll
                // goes the way the player looks, with an X of 0 counting as right.
                if (m_player.PlayerInput.JumpPressed && m_player.CanStand)
                    return m_player.GetState(PlayerStateName.JumpPrepare);
                else if (m_player.PlayerInput.UpHeld)
                    return m_player.GetState(PlayerStateName.LookUp);

                else if (m_player.PlayerInput.RightHeld)
                    if (m_player.OnRightWall)
                        return m_player.GetState(PlayerStateName.LeanRight);
                    else
                        return m_stateMachine.GetState((int)PlayerStateName.Walk);

                else if (m_player.PlayerInput.LeftHeld)
                    if (m_player.OnLeftWall)
                        return m_player.GetState(PlayerStateName.LeanLeft);
                    else
                        return m_stateMachine.GetState((int)PlayerStateName.Walk);
                else if (m_player.PlayerInput.DownHeld)
                    return m_stateMachine.GetState((int)PlayerStateName.LieDownSingleImage);

                else if (m_player.PlayerInput.MeleeHeld && m_player.CanMelee())
                    return m_player.GetState(PlayerStateName.ChildSwingDefaultCharge);

                else if (m_player.PlayerInput.SprintLeftPressed || m_player.PlayerInput.SprintRightPressed)
                    return m_player.GetState(PlayerStateName.SprintPrepare);

                else if (m_player.PlayerInput.FlexPressed)
                    return m_player.GetState(PlayerStateName.Flex);

                else if (m_player.PlayerInput.RollRightPressed)
                    return m_stateMachine.GetState((int)PlayerStateName.RollRight);
                else if (m_player.PlayerInput.RollLeftPressed)
                    return m_stateMachine.GetState((int)PlayerStateName.RollLeft);
                else if (m_player.PlayerInput.RollPressed)
                    if (m_player.PlayerInput.LookDirection.X >= 0)
                        return m_stateMachine.GetState((int)PlayerStateName.RollRight);
                    else
                        return m_stateMachine.GetState((int)PlayerStateName.RollLeft);

                // Idle is the fallback when no input applies.
                return m_stateMachine.GetState((int)PlayerStateName.Idle);
            }
        }

        public override void CatchInputCleared()
        {
            base.CatchInputCleared();
            m_player.PlayerInput.UpdateLookDirection();
        }

        public override void Exit()
        {
            base.Exit();
            // Only a completed charge summons, and a second, stronger shake marks it.
            if (m_timer >= m_player.Stats.SlowSummonWaitTime)
            {
                Summon();
				CameraManager.FireShake(new CameraShake(0.1f, new Vector2(7, 7)));
            }
            

            // Zeroing the magnitude ends the charge shake, which would otherwise run for its full
            // duration.
            m_shake.Magnitude = Vector2.Zero;
        }

        public void Summon()
        {
			// Starts the child's summon and sets MustClickToStartThrow on the player; with no
			// child it does nothing.
			if (m_player.Child != null)
				{
							m_player.Child.StartSummon(false);
							m_player.MustClickToStartThrow = true;
				}
        }
    }
}
