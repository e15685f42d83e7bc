// The bounce roller: it sits until the player comes near, then curls up and rolls at them in
// bounds.
using System;
using Dad;
using Dad.components;
using DadQuest.src.enemies.enemies.bounceroller.states;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.bounceroller
{
    /// <summary>
    /// A walker under FallGravity. When the player is within AttackRange it winds up facing them,
    /// rolls that way for RollTime (leaping at BounceSpeed each time it lands and hurting the
    /// player it touches), then slows to a stop and sits again. Its numbers come from
    /// BounceRollerAI.JSON.
    /// </summary>
    public class EnemyBounceRoller : Enemy
    {
        /// <summary>Shared by every roller; loaded by the first one built.</summary>
        public static EnemyBounceRollerStats MoveStats;

        public EnemyBounceRoller() : base(null)
        {
            if (MoveStats == null)
            {
                LoadMoveStats();
            }

            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_BounceRoller_Sheet), 48, 48, AnimationEnd);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            KnockBackScale = new Vector2(0.6f, 0.4f);
            m_hitbox.Reset(-16, -16, 32, 40);

            m_physics.Gravity = MoveStats.FallGravity;

            m_sprite.AddAnimation("idle", new int[] { 0, 1 }, 4, true);
            m_sprite.AddAnimation("startRoll", new int[] { 2, 3, 4 }, 12, false);
            m_sprite.AddAnimation("roll", new int[] { 5, 6, 7, 8 }, 16, true);
            m_sprite.AddAnimation("endRoll", new int[] { 4, 3, 2 }, 12, false);
            m_sprite.PlayAnimation("idle");

            m_stateMachine.AddState((int)EnemyBounceRollerStateName.Idle, DefaultState = new EnemyBounceRollerStateIdle(this));
            m_stateMachine.AddState((int)EnemyBounceRollerStateName.StartRoll, new EnemyBounceRollerStateStartRoll(this));
            m_stateMachine.AddState((int)EnemyBounceRollerStateName.Roll, new EnemyBounceRollerStateRoll(this));
            m_stateMachine.AddState((int)EnemyBounceRollerStateName.EndRoll, new EnemyBounceRollerStateEndRoll(this));
            m_stateMachine.GotoState((int)EnemyBounceRollerStateName.Idle);
        }

        internal static void LoadMoveStats()
        {
            MoveStats = DadGame.LoadFromJSON<EnemyBounceRollerStats>("Content\\Assets\\json\\/enemies/AI/BounceRollerAI.JSON");
            if (MoveStats == null)
            {
                throw new Exception("Enemy BounceRoller Move Stats failed to load");
            }
        }

        public EnemyState GetState(EnemyBounceRollerStateName _name)
        {
            return GetState((int)_name);
        }

        public override void Update()
        {
            base.Update();

            if (OnGround)
            {
                Physics.ApplyFriction(Axis2D.X, MoveStats.FrictionGround);
            }
        }
    }
}
