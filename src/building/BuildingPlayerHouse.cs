/*
 * The player's house. Its door hit box backs an interact box that sends the player to the spot
 * tagged FrontDoor in the DadHouse region, with a fade to black of 0.5. A marker sprite floats
 * above the door and is shown only on frames when the player hovers the interact box.
 */
using Dad.components;
using Dad;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.building
{
    public class BuildingPlayerHouse : Building
    {
        HitBox m_doorHitBox;
        PlayerInteractBox m_interactBox;
        Sprite m_interactionIndicator;

        public BuildingPlayerHouse()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Building_PlayerHouse));
            m_sprite.Origin = new Microsoft.Xna.Framework.Vector2(100, 165);
            AddComponent(m_sprite);

            m_doorHitBox = new HitBox(new Microsoft.Xna.Framework.Vector2(-40, -72), new Microsoft.Xna.Framework.Vector2(36, 72));
            AddComponent(m_doorHitBox);

            m_interactBox = new components.PlayerInteractBox(m_doorHitBox, new Interaction(this, EnterHouse));
            AddComponent(m_interactBox);

            m_interactionIndicator = new Sprite(Assets.GetTexture2D(TextureEnum.InteractMarker));
            // Centres the marker horizontally over the door box and raises it half the marker's
            // height plus 4 above the box top, so once CenterOrigin makes this offset the marker's
            // centre, its bottom edge sits 4 above the door.
            m_interactionIndicator.Offset = new Vector2(m_doorHitBox.Offset.X + m_doorHitBox.Width / 2, m_doorHitBox.Bounds.Top - m_interactionIndicator.Height / 2f - 4);
            
            m_interactionIndicator.CenterOrigin();

            AddComponent(m_interactionIndicator);
        }

        public override void  Update()
        {
 	        base.Update();

            // Visibility is reset on every update, so the marker hides on the first frame the
            // player no longer hovers.
            m_interactionIndicator.Visible = m_interactBox.PlayerHover();
        }

        public void EnterHouse()
        {
            LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.DadHouse, "FrontDoor", TransitionEffect.FadeToBlack, 0.5f);
        }
    }
}
