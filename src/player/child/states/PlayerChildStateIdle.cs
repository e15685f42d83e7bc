/*
 * Keeps the child idle: it clears rotation, sets idle gravity and, while TrueForm holds, makes the
 * child hop at random intervals of 0.25 to 1.25 s while facing the player. When ReturnBehavior is
 * above zero and the child is on the ground in TrueForm, it switches to Returning; otherwise the
 * base decides.
 */
using Dad;
using Dad.components;
using DadQuest.Data;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateIdle : PlayerChildStateControlled
    {
        float m_hopTimer;

        public PlayerChildStateIdle(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.Idle)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_child.Sprite.Rotation = 0;
            m_child.Physics.Gravity = Microsoft.Xna.Framework.Vector2.UnitY * ChildStats.Child.MoveStats.DefaultIdleGravity;
            m_hopTimer = DadMath.RandomRange(0.25f, 1.25f);
        }

        public override void Update()
        {
            base.Update();
            // The timer is set again as soon as it runs out, so after Enter it stays positive and
            // hops keep repeating.
            if (m_hopTimer > 0)
            {
                m_hopTimer -= Time.DeltaTime;

                if (m_hopTimer <= 0)
                {
                    m_hopTimer = DadMath.RandomRange(0.25f, 1.25f);
                    if (m_child.TrueForm)
                    {
                        // Negative Y points up here because gravity is positive. The footstep only
                        // plays when the child is on the ground and on screen.
                        m_child.Physics.ApplyImpulse(Axis2D.Y, 0 - 200.0f);
                        if (m_child.Physics.OnGround && m_child.OnScreen())
                        {
                            Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3), 0.1f);
                        }

                        if (m_child.Player != null)
                        {
                            // The sprite is flipped when the player is to the child's left.
                            m_child.Sprite.Flippage = (m_child.Player.Position.X < m_child.Position.X) ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
                        }
                    }
                }
            }
        }

        public override State CheckStateChange()
        {
            if (ChildStats.Child.ReturnBehavior > 0 && m_child.Physics.OnGround && m_child.TrueForm)
                return m_child.GetState(PlayerChildStateName.Returning);

            return base.CheckStateChange();
        }

        
    }
}
