// The Bundt's reaction to a hit: it plays its hit frames and drops under gravity.
using DadQuest.src.components;
using DadQuest.src.enemies.states;

namespace DadQuest.src.enemies.enemies.bundt.states
{
    public class EnemyBundtStateHit : EnemyStateHit
    {
        public EnemyBundtStateHit(EnemyBundt _bundt) : base(_bundt)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_enemy.Sprite.PlayAnimation("hit", true);
            m_enemy.Physics.Gravity = PhysicsBody.DefaultGravity;
        }
    }
}
