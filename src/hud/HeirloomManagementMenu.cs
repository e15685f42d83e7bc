/*
 * A full-screen menu for moving heirlooms between 24 home slots and 2 equip slots, shown beside a
 * scaled portrait of the hero. PopulateItemSlots makes one icon per heirloom: equipped heirlooms
 * go to their equip index, and the rest fill home slots in list order. When the base menu closes,
 * ConfirmItemPositions rebuilds the inventory from whichever slot holds each icon.
 */
using System;
using System.Collections.Generic;
using DadQuest.src.player;
using DadQuest.src.inventory;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
	public class HeirloomManagementMenu : ItemManagementMenu
	{
		private List<ItemIconBox> m_homeBoxes;
		private List<ItemIconBox> m_equipBoxes;
		private AnimatedSprite m_dadPortrait;

		public HeirloomManagementMenu() : base()
		{
			Name = "HeirloomMenu";
			m_gridDimensions = new Point(6, 5);
			m_homeBoxes = new List<ItemIconBox>();
			m_equipBoxes = new List<ItemIconBox>();
			
			// The grid width counts only 5 of the 6 columns, so the origin's X is the back box
			// width minus 432. Home box i sits at column i % 6 and row i / 6 in 72-pixel steps, so
			// the 24 boxes fill four rows.
			Vector2 gridSize = new Vector2((m_gridDimensions.X - 1) * 72, m_gridDimensions.Y * 72);
			Vector2 gridOrigin = new Vector2(m_backBox.Size.X - gridSize.X - 72, 72);

			for (int i = 0; i < 18 + 6; i++)
			{
				ItemIconBox box = new ItemIconBox(new Point(64, 64), ItemType.Heirloom);
				m_menuElements.Add(box, new Vector2(gridOrigin.X + (i % m_gridDimensions.X) * 72, gridOrigin.Y + (i / m_gridDimensions.X) * 72));
				m_homeBoxes.Add(box);
			}
			for (int i = 0; i < 2; i++)
			{
				ItemIconBox box = new ItemIconBox(new Point(64, 64), ItemType.Heirloom);
				// Both equip boxes sit 216 pixels below the top of the grid, at X 72 and X 144.
				m_menuElements.Add(box, new Vector2(72 + i * 72, gridOrigin.Y + 216));
				m_equipBoxes.Add(box);
			}
			m_dadPortrait = new AnimatedSprite(DadStats.Dad.GetPlayerTexture(), 64, 64);
			// With the origin at the frame's bottom-left, the tripled portrait extends upward from
			// its offset.
			m_dadPortrait.Origin = new Vector2(0, 64);
			m_dadPortrait.Scale = new Vector2(3, 3);
			m_dadPortrait.Offset = new Vector2(16, gridOrigin.Y + 162);
			AddComponent(m_dadPortrait);
		}

		/// <summary>
		/// The inventory is emptied first and then refilled from the boxes, so its contents and
		/// equip order match the slots as the player left them. Each icon's offset is also snapped
		/// to its box, so the closing layout shows the icon there.
		/// </summary>
		public override void ConfirmItemPositions()
		{
			Inventory.UnequipAllHeirlooms();
			Inventory.RemoveAllHeirlooms();
			for (int i = 0; i < m_equipBoxes.Count; i++)
			{
				if (m_equipBoxes[i].Item != null)
				{
					m_menuElements[m_equipBoxes[i].Item] = m_menuElements[m_equipBoxes[i]];
					Console.WriteLine("equipped item: " + m_equipBoxes[i].Item);
					// Equip box i becomes equip index i; empty boxes are skipped.
					Inventory.EquipHeirloom((HeirloomData)m_equipBoxes[i].Item.ItemData, i);
				}
			}
			for (int i = 0; i < m_homeBoxes.Count; i++)
			{
				if (m_homeBoxes[i].Item != null)
				{
					m_menuElements[m_homeBoxes[i].Item] = m_menuElements[m_homeBoxes[i]];
					HeirloomData data = (HeirloomData) m_homeBoxes[i].Item.ItemData;
					// Cleared because a home box means unequipped, even if the heirloom started in
					// an equip box.
					data.Equipped = false;
					Inventory.AddHeirloom(data);
				}
			}
		}

		/// <summary>
		/// Home icons fill the home slots in list order, counting only unequipped heirlooms; more
		/// than 24 unequipped heirlooms would overrun the slots.
		/// </summary>
		public override void PopulateItemSlots()
		{
			int homeIndex = 0;
			if (Inventory.MyEquippedHeirlooms != null)
			{
				// Equipped entry i goes to equip box i, so a non-null entry past index 1 would
				// have no box.
				for (int i = 0; i < Inventory.MyEquippedHeirlooms.Length; i++)
				{
					if (Inventory.MyEquippedHeirlooms[i] != null)
					{
						ItemIcon icon = new ItemIcon(Inventory.MyEquippedHeirlooms[i], m_equipBoxes[i]);
						m_menuElements.Add(icon, m_menuElements[m_equipBoxes[i]]);
					}
				}
			}
			for (int j = 0; j < Inventory.MyHeirlooms.Count; j++)
			{
				HeirloomData data = Inventory.MyHeirlooms[j];
				if (!data.Equipped)
				{
					ItemIcon icon = new ItemIcon(data, m_homeBoxes[homeIndex]);
					m_menuElements.Add(icon, m_menuElements[m_homeBoxes[homeIndex]]);
					homeIndex++;
				}
			}
		}

		/// <summary>
		/// Clears both sets of boxes the same way: remove each icon from the menu map and the
		/// scene, then empty the slot.
		/// </summary>
		public override void RemoveAllItemIcons()
		{
			for (int i = 0; i < m_equipBoxes.Count; i++)
			{
				if (m_equipBoxes[i].Item != null)
				{
					ItemIcon icon = (m_equipBoxes[i].Item);
					m_menuElements.Remove(icon);
					Scene.RemoveGameObject(icon);
				}
				m_equipBoxes[i].Item = null;
			}
			for (int i = 0; i < m_homeBoxes.Count; i++)
			{
				if (m_homeBoxes[i].Item != null)
				{
					ItemIcon icon = (m_homeBoxes[i].Item);
					m_menuElements.Remove(icon);
					Scene.RemoveGameObject(icon);
				}
				m_homeBoxes[i].Item = null;
			}
		}
	}
}
