/*
 * Flex move. On entry it gives an airborne player a minimum upward speed, throws any held object
 * upward and fires one stun attack over the player's hitbox through the event manager. Update
 * applies ground or air friction. The end of the flex clip sets m_exit, and CheckStateChange then
 * picks Idle or FallingSlow by ground contact.
 */
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateFlex : PlayerStateControlled
    {
        /// <summary>
        /// Reset on every Enter, so a new flex always waits for its own clip to end.
        /// </summary>
        bool m_exit;

        public PlayerStateFlex(Player _player) : base(_player, PlayerStateName.Flex) { }

        public override void Enter() {
            base.Enter();

            m_exit = false;

            

            // Up is negative Y here. Only in the air, a slower rise or any fall is raised to -300.
            // Example: -100 becomes -300, while -500 is kept.
            if (m_player.Physics.Velocity.Y > -300 && !m_player.OnGround)
            {
                m_player.Physics.SetVelocityAxis(Axis2D.Y, -300);
            }
            m_player.Sprite.PlayAnimation("flex", true);
            // The held object keeps the player's horizontal velocity and gets -450 vertically.
            m_player.ObjectHolder.ReleaseHeld(new Vector2(m_player.Physics.Velocity.X, -450));


            // Damage 15, crit chance 0, upward knockback with a random sideways part between -100
            // and 100, plus a stun effect. The attack is fired once on entry, not every frame.
            AttackInstance attack = new PlayerAttackInstance(PlayerAttackName.Flex, PlayerAttackType.Special,
                m_player.HitBox, 15, 0,
                new KnockBackAbsolute(DadMath.RandomRange(-100, 100), -900), new AttackEffectTimed(AttackEffectType.Stun, 1));
            EventManager.FireEvent(new AttackEvent(EventType.PlayerAttackEvent, attack));

        }

        public override void Update() {
            base.Update();



            if (m_player.OnGround)
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            else
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);
        }
        public override void AnimationEnd(string _anim) {
            base.AnimationEnd(_anim);
            if (_anim == "flex")
                m_exit = true;
        }

        public override State CheckStateChange()
        {
            if(m_exit)
            {
                if (m_player.OnGround)
                    return m_player.GetState(PlayerStateName.Idle);
                else return
                        m_player.GetState(PlayerStateName.FallingSlow);
            }
            return base.CheckStateChange();
        }
    }

}
