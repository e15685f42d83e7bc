/*
 * Toad familiar: a 128x96 animated body with the child riding on top and a separate shield object
 * that follows it. The constructor sizes the hitbox to the sprite and gives it strong gravity.
 * When added to a scene, it rises out of any overlapping solid and then adds the shield one layer
 * further back. Update snaps the shield to the toad each frame, and Despawn removes the shield
 * along with the toad. CanReturn always allows returning.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars.toad;
using DadQuest.src.player;

namespace DadQuest.src.player.child.familiars
{
    public class PlayerFamiliarToad : PlayerFamiliar
    {
        //*============================
        // COMPONENTS
        //*============================
        private AnimatedSprite m_toadSprite;  // toaf form!
        private PlayerFamiliarToadShield m_shield;  // this is where the player actually stands

        public PlayerFamiliarToadShield Shield
        {
            get { return m_shield; }
        }

        //*============================
        // CONSTRUCTOR
        //*===========================
        public PlayerFamiliarToad()
        {
            m_toadSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Child_Familiar_Toad), 128, 96);
            m_toadSprite.CenterOrigin();
            AddComponent(m_toadSprite);

            // Centres the hitbox on the sprite, giving (-64, -48, 128, 96).
            m_hitBox.Reset(-m_toadSprite.Width / 2f, -m_toadSprite.Height / 2f, m_toadSprite.Width, m_toadSprite.Height);

            m_childSprite.Offset = new Vector2(0, -24);

            // Tilts the child back by π/8, which is 22.5°.
            m_childSprite.Rotation = -(float)(Math.PI / 8);

            m_stateMachine.AddState((int)PlayerFamiliarToadStateName.Spawning, new PlayerFamiliarToadStateSpawning(this));
            m_stateMachine.AddState((int)PlayerFamiliarToadStateName.Idle, new PlayerFamiliarToadStateIdle(this));

            m_shield = new PlayerFamiliarToadShield();

            m_physics.Gravity = Vector2.UnitY * 2400;

            // With this layer, the shield added in Added lands on layer -1 unless RenderLayer
            // changes first.
            RenderLayer = 1;
        }

        public override void Update()
        {
            base.Update();

            // The shield follows after the base update, matching the toad's position for this
            // frame.
            m_shield.Position = Position;
        }

        public override void Added()
        {
            base.Added();

            // check if this thing got spawned into a wall, and if it did push it out

            Collision _hit = m_hitBox.Collide("solid");
            // Same one-unit upward push as the bird, repeated until the hitbox clears all solids.
            while (_hit != null)
            {
                m_position.Y--;
                _hit = m_hitBox.Collide("solid");
            }

            // add the shield

            m_shield.RenderLayer = RenderLayer - 2;

            // The shield is added only after the push-out, so it starts at the corrected position.
            Scene.AddGameObject(m_shield, Position);
        }

        public override void Init(PlayerChild _child)
        {
            base.Init(_child);

            m_stateMachine.GotoState((int)PlayerFamiliarToadStateName.Spawning);
        }

        public override void Despawn()
        {
            base.Despawn();

            PoolManager.Despawn("PlayerFamiliarToad", this);
            // The shield is not pooled, so it is taken out of the scene explicitly here.
            Scene.RemoveGameObject(m_shield);
        }

        protected override bool CanReturn()
        {
            return true;
        }
    }
}
