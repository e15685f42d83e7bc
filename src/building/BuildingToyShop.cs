/*
 * A toy shop building that is entered by handing it a child rather than through a door. It accepts
 * any child and then switches to a toy shop scene with a fade to white.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.src.scenes;
using DadQuest.src.player.child;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.components;

namespace DadQuest.src.building
{
    public class BuildingToyShop : WindowBuilding
    {
        private ToyShopData m_shopData;

        public BuildingToyShop() : base(new Sprite(Assets.GetTexture2D(TextureEnum.Building_ToyShop), new Rectangle()),
                                        new Vector2(148, 234), new Rectangle(40, 158, 9, 49), new Rectangle(276, 158, 9, 49))
        {
            
        }

        public void Init(ToyShopData _data)
        {
            m_shopData = _data;
        }

        /// <summary>
        /// Returning true means every child offered is accepted, whatever its state.
        /// </summary>
        public override bool ChildAcceptCheck(PlayerChild _child)
        {
            return true;
        }

        public override void AcceptChild(PlayerChild _child)
        {
            base.AcceptChild(_child);

            // m_dumpSide comes from the base class and is passed on to the scene with the shop
            // data.
            LevelManager.GotoNonLevelSceneTransition(new ToyShopScene(m_shopData, m_dumpSide), TransitionEffect.FadeToWhite, 0.2f, true);
        }
    }
}
