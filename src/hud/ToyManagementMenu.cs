/*
 * Builds the toy menu: 20 home slots in a 5x4 grid, a column of 4 bag slots, 2 equip slots and a
 * 3x child portrait. m_menuElements maps each box and icon to its position. PopulateItemSlots
 * creates icons from the current inventory. ConfirmItemPositions rebuilds the inventory's toy
 * lists from whichever icons the boxes hold, and RemoveAllItemIcons removes those icons again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace DadQuest.src.hud
{
    public class ToyManagementMenu : ItemManagementMenu
    {
        List<ItemIconBox> m_homeBoxes;
        List<ItemIconBox> m_equipBoxes;
        List<ItemIconBox> m_bagBoxes;

        Dad.components.AnimatedSprite m_childPortrait;

        public ToyManagementMenu()
        {
            Name = "ToyMenu";

            m_gridDimensions = new Point(5, 4);

            m_homeBoxes = new List<ItemIconBox>();
            m_equipBoxes = new List<ItemIconBox>();
            m_bagBoxes = new List<ItemIconBox>();

            // The width counts the gaps between five columns, (5 - 1) * 72 = 288, and the height
            // is 4 * 72 = 288. The grid's left edge sits 288 + 72 left of the back box's right
            // edge, at y 72.
            Vector2 gridSize = new Vector2((m_gridDimensions.X - 1) * 72, m_gridDimensions.Y * 72);
            Vector2 gridPosition = new Vector2(m_backBox.Size.X - gridSize.X - 72, 72);

            // 20 slots fill the 5x4 grid row by row. For slot 7, 7 % 5 = 2 and 7 / 5 = 1, giving
            // an offset of (144, 72) from gridPosition.
            for (int i = 0; i < 20; i++)
            {
                ItemIconBox toySlot = new ItemIconBox(new Point(64, 64), DadQuest.src.inventory.ItemType.Toy);
                m_menuElements.Add(toySlot, new Vector2(gridPosition.X + (i % m_gridDimensions.X) * 72, gridPosition.Y + (i / m_gridDimensions.X) * 72));

                m_homeBoxes.Add(toySlot);
            }

            // The bag slots form a column at x 72, from y 72 to y 288.
            for (int i = 0; i < 4; i++)
            {
                ItemIconBox toySlot = new ItemIconBox(new Point(64, 64), DadQuest.src.inventory.ItemType.Toy);
                m_menuElements.Add(toySlot, new Vector2(72, 72 + i * 72));

                m_bagBoxes.Add(toySlot);
            }

            // The two equip slots sit side by side at x 180 and x 252, at y = gridPosition.Y + 216
            // = 288.
            for (int i = 0; i < 2; i++)
            {
                ItemIconBox toySlot = new ItemIconBox(new Point(64, 64), DadQuest.src.inventory.ItemType.Toy);
                m_menuElements.Add(toySlot, new Vector2(180 + i * 72, gridPosition.Y + 216));

                m_equipBoxes.Add(toySlot);
            }

            Texture2D childPortraitTexture = player.child.ChildStats.Child.GetTexture();

            m_childPortrait = new Dad.components.AnimatedSprite(childPortraitTexture, (uint)childPortraitTexture.Width, ((uint)childPortraitTexture.Height));
            // The origin is bottom-centre, so the scaled portrait stands with its base at the
            // offset (216, 234).
            m_childPortrait.Origin = new Vector2(m_childPortrait.Width / 2, m_childPortrait.Height);
            m_childPortrait.Scale = new Vector2(3, 3);
            m_childPortrait.Offset = new Vector2(216, gridPosition.Y + 162);

            AddComponent(m_childPortrait);
        }

        /// <summary>
        /// The inventory's equipped, bagged and home toy lists are emptied first, then refilled
        /// from the boxes, so a toy lands only where its box puts it. Equip box i maps to equip
        /// slot i, bag box i to bag slot i, and each icon's stored position snaps to its box.
        /// </summary>
        public override void ConfirmItemPositions()
        {
            inventory.Inventory.UnequipAllToys();
            inventory.Inventory.RemoveAllToysFromBag();
            inventory.Inventory.RemoveAllToys();

            for (int i = 0; i < m_equipBoxes.Count; i++)
            {
                if (m_equipBoxes[i].Item != null)
                {
                    m_menuElements[m_equipBoxes[i].Item] = m_menuElements[m_equipBoxes[i]];
                    Console.WriteLine("equipped toy: " + m_equipBoxes[i].Item);
                    inventory.Inventory.EquipToy(m_equipBoxes[i].Item.ItemData as inventory.ToyData, i);
                }
            }
            for (int i = 0; i < m_bagBoxes.Count; i++)
            {
                if (m_bagBoxes[i].Item != null)
                {
                    m_menuElements[m_bagBoxes[i].Item] = m_menuElements[m_bagBoxes[i]];
                    inventory.Inventory.AddToyToBag(m_bagBoxes[i].Item.ItemData as inventory.ToyData, i);
                }
            }
            for (int i = 0; i < m_homeBoxes.Count; i++)
            {
                if (m_homeBoxes[i].Item != null)
                {
                    m_menuElements[m_homeBoxes[i].Item] = m_menuElements[m_homeBoxes[i]];
                    var toyData = m_homeBoxes[i].Item.ItemData as inventory.ToyData;
                    // Both flags are cleared so a toy moved home from the bag or equip slots does
                    // not keep its old status.
                    toyData.Equipped = false;
                    toyData.InToyBag = false;
                    inventory.Inventory.AddToy(toyData);
                }
            }
        }

        /// <summary>
        /// Equipped and bagged toys go into the box with the same index, so those arrays must be no
        /// longer than the 2 equip boxes and the 4 bag boxes. Home toys fill home boxes in
        /// inventory order.
        /// </summary>
        public override void PopulateItemSlots()
        {
            if (inventory.Inventory.MyEquippedToys != null)
            {
                for (int i = 0; i < inventory.Inventory.MyEquippedToys.Length; i++)
                {
                    if (inventory.Inventory.MyEquippedToys[i] != null)
                    {
                        ItemIcon icon = new ItemIcon(inventory.Inventory.MyEquippedToys[i], m_equipBoxes[i]);
                        m_menuElements.Add(icon, m_menuElements[m_equipBoxes[i]]);
                    }
                }
            }
            if (inventory.Inventory.MyToyBag != null)
            {
                for (int i = 0; i < inventory.Inventory.MyToyBag.Length; i++)
                {
                    if (inventory.Inventory.MyToyBag[i] != null)
                    {
                        ItemIcon icon = new ItemIcon(inventory.Inventory.MyToyBag[i], m_bagBoxes[i]);
                        m_menuElements.Add(icon, m_menuElements[m_bagBoxes[i]]);
                    }
                }
            }
            // The home slot index counts only toys that are neither equipped nor bagged, so more
            // than 20 home toys would index past m_homeBoxes.
            int homeIndex = 0;
            for (int i = 0; i < inventory.Inventory.MyToys.Count; i++)
            {
                var toy = inventory.Inventory.MyToys[i];
                if (!toy.Equipped && !toy.InToyBag)
                {
                    ItemIcon icon = new ItemIcon(toy, m_homeBoxes[homeIndex]);
                    m_menuElements.Add(icon, m_menuElements[m_homeBoxes[homeIndex]]);
                    homeIndex++;
                }
            }
        }

        /// <summary>
        /// Every box's Item is set to null, even in empty boxes. Each icon is removed from both the
        /// position map and the scene, so the next PopulateItemSlots starts from empty boxes.
        /// </summary>
        public override void RemoveAllItemIcons()
        {
            for (int i = 0; i < m_equipBoxes.Count; i++)
            {
                if (m_equipBoxes[i].Item != null)
                {
                    ItemIcon icon = m_equipBoxes[i].Item;
                    m_menuElements.Remove(icon);
                    Scene.RemoveGameObject(icon);
                }
                m_equipBoxes[i].Item = null;
            }
            for (int i = 0; i < m_bagBoxes.Count; i++)
            {
                if (m_bagBoxes[i].Item != null)
                {
                    ItemIcon icon = m_bagBoxes[i].Item;
                    m_menuElements.Remove(icon);
                    Scene.RemoveGameObject(icon);
                }
                m_bagBoxes[i].Item = null;
            }
            for (int i = 0; i < m_homeBoxes.Count; i++)
            {
                if (m_homeBoxes[i].Item != null)
                {
                    ItemIcon icon = m_homeBoxes[i].Item;
                    m_menuElements.Remove(icon);
                    Scene.RemoveGameObject(icon);
                }
                m_homeBoxes[i].Item = null;
            }
        }
    }
}
