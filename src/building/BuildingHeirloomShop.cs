/*
 * Places a heirloom shop building in the level. The player enters through an interactive door,
 * which fades to black and opens a separate shop scene built from the data given to Init.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.src.scenes;
using DadQuest.src.player.child;
using DadQuest.src.components;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;

namespace DadQuest.src.building
{
    public class BuildingHeirloomShop : WindowBuilding
    {
        private PlayerInteractBox m_interactBox;
        private HitBox m_doorHitBox;

        private HeirloomShopData m_shopData;

        public BuildingHeirloomShop() : base(new Sprite(Assets.GetTexture2D(TextureEnum.Building_HeirloomShop), new Rectangle()),
                                        new Vector2(128, 212), new Rectangle(30, 125, 8, 40), new Rectangle(228, 125, 8, 40))
        {
            // The door hit box is 48 by 80 and offset left of and above the building origin. The
            // interact box below uses it as the zone where the player can trigger EnterShop.
            m_doorHitBox = new HitBox(new Vector2(-16, -80), new Vector2(48, 80));
            AddComponent(m_doorHitBox);

            m_interactBox = new PlayerInteractBox(m_doorHitBox, new Interaction(this, EnterShop));
            AddComponent(m_interactBox);
        }

        public void Init(HeirloomShopData _data)
        {
            m_shopData = _data;
        }

        public void EnterShop()
        {
            // The scene receives whatever m_shopData holds at this moment, so Init has to run
            // before the player can enter.
            LevelManager.GotoNonLevelSceneTransition(new HeirloomShopScene(m_shopData), TransitionEffect.FadeToBlack, 0.3f, true);
        }
    }
}
