/*
 * Player state for swinging the held child as a melee attack. Enter reads the swing direction from
 * the sprite's flip, may add a lunge impulse, places the shared ChildSwingHitBox and builds the
 * attack. Update applies friction, activates the hitbox and fires an AttackEvent each frame for
 * the first m_hitboxTime seconds, and records a melee press while holding the child.
 * CheckStateChange only acts during the end animations, where m_endLagTimer counts down before the
 * state returns to Idle or FallingSlow. Exit always turns the hitbox off.
 */
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public class PlayerStateChildSwing : PlayerStateControlled {

        protected float m_comboClickMinTime = 0.05f;
        protected float m_hitboxTime = 0.1f;
        protected float m_endLagTimer;
        protected bool m_comboSwing;
        protected bool m_comboPressed;
        protected float m_comboTimer = 0;
        protected int m_swingDir;

        protected AttackInstance m_attack;

        public PlayerStateChildSwing(Player _player, PlayerStateName _stateName) : base(_player, _stateName) {
        }

        public override void Enter() {
            base.Enter();
            m_comboSwing = false;
            m_comboPressed = false;
            m_comboTimer = 0;
            FlipDadSprite();
            // -1 when the sprite is flipped horizontally, otherwise 1; this sign drives the
            // impulse, hitbox offset and knockback.
            m_swingDir = m_player.Sprite.Flippage == SpriteEffects.FlipHorizontally ? -1 : 1;

            // && binds tighter than ||, so the lunge applies only when the held direction matches
            // the swing direction.
            if (m_player.PlayerInput.RightHeld && m_swingDir == 1 ||
                m_player.PlayerInput.LeftHeld && m_swingDir == -1) {
                // Airborne swings get a vertical impulse and an X impulse with 1.5 times AirSpeedX
                // as the limit; grounded swings use 1.5 times RunSpeed instead.
                if (!m_player.OnGround) {
                    m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.ChildSwingAirImpulseY);
                    m_player.Physics.ApplyImpulseUntil(Axis2D.X, m_player.Stats.ChildSwingImpulseAir * m_swingDir,
                        m_player.Stats.AirSpeedX * 1.5f * m_swingDir, 0.0001f);
                }
                else {
                    // A horizontal axis beyond 0.5 in either direction counts as running and picks
                    // the running impulse.
                    float impulse = Math.Abs(m_player.PlayerInput.HorizontalAxis) > 0.5f ? m_player.Stats.ChildSwingImpulseRunning : m_player.Stats.ChildSwingImpulseStanding;
                    m_player.Physics.ApplyImpulseUntil(Axis2D.X, impulse * m_swingDir,
                        m_player.Stats.RunSpeed * 1.5f * m_swingDir, 0.0001f);
                }
            }
         
            DefineSwingHitBox();
            m_attack = DefineAttackInstance();

            Audio.PlaySound(this is PlayerStateChildSwingPower ? SfxEnum.DAD_ChildSwingPower : SfxEnum.DAD_ChildSwing, 0.25f);
        }

        public virtual void DefineSwingHitBox() {
            // With width 48, a left swing (offset -48) covers x from -48 to 0 relative to the
            // player, and a right swing covers 0 to 48.
            m_player.ChildSwingHitBox.Offset = m_swingDir == -1 ? new Vector2(-48, -24) : new Vector2(0, -24);
            m_player.ChildSwingHitBox.Width = 48;
            m_player.ChildSwingHitBox.Height = 55;
        }

        public override void Exit() {
            base.Exit();
            m_player.ChildSwingHitBox.Active = false;
        }

        public virtual AttackInstance DefineAttackInstance() {
            // Uses the first Damage entry; integer division halves it when the child is not in
            // TrueForm, so 7 becomes 3.
            int damage = ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_DefaultMelee).Damage[0];
            if (!m_player.Child.TrueForm) {
                damage /= 2;
            }
            // Knockback is (325 * direction, -250), so a left swing gives (-325, -250).
            return new PlayerAttackInstance(PlayerAttackName.MeleeDefault, PlayerAttackType.Melee, m_player.ChildSwingHitBox,
                damage , ChildStats.Child.ClassData.MeleeCritChance, new KnockBackAbsolute(m_swingDir * 325, -250));
        }

        public override void Update() {
            base.Update();

            if (m_player.OnGround) {
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            }
            else {
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);
            }

            // m_comboTimer is reset in Enter, so it holds the seconds elapsed since the swing
            // began.
            m_comboTimer += Time.DeltaTime;

            // With m_hitboxTime at 0.1, every frame in the first 0.1 seconds fires the same attack
            // again; later frames only deactivate the hitbox.
            if (m_comboTimer <= m_hitboxTime) {
                m_player.ChildSwingHitBox.Active = true;
                EventManager.FireEvent(new AttackEvent(EventType.PlayerAttackEvent, m_attack));
            }
            else {
                m_player.ChildSwingHitBox.Active = false;
            }

            if (m_player.PlayerInput.MeleePressed && m_player.HoldingChild) {
                m_comboPressed = true;
            }
        }

        public override State CheckStateChange() {
            // Outside these two end animations this override adds nothing and defers to the base
            // transitions.
            if (m_player.Sprite.CurrentAnimation == "childSwingDownEnd" || m_player.Sprite.CurrentAnimation == "childSwingUpEnd") {
                m_endLagTimer -= Time.DeltaTime;
                if (m_endLagTimer <= 0) {
                    if (m_player.OnGround) {
                        return m_player.GetState(PlayerStateName.Idle);
                    }
                    return m_player.GetState(PlayerStateName.FallingSlow);
                }
                if (m_player.OnGround) {
                    // During end lag a grounded player can cancel into a jump if there is room to
                    // stand.
                    if (m_player.PlayerInput.JumpPressed && m_player.CanStand) {
                        return m_player.GetState(PlayerStateName.JumpPrepare);
                    }
                }
            }

            return base.CheckStateChange();
        }
    }
}
