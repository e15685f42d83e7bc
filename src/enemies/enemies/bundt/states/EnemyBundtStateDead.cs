// The Bundt's death: it falls in its air pose and lies in its ground pose.
using DadQuest.src.components;
using DadQuest.src.enemies.states;

namespace DadQuest.src.enemies.enemies.bundt.states
{
    public class EnemyBundtStateDead : EnemyStateDead
    {
        public EnemyBundtStateDead(EnemyBundt _bundt) : base(_bundt)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_enemy.Sprite.PlayAnimation("die_air");
            m_enemy.Physics.Gravity = PhysicsBody.DefaultGravity;
        }

        public override void Update()
        {
            base.Update();
            if (m_enemy.OnGround)
            {
                m_enemy.Sprite.PlayAnimation("die_ground");
            }
        }
    }
}
