/*
 * A building the player can enter to reach the orphanage. The constructor adds the sprite, then a
 * door hit box, then an interact box over that hit box which calls EnterOrphanage. That method
 * switches to a new orphanage scene behind a fade to black of 0.75.
 */
using Dad.components;
using Dad;
using DadQuest.src.scenes;
using DadQuest.src.components;

namespace DadQuest.src.building
{
    public class BuildingOrphanage : Building
    {
        HitBox m_doorHitBox;
        PlayerInteractBox m_interactBox;

        public BuildingOrphanage()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Building_Orphanage));
            m_sprite.Origin = new Microsoft.Xna.Framework.Vector2(128, 400);
            AddComponent(m_sprite);

            m_doorHitBox = new HitBox(new Microsoft.Xna.Framework.Vector2(-63, -70), new Microsoft.Xna.Framework.Vector2(48, 70));
            AddComponent(m_doorHitBox);

            // The interact box is built on the door hit box, so its interaction area is the door
            // area.
            m_interactBox = new components.PlayerInteractBox(m_doorHitBox, new player.Interaction(this, EnterOrphanage));
            AddComponent(m_interactBox);
        }

        public void EnterOrphanage()
        {
            SceneManager.GotoSceneTransition(new OrphanageScene(), TransitionEffect.FadeToBlack, 0.75f);
        }

        public override void  Update()
        {
 	        base.Update();
        }
    }
}
