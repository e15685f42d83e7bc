/*
 * Abstract ground state for leaning against a wall in the direction a subclass supplies through
 * m_pushDir. Enter probes one pixel that way on the solid layer; if it hits a PushBox that can be
 * pushed, the box and the player's offset from it are stored and a 0.25 second delay is armed.
 * Update counts the delay down, then tweens the box 32 pixels over 0.4 seconds when the way is
 * clear, keeping the player glued to the box while it moves. The tween's end re-arms the delay, so
 * holding the lean pushes again after another 0.25 seconds.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.objects;
using Microsoft.Xna.Framework;
using System;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public abstract class PlayerStateLean : PlayerStateGround
    {
        private Vector2 m_pushAmount = new Vector2(32, 0);
        private float m_pushTimer = 0;
        private float m_pushDelay = 0.25f;

        private TweenInstance<Vector2> m_pushTween;
        private PushBox m_pushBox;
        private Vector2 m_playerOffset;

        protected abstract HDir m_pushDir { get; }

        public PlayerStateLean(Player _player, PlayerStateName _state) : base(_player, _state) {
        }

        public override void Enter() {
            base.Enter();

            m_player.Sprite.PlayAnimation("leanBack");
            Audio.PlaySound(SfxEnum.DAD_WallLean, 0.3f);

            // The unit X vector is scaled by the integer value of m_pushDir to probe on the
            // leaning side.
            Collision col = m_player.HitBox.Collide(Vector2.UnitX * (int)m_pushDir, m_player.Physics.SolidLayer);
            Collider obj = null;
            if (col != null) {
                obj = col.Collider;
            }

            if (obj != null && obj.GameObject is PushBox && ((PushBox)obj.GameObject).CanPush()) {
                m_pushBox = (PushBox)obj.GameObject;
                // The offset lets Update keep the player at the same position relative to the box
                // while it slides.
                m_playerOffset = m_player.Position - obj.GameObject.Position;
                m_pushTimer = m_pushDelay;
            }
            else {
                // Cleared so a box from an earlier lean is not pushed.
                m_pushBox = null;
            }
        }

        public override void Update() {
            base.Update();

            if (m_pushBox != null) {
                if (m_pushTimer > 0) {
                    m_pushTimer -= Time.DeltaTime;
                    if (m_pushTimer <= 0) {
                        // Checks the full 32-pixel destination ahead of the box against "solid"
                        // before moving it.
                        Collision col = m_pushBox.HitBox.Collide(m_pushAmount * (int)m_pushDir, "solid");
                        Collision bottomCol = m_pushBox.HitBox.Collide(Vector2.UnitY * -1, "solid");

                        // The push needs the box grounded, a clear path, and the one-unit probe on
                        // -Y finding nothing or something other than a PushBox; any failure
                        // re-arms the delay so the check is retried later.
                        if (m_pushBox.Physics.OnGround && col == null) {
                            if (bottomCol == null || !(bottomCol.Collider.GameObject is PushBox)) {
                                m_pushTween = new TweenInstance<Vector2>(m_pushBox.Position, m_pushBox.Position + m_pushAmount * (int)m_pushDir, 0.4f, Ease.Linear, null);
                                m_pushTween.OnEnd += PushTweenComplete;
                                m_pushBox.Push(m_pushTween);
                            }
                            else {
                                m_pushTimer = m_pushDelay;
                            }
                        }
                        else {
                            m_pushTimer = m_pushDelay;
                        }
                    }
                }

                // Only while the tween runs and the box stays grounded is the player moved with
                // it.
                if (m_pushTween != null && !m_pushTween.Complete && m_pushBox.Physics.OnGround) {
                    m_player.Position = m_pushBox.Position + m_playerOffset;
                }
            }
        }

        private void PushTweenComplete(object sender, EventArgs e) {
            m_pushTimer = m_pushDelay;
        }

        /// <summary>
        /// Checked in order and the first match wins: charged swing, jump, flex, directional rolls,
        /// generic roll, duck, then the base transitions.
        /// </summary>
        public override State CheckStateChange() {
            if (m_player.PlayerInput.MeleeHeld) {
                if (m_player.CanMelee()) {
                    return m_player.GetState(PlayerStateName.ChildSwingDefaultCharge);
                }
            }

            if (m_player.PlayerInput.JumpPressed) {
                if (m_player.CanStand) {
                    return m_player.GetState(PlayerStateName.JumpPrepare);
                }
            }

            if (m_player.PlayerInput.FlexPressed) {
                return m_player.GetState(PlayerStateName.Flex);
            }

            if (m_player.PlayerInput.RollRightPressed) {
                return m_stateMachine.GetState(PlayerStateName.RollRight);
            }

            if (m_player.PlayerInput.RollLeftPressed) {
                return m_stateMachine.GetState(PlayerStateName.RollLeft);
            }

            if (m_player.PlayerInput.RollPressed) {
                // A look direction of exactly zero rolls right.
                if(m_player.PlayerInput.LookDirection.X >= 0) {
                    return m_stateMachine.GetState(PlayerStateName.RollRight);
                }
                else {
                    return m_stateMachine.GetState(PlayerStateName.RollLeft);
                }
            }

            if (m_player.PlayerInput.DownHeld) {
                return m_stateMachine.GetState(PlayerStateName.Ducking);
            }

            return base.CheckStateChange();
        }
    }
}
