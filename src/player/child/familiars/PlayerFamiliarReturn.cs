/*
 * Shows an orb sprite tied to a player child. Init stores the child and primes the particle timer
 * at its 0.04 frequency. Update then calls FlyToChild on every frame while a child is set.
 */
using Dad;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars
{
    public partial class PlayerFamiliarReturn : GameObject
    {

        private float m_particleTimer;
        private float m_particleFrequency = 0.04f;
        private float m_flySpeed = 900;

        private PlayerChild m_child;
        Dad.components.Sprite m_sprite;

        public PlayerFamiliarReturn() : base()
        {
            m_sprite = new Dad.components.Sprite(Assets.GetTexture2D(TextureEnum.Particle_ExpOrb), new Rectangle());
            AddComponent(m_sprite);
        }

        public void Init(PlayerChild _child)
        {
            m_particleTimer = m_particleFrequency;
            m_child = _child;
        }

        public override void Update()
        {
            base.Update();

            // Before Init, or with a null child, the object only runs the base update.
            if(m_child != null)
            {
                FlyToChild();
            }
        }
    }
}
