/*
 * A runner sent leftward at 600 units a second under the player's gravity. Coming within 400 units
 * of the player starts a passive "watch out" line above him. Once he is more than 500 units left
 * of the player, he ends the line if it is still running and goes back to the pool. His first
 * touch with the player fires one contact attack with a knock-down knockback.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.npc
{
    public class DesertDadRunNPC : BasicPhysicsObject
    {
        private bool m_hit;
        private AnchoredTextSequence m_sequence;

        protected override Sprite CreateSprite()
        {
            AnimatedSprite sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.NPC_DesertDad_Run), 64, 64, null);
            sprite.CenterOrigin();
            sprite.AddAnimation("run", new int[] { 0,1,2,3,4,5 }, 16, true);
            sprite.PlayAnimation("run", false);
            // Flipped to face left, the way he runs.
            sprite.Flippage =SpriteEffects.FlipHorizontally;

            return sprite;
        }

        protected override Collider CreateCollider()
        {
            m_collider = new HitBox(new Vector2(-32, -32), new Vector2(64, 64));
            return m_collider;
        }

        protected override Vector2 SetGravity()
        {
            // The leftward run of 600 is set here, with gravity taken from the player's stats.
            m_physicsBody.SetVelocity(new Vector2(-600, 0));
            return new Vector2(0, LevelManager.CurrentLevelScene.Player.Stats.GravityMag);
        }

        public override void Update()
        {
            base.Update();

            float deltaX = Position.X - PlayerManager.Player.Position.X;
            // deltaX is his X minus the player's, so it is also below 400 once he has passed the
            // player. For example, at -600 with no line yet this branch starts one, and on the
            // next frame the other branch ends it, so m_sequence is always set when that branch
            // reads it.
            if(deltaX < 400 && m_sequence == null)
            {
                m_sequence = new AnchoredTextSequence(new ConversationInfo(ConversationTextEnum.NPC_DesertDad_WatchOut, TextSequenceType.Regular, TextSequencePriorityType.Passive, true), this, new Vector2(0, - (Sprite.HalfHeight + 10)), true);
                Sequence.Start(m_sequence);
            }
            else if(deltaX < -500)
            {
                if(!m_sequence.Complete)
                {
                    m_sequence.StopTextSequence();
                }
                PoolManager.Destroy(this);
            }

            // m_hit limits this to one hit, even while he keeps overlapping the player.
            if(m_collider.Collide("player") != null && !m_hit)
            {
                EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, new EnemyAttackInstance(EnemyAttackName.None, EnemyAttackType.Contact, m_collider, 0, 0, new KnockBackKnockDown(50, -250, 0), null, false)));
                m_hit = true;
            }
        }

        public DesertDadRunNPC() : base(null, null) 
        {
             
        }
    }
}
