// ToyShopScene's other half: buying a toy, which flies into the passing child.
using Dad.tween;
using DadQuest.src.inventory;
using DadQuest.src.menu;
using DadQuest.src.player;
using DadQuest.Data;
using Microsoft.Xna.Framework;

namespace DadQuest.src.scenes
{
    public partial class ToyShopScene
    {
        private const float EquipTime = 0.4f;

        /// <summary>
        /// Buys the toy at the index for the top of its price range: the gravel is paid, the slot
        /// is sold out for good, and the toy is equipped on the child (or put in the toy bag when
        /// no slot is free) as it flies into the child, shrinking. A sold-out slot does nothing;
        /// short of gravel, nothing is bought (FailedToBuy).
        /// </summary>
        private void ConfirmItem(int _index)
        {
            ShopItem item = m_items[_index];
            if (item.ItemData == null)
            {
                return;
            }
            if (DadStats.Dad.Gravel < item.ItemData.PriceRange.Y)
            {
                Audio.PlaySound(SfxEnum.UI_ItemFail, 0.4f);
                FailedToBuy(item);
                return;
            }

            ToyData toy = (ToyData)item.ItemData;
            DadStats.Dad.Gravel -= (int)toy.PriceRange.Y;
            m_playerGravel.Gravel = DadStats.Dad.Gravel;
            m_toyShopData.Toys[_index] = null;
            Inventory.TryEquipToy(toy);
            Audio.PlaySound(SfxEnum.UI_ConfirmBig, 0.4f);

            // Equipping moves the item the selection points at.
            if (_index != m_selectIndex)
            {
                SetSelectIndex(_index);
            }
            m_menuState = MenuState.Equipping;

            m_equipTween = new TweenInstance<Vector2>(item.Position, m_child.Position, EquipTime, Ease.QuadOut);
            m_equipTween.OnEnd += M_equipTween_OnEnd;
            Tween.StartVector2(m_equipTween, 0f);
            m_equipScaleTween = new TweenInstance<Vector2>(item.ToySprite.Scale, Vector2.One * 0.5f, EquipTime);
            Tween.StartVector2(m_equipScaleTween, 0f);
        }
    }
}
