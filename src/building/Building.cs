/*
 * Base game object for buildings; it holds a sprite that subclasses create and register, exposes
 * that sprite read-only, and passes null to both base constructor arguments.
 */
using Microsoft.Xna.Framework;
using Dad.components;
using Dad;

namespace DadQuest.src.building
{
    public class Building : DQGameObject
    {
        protected Sprite m_sprite;
        public Sprite Sprite { get { return m_sprite; } }

        public Building() : base(null, null) { }

        public override void Added()
        {
 	        base.Added();
        }
    }
}
