/*
 * A university building whose door interaction sends the player to the spot tagged UniversityExit
 * with a fade to black of 0.5. The constructor adds the sprite, the door hit box and an interact
 * box built on that hit box, in that order.
 */
using Dad.components;
using Dad;
using DadQuest.src.components;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.building
{
    public class BuildingUniversity : Building
    {
        HitBox m_doorHitBox;
        PlayerInteractBox m_interactBox;

        public BuildingUniversity()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Building_University));
            m_sprite.Origin = new Microsoft.Xna.Framework.Vector2(384, 308);
            AddComponent(m_sprite);

            m_doorHitBox = new HitBox(new Microsoft.Xna.Framework.Vector2(-24, -72), new Microsoft.Xna.Framework.Vector2(48, 72));
            AddComponent(m_doorHitBox);

            m_interactBox = new PlayerInteractBox(m_doorHitBox, new Interaction(this, EnterUniversity));
            AddComponent(m_interactBox);
        }

        public void EnterUniversity()
        {
            // The target region is whichever one is current, not a fixed one, so the current
            // region must contain an UniversityExit tag.
            LevelManager.GotoLevelRegionTransitionWithTag(LevelManager.CurrentRegion.Region, "UniversityExit", TransitionEffect.FadeToBlack, 0.5f);
        }
    }
}
