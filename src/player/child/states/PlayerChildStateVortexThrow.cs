/*
 * Thrown state for the vortex throw. Enter spawns a pooled vortex at the child and binds it, so it
 * follows the child while Idle. Throw collisions fire an ordinary throw attack with the class's
 * throw damage and bounce the child off walls. Exit tells the vortex to explode, after which it
 * pulls enemies, deals its own damage and despawns through its timer.
 */
#region using

using DadQuest.src.player.attack;

using Dad;

using Events = DadQuest.src.events;

#endregion  // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child vortex throw mechanic state
    /// </summary>
    public class PlayerChildStateVortexThrow : PlayerChildStateThrown
    {
        private PlayerChildVortex m_vortex;

        public PlayerChildStateVortexThrow(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.VortexThrow)
        {
        }

        public override void Enter()
        {
            base.Enter();

            // spawn vortex
            m_vortex = PoolManager.Spawn<PlayerChildVortex>("PlayerChild", m_child.Position);
            // Init must follow Spawn because a pooled vortex may still hold the state and scale
            // from an earlier throw.
            m_vortex.Init(m_child);
        }

        public override void HandleThrowCollision(Collision _hit)
        {
            base.HandleThrowCollision(_hit);

            // Child will deal damage but the vortex attack is dealt on explosion
            // Attack!
            AttackInstance attack = new PlayerAttackInstance(
                PlayerAttackName.ThrowVortex,
                PlayerAttackType.Throw,
                m_child.HitBox,
                ChildStats.Child.ClassData.ThrowDamage,
                ChildStats.Child.ClassData.ThrowCritChance,
                new KnockBackAbsolute(m_child.Physics.Velocity.X * 0.25f, -200f));

            Events.AttackEvent attackEvent = new Events.AttackEvent(Events.EventType.PlayerAttackEvent, attack);
            EventManager.FireEvent(attackEvent);

            // Bounce off of wall
            m_child.Physics.Velocity = new Microsoft.Xna.Framework.Vector2(-m_child.Physics.Velocity.X * ChildStats.Child.MoveStats.BounceFactor, m_child.Physics.Velocity.Y);
        }

        public override void Exit()
        {
            // Explode runs on every exit, whichever state comes next, so the vortex goes off
            // wherever the child is when the throw ends.
            base.Exit();

            // Fire the vortex and let it go
            m_vortex.Explode();
        }
    }
}
