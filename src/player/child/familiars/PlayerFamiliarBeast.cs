/*
 * Beast familiar: draws an animated sprite under the child's sprite and spins it to a random angle
 * every frame. Init sends it straight to the Spawning state. CanReturn always allows returning, so
 * it despawns on the first update after its timer fires, sending the return orb and going back to
 * its pool.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars.beast;
using DadQuest.src.player;
using DadQuest.src.enemies;

namespace DadQuest.src.player.child.familiars
{
    public class PlayerFamiliarBeast : PlayerFamiliar
    {
        //*============================
        // COMPONENTS
        //*============================
        private AnimatedSprite m_beastSprite;           // under the child, a fire and brimstone cast. used to create the animation

        //*============================
        // CONSTRUCTOR
        //*===========================
        public PlayerFamiliarBeast()
        {
            m_beastSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Child_Familiar_Beast), 96, 96);
            m_beastSprite.CenterOrigin();
            AddComponent(m_beastSprite);

            // Lifts the child sprite 42 units above the familiar's centre.
            m_childSprite.Offset = new Vector2(0, -27 - 15);

            m_stateMachine.AddState((int)PlayerFamiliarBeastStateName.Idle, new PlayerFamiliarBeastStateIdle(this));
            m_stateMachine.AddState((int)PlayerFamiliarBeastStateName.Spawning, new PlayerFamiliarBeastStateSpawning(this));
        }

        public override void Init(PlayerChild _child)
        {
            base.Init(_child);

            m_stateMachine.GotoState((int)PlayerFamiliarBeastStateName.Spawning);
        }

        public override void Update()
        {
            base.Update();

            // A fresh random angle from 0 to 2π each frame.
            m_beastSprite.Rotation = DadMath.RandomRange(0, (float)Math.PI * 2);
        }

        public override void Despawn()
        {
            base.Despawn();

            // Must match the pool name used by PlayerChildStateBeastThrow.
            PoolManager.Despawn("PlayerFamiliarBeast", this);
        }

        protected override bool CanReturn()
        {
            return true;
        }
    }
}
