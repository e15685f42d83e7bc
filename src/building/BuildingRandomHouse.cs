/*
 * A plain suburb house with no interaction; its origin sits at the bottom centre of the sprite, so
 * its position marks where it stands on the ground.
 */
using Dad.components;
using Dad;

namespace DadQuest.src.building
{
    public class BuildingRandomHouse : Building
    {
        public BuildingRandomHouse()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Building_SuburbHouse0));
            m_sprite.Origin = new Microsoft.Xna.Framework.Vector2(m_sprite.Width / 2f, m_sprite.Height);
            AddComponent(m_sprite);
        }
    }
}
