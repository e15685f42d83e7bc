/*
 * Walks the child back toward the player along X. While it is on the ground and moving, it hops
 * again on every frame, and the hop height is chosen from what lies 32 units ahead. Each hop turns
 * the sprite to face the player and plays a footstep if the child is on screen.
 */
using System;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using Dad;
using DadQuest.src.player;
using DadQuest.src.objects;
using DadQuest.Data;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateReturning : PlayerChildStateControlled
    {
        public PlayerChildStateReturning(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.Returning)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_child.Sprite.Rotation = 0;
        }

        public override void Update()
        {
            base.Update();

            if (m_child.Player != null)
            {
                // Only the sign is kept: -1, 0 or 1 gives the direction to the player.
                Int32 returnDir = Math.Sign(m_child.Player.Position.X - m_child.Position.X);

                // The child accelerates toward the walk speed in returnDir's direction. When
                // returnDir is 0, both the force and the target are zero.
                m_child.Physics.ApplyForceUntil(Axis2D.X, returnDir * ChildStats.Child.MoveStats.DefaultWalkAccel, returnDir * ChildStats.Child.MoveStats.DefaultWalkSpeed, 0.0001f);
                // Every grounded frame with some X speed starts a new hop, so the child moves in a
                // series of bounces.
                if (m_child.Physics.OnGround && Math.Abs(m_child.Physics.Velocity.X) > 0)
                {
                    float hopSpeed = ChildStats.Child.MoveStats.DefaultHopSpeed;
                    // The probe looks 32 units ahead. If that spot and the one 32 units up are
                    // both blocked, the child takes a full jump. If only the lower spot is
                    // blocked, it takes a short hop. If the way is clear, it uses the normal hop
                    // speed.
                    if (m_child.HitBox.Collide(Vector2.UnitX * returnDir * 32, m_child.Physics.SolidLayer) != null)
                    {
                        if(m_child.HitBox.Collide(new Vector2(returnDir * 32, 0-32), m_child.Physics.SolidLayer) != null)
                            hopSpeed = ChildStats.Child.MoveStats.DefaultJumpSpeed;
                        else
                            hopSpeed = ChildStats.Child.MoveStats.DefaultShortHopSpeed;
                    }

                    // Y velocity is cleared first, so the hop height does not depend on the
                    // vertical speed left from before.
                    m_child.Physics.ZeroVelocityAxis(Axis2D.Y);
                    m_child.Physics.ApplyImpulse(Axis2D.Y, 0 - hopSpeed);
                    m_child.Sprite.Flippage = (m_child.Player.Position.X < m_child.Position.X) ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
                    if(m_child.OnScreen())
                        Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3), 0.1f);
                }
            }
        }
    }
}
