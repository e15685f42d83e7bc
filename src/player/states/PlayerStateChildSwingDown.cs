/*
 * Two overhead child-swing states built on the shared PlayerStateChildSwing base, which owns the
 * end-lag timer, the combo flags and the swing direction they read and write. The power variant
 * plays the downward swing, defines a larger smash hitbox and knockback, and always finishes with
 * the large end lag. The plain down swing ends either with the small end lag or, if a combo press
 * was recorded, with a combo flag. That flag makes CheckStateChange hand over to ChildSwingUp,
 * which can hand back here, forming a down-up chain.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.player.states
{
    public class PlayerStateChildSwingPower : PlayerStateChildSwing
    {
        public PlayerStateChildSwingPower(Player _player) : base(_player, PlayerStateName.ChildSwingPower) { }

        public override void Enter() {
            base.Enter();


            m_player.Sprite.PlayAnimation("childSwingDown", true);
        }
        public override void Exit()
        {
            base.Exit();
            // Undoes any scale or origin change left on the child sprite, as the dash state does.
            m_player.Child.Sprite.Scale = Vector2.One;
            m_player.Child.Sprite.CenterOrigin();
        }

        public override void Update() {
            base.Update();
        }
        /// <summary>
        /// No clip-name check here, so every AnimationEnd call restarts childSwingDownEnd and
        /// resets the large end lag.
        /// </summary>
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            m_player.Sprite.PlayAnimation("childSwingDownEnd",false);
            m_endLagTimer = m_player.Stats.ChildSwingEndLagLarge;

        }
        /// <summary>
        /// Horizontal knockback follows the swing direction. Example: m_swingDir -1 gives (-425,
        /// -250).
        /// </summary>
        public override AttackInstance DefineAttackInstance()
        {
            return new PlayerAttackInstance(PlayerAttackName.MeleeSmash, PlayerAttackType.Melee,
                        m_player.ChildSwingHitBox, player.child.ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_SmashMelee).Damage[0],
            player.child.ChildStats.Child.ClassData.MeleeCritChance,
            new KnockBackAbsolute(m_swingDir*425, -250));
        }
        public override void DefineSwingHitBox()
        {
            // When swinging left, the offset of -58 places the 58-wide box entirely left of the
            // player, spanning -58 to 0. Otherwise it spans 0 to 58 on the right.
            m_player.ChildSwingHitBox.Offset = m_swingDir == -1 ? new Vector2(-58,-32) : new Vector2(0,-32);
            m_player.ChildSwingHitBox.Width = 58;
            m_player.ChildSwingHitBox.Height = 82;
        }
    }

    public class PlayerStateChildSwingDown : PlayerStateChildSwing
    {
        public PlayerStateChildSwingDown(Player _player) : base(_player, PlayerStateName.ChildSwingDown) { }

        public override void Enter() {
            base.Enter();


            m_player.Sprite.PlayAnimation("childSwingDown", true);
        }

        public override void Update() {
            base.Update();
        }
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            // Without a combo press the swing settles into the small end lag.
            if (!m_comboPressed)
            {
                m_player.Sprite.PlayAnimation("childSwingDownEnd",false);
                m_endLagTimer = m_player.Stats.ChildSwingEndLagSmall;

            }
            else
            {
                m_player.Sprite.PlayAnimation("childSwingDownEnd", false);
                // No end lag is set on this path; the flag alone sends CheckStateChange to
                // ChildSwingUp.
                m_comboSwing = true;
                
            }
        }
        public override State CheckStateChange()
        {
            
            // The second test also chains a combo press that arrives while the end clip is already
            // playing.
            if(m_comboSwing || (m_player.Sprite.CurrentAnimation == "childSwingDownEnd" && m_comboPressed))
            {
                return m_player.GetState(PlayerStateName.ChildSwingUp);
            }else
            return base.CheckStateChange();
        }
    }
}
