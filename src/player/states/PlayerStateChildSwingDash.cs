/*
 * Runs a short horizontal dash attack. On entry it steps the player forward one unit at a time
 * until a solid blocks the way, leaves a trail of particles, spawns a pooled attack collider over
 * the covered ground and launches the player with a capped impulse. Update eases the child
 * sprite's origin back to its centre, takes its scale from a tween and applies friction. When the
 * dash clip ends, AnimationEnd fills the end-lag timer, and CheckStateChange reads that to leave
 * for Idle or FallingSlow. Exit sets the child's scale and origin back directly, even if the tween
 * has not finished.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace DadQuest.src.player.states
{
    public class PlayerStateChildSwingDash : PlayerStateControlled
    {
        /// <summary>
        /// Set to 0 on Enter and to the full end lag when the dash clip ends; it is not counted
        /// down here, so it works as a done flag.
        /// </summary>
        float m_endLagTimer;
        TweenInstance<Vector2> m_scaleTween;
        public PlayerStateChildSwingDash(Player _player) : base(_player, PlayerStateName.ChildSwingDash) { }

        public override void Enter() {
            base.Enter();
            Vector2 startPos = m_player.Position;
            
            // Facing is -1 when the sprite is flipped horizontally and 1 otherwise; later offsets,
            // particles and impulse all take this sign.
            int facing = m_player.Sprite.Flippage == SpriteEffects.FlipHorizontally ? -1 : 1;

            Vector2 dashOffset = Vector2.Zero;
            // Each offset i*facing is tested from the start position. Each free offset adds one
            // unit, and the first blocked offset takes one unit back and stops. Example: distance
            // 5, facing 1, solid at offset 3: offsets 0, 1 and 2 are free (X=3), offset 3 is
            // blocked (X=2). If offset 0 already collides, the result is -facing.
            for(int i=0; i<m_player.Stats.ChildSwingDashDistance;i++) {
                if(m_player.HitBox.Collide(Vector2.UnitX * i * facing, "solid") == null)
                {
                    dashOffset.X += facing;
                }
                else
                {
                    dashOffset.X -= facing;
                    break;
                }
            }
            m_player.Position += dashOffset;

            

            m_player.Sprite.PlayAnimation("childSwingDash", false);

            m_endLagTimer = 0;
            // Tweens the child's scale from its current value to one, linearly, over the end-lag
            // duration.
            m_scaleTween = new TweenInstance<Vector2>(m_player.Child.Sprite.Scale, Vector2.One, m_player.Stats.ChildSwingDashEndLag, Ease.Linear);
            Tween.StartVector2(m_scaleTween, 0);

            


            // Eight particles spread over the dash plus 32 units ahead, one step being (delta.X +
            // facing*32)/8. Example: delta.X=96, facing 1 gives a step of 16, so particles sit at
            // +0 to +112. Alpha rises from 64 by 30 per particle, and frames run 60 to 64, the
            // last four all using 64.
            Vector2 delta = (m_player.Position - startPos);
            int amount = 8;
            for(int i=0;i<amount; i++)
            {
                ((AnimatedParticle)m_player.ParticleEmitter.Emit("dashSwing", startPos + Vector2.UnitX * i * ((delta.X + facing * 32) / amount), new AnimatedParticleInitInfo(0.4f, 0, true,false) { Flippage = m_player.Sprite.Flippage, StartColor = new Color(Color.White,64 + i * 30) })).SetFrame(60 + Math.Min(4, i));


            }



            // Picks the collider's left edge. A rightward move keeps startPos, otherwise it uses
            // the end position minus 32. With a width of |delta.X|+32, the box covers the whole
            // path plus 32 units on the leading side.
            Vector2 pos = startPos.X < m_player.Position.X ? startPos : m_player.Position - Vector2.UnitX * 32;

            AttackCollider ac = PoolManager.Spawn<AttackCollider>("AttackCollider", pos);
            // Damage is the first entry of the dash-attack ability's damage list. Knockback is a
            // fixed (0, -600) whatever the facing.
            AttackInstance attack = new PlayerAttackInstance(PlayerAttackName.MeleeDash, PlayerAttackType.Melee, ac.Collider,
                player.child.ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_DashAttack).Damage[0],
                player.child.ChildStats.Child.ClassData.MeleeCritChance, new KnockBackAbsolute(0, -600));

            ac.Init(EventType.PlayerAttackEvent, attack,new HitBox(new Vector2(0, -32), new Vector2(Math.Abs(delta.X)+32,64)), 0.05f);
            Console.WriteLine("Pos: " + pos.ToString() + " Size: " + ac.Collider.Size.ToString());

            //launch
            float impulse = m_player.OnGround ? m_player.Stats.ChildSwingImpulseRunning : m_player.Stats.ChildSwingImpulseAir;
            // The dash speed cap is 1.5 times the normal ground or air speed. A facing value of
            // neither sign applies no impulse.
            float runSpeed = m_player.OnGround ? m_player.Stats.RunSpeed*1.5f : m_player.Stats.AirSpeedX*1.5f;
            if(facing == -1)
            {
                
                m_player.Physics.ApplyImpulseUntil(Axis2D.X, -impulse, -runSpeed);
            }else if(facing==1)
            {
                
                m_player.Physics.ApplyImpulseUntil(Axis2D.X, impulse, runSpeed);
            }
        }
        /// <summary>
        /// Only the end of childSwingDash fills the timer; other clip endings leave it unchanged.
        /// </summary>
        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if(_anim=="childSwingDash")
            {
                m_endLagTimer = m_player.Stats.ChildSwingDashEndLag;
            }
        }

        /// <summary>
        /// The lerp factor 10*DeltaTime closes about a sixth of the origin gap per frame at 60
        /// frames per second.
        /// </summary>
        public override void Update() {
            base.Update();

            //return child to pos
            m_player.Child.Sprite.Origin = Vector2.Lerp(m_player.Child.Sprite.Origin, 
                new Vector2(m_player.Child.Sprite.Width / 2f, m_player.Child.Sprite.Height / 2f), 10 * Time.DeltaTime);
            m_player.Child.Sprite.Scale = m_scaleTween.Value;



            if (m_player.OnGround)
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            else
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);
        }
        public override void Exit()
        {
            base.Exit();
            m_player.Child.Sprite.Scale = Vector2.One;
            m_player.Child.Sprite.CenterOrigin();
        }
        /// <summary>
        /// The timer only reaches the end lag through AnimationEnd, so the state lasts exactly as
        /// long as the dash clip.
        /// </summary>
        public override State CheckStateChange()
        {
            if(m_endLagTimer >= m_player.Stats.ChildSwingDashEndLag)
            {
                if (m_player.OnGround)
                    return m_player.GetState(PlayerStateName.Idle);
                else
                    return m_player.GetState(PlayerStateName.FallingSlow);
            }
            else
            return base.CheckStateChange();
        }

        
        
    }
}
