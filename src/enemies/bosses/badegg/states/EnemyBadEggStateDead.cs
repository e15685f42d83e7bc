/*
 * Dead state for the bad egg boss, built on the generic dead state rather than EnemyBadEggState,
 * so it gets no friction or contact attack from that class; it plays the dead animation under full
 * fall gravity and holds frame 23 once on the ground.
 */
using Dad;
using Dad.components;
using DadQuest.src.player.attack;

namespace DadQuest.src.enemies.bosses.badegg.states
{
    public class EnemyBadEggStateDead : DadQuest.src.enemies.states.EnemyStateDead
    {
        public EnemyBadEggStateDead(EnemyBadEgg _eggman) : base(_eggman) { }

        public override void Enter()
        {
            base.Enter();

            m_enemy.Sprite.PlayAnimation("dead", false);
            m_enemy.Physics.Gravity = EnemyBadEgg.MoveStats.FallGravity;
        }

        public override void Update()
        {
            base.Update();

            if (m_enemy.OnGround)
            {
                m_enemy.Sprite.SetFrame(23);
            }
        }
    }
}
