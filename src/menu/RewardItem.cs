/*
 * A selectable card for one trials tower reward, centred on its position. It has a 100x100
 * bordered back box, a click listener covering the same square, and an icon chosen by reward type
 * and shown at double scale. SetSelected switches the card between a bright 102x102 look and a
 * dimmed 90x90 one. It re-centres the box after each resize, while the click area stays 100x100.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.src.components;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.menu
{
    public class RewardItem : DQGameObject
    {
        private BorderBox m_backBox;
        private Sprite m_itemSprite;
        private MouseClickListener m_clickListener;
        private TrialsTowerReward m_reward;

        public TrialsTowerReward Reward
        {
            get
            {
                return m_reward;
            }
        }
        public MouseClickListener MouseClick
        {
            get
            {
                return m_clickListener;
            }
        }

        public RewardItem(TrialsTowerReward trialsTowerReward) : base()
        {
            m_reward = trialsTowerReward;
            Vector2 backBoxSize = new Vector2(100, 100);
            m_backBox = new BorderBox(backBoxSize.ToPoint(), Assets.GetTexture2D(TextureEnum.Border_Round_16x16), new Point(16, 16));
            // Offsetting by half the size, (-50,-50), centres the box on the card's position.
            m_backBox.Offset = -backBoxSize / 2;

            AddComponent(m_backBox);

            // The click area is fixed here and is not changed when SetSelected resizes the box.
            m_clickListener = new MouseClickListener(-backBoxSize / 2, backBoxSize);

            AddComponent(m_clickListener);

            Init(trialsTowerReward);
        }

        public void Init(TrialsTowerReward trialsTowerReward)
        {
            // The icon is picked from m_reward.Type, set in the constructor. Only these three
            // types assign m_itemSprite, and SetSelected later sets its colour.
            switch (m_reward.Type)
            {
                case TowerRewardType.ChildAbility:
                    m_itemSprite = new Sprite(Assets.GetTexture2D(TextureEnum.Child_Fem_0));
                    m_itemSprite.CenterOrigin();
                    m_itemSprite.Scale = Vector2.One * 2;
                    break;
                case TowerRewardType.HeartPiece:
                    // Only the 24x24 region starting at x 24 of this texture is shown, doubled to
                    // 48x48.
                    m_itemSprite = new Sprite(Assets.GetTexture2D(TextureEnum.HUD_Heart_Small), new Rectangle(24, 0, 24, 24));
                    m_itemSprite.CenterOrigin();
                    m_itemSprite.Scale = Vector2.One * 2;
                    break;
                case TowerRewardType.Toy:
                    // Only the top-left 32x32 region is shown, doubled to 64x64.
                    m_itemSprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_Chest), new Rectangle(0, 0, 32, 32));
                    m_itemSprite.CenterOrigin();
                    m_itemSprite.Scale = Vector2.One * 2;
                    break;
            }

            AddComponent(m_itemSprite);
        }

        public void SetSelected(bool _selected)
        {
            if (_selected)
            {
                m_backBox.Color = Color.White;
                m_backBox.Size = new Point(102, 102);
                // The offset is recomputed from the new size to keep the box centred: 102 gives
                // (-51,-51) and 90 gives (-45,-45).
                m_backBox.Offset = -m_backBox.Size.ToVector2() / 2;
                m_itemSprite.Color = Color.White;
            }
            else
            {
                // Unselected cards tint both the box and the icon slate grey and shrink the box,
                // so the selected card stands out by size and brightness.
                Color color = Color.SlateGray;
                m_backBox.Color = color;
                m_backBox.Size = new Point(90, 90);
                m_backBox.Offset = -m_backBox.Size.ToVector2() / 2;
                m_itemSprite.Color = color;
            }
        }
    }
}
