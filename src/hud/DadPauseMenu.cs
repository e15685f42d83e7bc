/*
 * Builds the pause panel, which shows the hero's name, portrait, level, health and gravel beside a
 * 4-by-2 grid of heirloom slots, and handles selection in that grid. Separate objects are
 * registered in m_menuElements with an offset from the menu's Position. Entering Opening rebuilds
 * the heirloom icons from Inventory, refreshes the stats and reselects the current slot. While the
 * menu is Open, Update moves the selection from mouse hover or directional input, and
 * SetSelectIndex moves the highlight box and places the tooltip card.
 */
using System;
using System.Collections.Generic;
using DadQuest.src.inventory;
using DadQuest.src.player;
using Dad;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
	public class DadPauseMenu : HudMenu
	{
		private BorderBox m_backBox;
		private BorderBox m_nameBox;
		private TextBox m_name;
		private TextBox m_level;
		private Sprite m_dadSprite;
		private DQGameObject m_itemTab;
		private int m_heirloomColumns, m_heirloomRows;
		private List<ItemIconBox> m_heirloomSlots;
		private PlayerHealthDisplay m_healthDisplay;
		private GravelDisplay m_gravelDisplay;
		private ItemInfoCard m_toolTip;
		private ItemData m_selectedItem;
		private DQGameObject m_selectBox;
		/// <summary>
		/// Row-major index into m_heirloomSlots: index = row * m_heirloomColumns + column.
		/// </summary>
		private int m_selectIndex;

		/// <summary>
		/// A panel that slides in from the right: the hero's name, portrait and level on the left,
		/// and the heirloom tab (4 by 2 slots, health and gravel) on the right.
		/// </summary>
		public DadPauseMenu() : base("dadPauseMenu")
		{
			m_backBox = new BorderBox(new Point(560, 290), Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(8, 8));
			AddComponent(m_backBox);

			m_nameBox = new BorderBox(new Point(240, 40), Assets.GetTexture2D(TextureEnum.Border_Black_0), new Point(16, 16));
			m_nameBox.Offset = new Vector2(16, 16);
			AddComponent(m_nameBox);
			m_name = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Color.Black);
			m_name.Size = m_nameBox.Size.ToVector2();
			m_name.Offset = m_nameBox.Offset;
			m_name.Alignment = Alignment.Center;
			AddComponent(m_name);

			m_dadSprite = new Sprite(DadStats.Dad.GetPlayerTexture(), new Rectangle(0, 0, 64, 64));
			m_dadSprite.CenterOrigin();
			m_dadSprite.Scale = Vector2.One * 2;
			m_dadSprite.Offset = new Vector2(136, 150);
			AddComponent(m_dadSprite);

			m_level = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Color.Black);
			m_level.Size = new Vector2(240, 32);
			m_level.Offset = new Vector2(16, 236);
			m_level.Alignment = Alignment.Center;
			AddComponent(m_level);

			// These must be set before CreateItemTab, which sizes the slot list and lays out the
			// slots from them.
			m_heirloomColumns = 4;
			m_heirloomRows = 2;
			CreateItemTab(new Vector2(272, 24));

			m_selectBox = new DQGameObject();
			m_selectBox.AddComponent(new BorderBox(new Point(70, 70), Assets.GetTexture2D(TextureEnum.Border_Select_0), new Point(8, 8)));
			m_menuElements.Add(m_selectBox, Vector2.Zero);

			// The panel starts just past the right edge of the screen, away from the open position
			// set on the next line.
			Position = new Vector2(Screen.Width + 16, 80);
			SetOpenPosition(new Vector2(200, 80));
		}

		private void ItemEquipped(ItemIconBox _box, ItemIcon _itemIcon)
		{
			if (_itemIcon != null)
			{
				_itemIcon.ScaleIdle = 1f;
				_itemIcon.ScaleSelected = 1.5f;
			}
		}

		/// <summary>
		/// Attached to every slot's ItemChanged event in CreateItemTab; it shrinks the icon scales
		/// when a slot's item changes. A null icon, which means the slot was emptied, is ignored.
		/// </summary>
		private void ItemBox_ItemChanged(ItemIconBox _box, ItemIcon _itemIcon)
		{
			if (_itemIcon != null)
			{
				_itemIcon.ScaleIdle = 0.75f;
				_itemIcon.ScaleSelected = 1f;
			}
		}

		public override void Update()
		{
			base.Update();
			// Selection reacts only once the menu is fully open, not while it slides in or out.
			if ((MenuState)m_menuControl.CurrentState == MenuState.Open)
			{
				// Hover is checked only when the mouse has moved, so a still cursor does not
				// override keyboard selection. If several slots report hover, the last one in the
				// list wins.
				if (Input.Mouse.PositionDelta != Vector2.Zero)
				{
					for (int i = 0; i < m_heirloomSlots.Count; i++)
					{
						if (m_heirloomSlots[i].MouseHover())
						{
							SetSelectIndex(i);
						}
					}
				}
				// Column and row come from the index. For index 6 with 4 columns, x = 2 and y = 1,
				// so Up is allowed and moves to 2, while Down is blocked on the last row. Every
				// check uses the x and y from before any move this frame, so Right and Down
				// pressed together from 0 end at 5.
				int x = m_selectIndex % m_heirloomColumns;
				int y = m_selectIndex / m_heirloomColumns;
				if (GameInput.GetInput(GameInput.SpecialInput.LeftPressed) && x > 0)
				{
					SetSelectIndex(m_selectIndex - 1);
				}
				if (GameInput.GetInput(GameInput.SpecialInput.RightPressed) && x < m_heirloomColumns - 1)
				{
					SetSelectIndex(m_selectIndex + 1);
				}
				if (GameInput.GetInput(GameInput.SpecialInput.DownPressed) && y < m_heirloomRows - 1)
				{
					SetSelectIndex(m_selectIndex + m_heirloomColumns);
				}
				if (GameInput.GetInput(GameInput.SpecialInput.UpPressed) && y > 0)
				{
					SetSelectIndex(m_selectIndex - m_heirloomColumns);
				}
			}
		}

		/// <summary>
		/// There is no bounds check, so _index must be a valid slot index.
		/// </summary>
		internal void SetSelectIndex(int _index)
		{
			m_selectIndex = _index;
			ItemIconBox iconBox = m_heirloomSlots[_index];
			m_selectBox.RenderLayer = iconBox.RenderLayer - 1;
			BorderBox selectBorder = m_selectBox.GetComponent<BorderBox>();
			// For a 64 by 64 slot the highlight is 70 by 70 with offset (-35, -35), which centres
			// it on the slot's position; that position is therefore the slot's centre.
			selectBorder.Size = iconBox.Size + new Point(6, 6);
			selectBorder.Offset = -selectBorder.Size.ToVector2() * 0.5f;
			// The slot's offset is copied into the highlight's map entry as well as into Position,
			// so later layout passes that read m_menuElements keep the highlight on the slot.
			m_selectBox.Position = (m_menuElements[m_selectBox] = m_menuElements[iconBox]) + Position;
			if (iconBox.Item != null)
			{
				ItemIcon itemIcon = iconBox.Item;
				// The card is re-initialised only when a different item becomes selected.
				if (m_selectedItem != itemIcon.ItemData)
				{
					m_toolTip.Init(itemIcon.ItemData);
				}
				m_toolTip.RenderLayer = itemIcon.RenderLayer - 1;
				m_selectedItem = itemIcon.ItemData;
				m_toolTip.Visible = true;
				// The card's corner goes at the slot's bottom-right corner and is pulled back by
				// however far it would pass the screen edge. For example, with a screen 1024 wide,
				// a corner at X 900 and a card 200 wide, xOverflow is 76 and the card starts at X
				// 824.
				Vector2 cornerPosition = m_selectBox.Position + iconBox.Size.ToVector2() * 0.5f;
				float xOverflow = Math.Max(0, cornerPosition.X + m_toolTip.Size.X - Screen.Width);
				float yOverflow = Math.Max(0, cornerPosition.Y + m_toolTip.Size.Y - Screen.Height);
				m_toolTip.Position = new Vector2(cornerPosition.X - xOverflow, cornerPosition.Y - yOverflow);
			}
			else
			{
				m_toolTip.Visible = false;
			}
		}

		/// <summary>
		/// Relies on m_heirloomRows and m_heirloomColumns being set before it is called.
		/// </summary>
		public void CreateItemTab(Vector2 tabPosition)
		{
			m_itemTab = new DQGameObject();
			BorderBox itemTabBorderBox = new BorderBox(new Point(272, 245), Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(8, 8));
			itemTabBorderBox.Offset = new Vector2(0, 0);
			m_itemTab.AddComponent(itemTabBorderBox);
			m_menuElements.Add(m_itemTab, tabPosition);
			Point itemSlotSize = new Point(64, 64);
			m_heirloomSlots = new List<ItemIconBox>(m_heirloomRows * m_heirloomColumns);
			for (int i = 0; i < m_heirloomRows; i++)
			{
				for (int j = 0; j < m_heirloomColumns; j++)
				{
					ItemIconBox itemBox = new ItemIconBox(itemSlotSize, ItemType.Heirloom);
					itemBox.ItemChanged += ItemBox_ItemChanged;
					// Slots are laid out up from the bottom of the tab. With a tab 245 high and
					// two rows 66 apart, the first slot's centre is tabPosition + (37, 143), each
					// step adds 66 in x or y, and the last slot's centre is tabPosition + (235,
					// 209).
					m_menuElements.Add(itemBox, tabPosition + new Vector2(5, itemTabBorderBox.Size.Y - (itemSlotSize.Y + 2) * m_heirloomRows - 2)
						+ itemSlotSize.ToVector2() * 0.5f + new Vector2(j * (itemSlotSize.X + 2), i * (itemSlotSize.Y + 2)));
					m_heirloomSlots.Add(itemBox);
				}
			}
			m_healthDisplay = new PlayerHealthDisplay();
			m_menuElements.Add(m_healthDisplay, tabPosition + new Vector2(8, 8));

			m_gravelDisplay = new GravelDisplay();
			// Right-aligned against the tab's width, with its right edge 8 pixels past the tab's
			// edge.
			m_menuElements.Add(m_gravelDisplay, tabPosition + new Vector2(itemTabBorderBox.Size.X - m_gravelDisplay.Size.X + 8, 24));

			m_toolTip = new ItemInfoCard();
			// Given a zero offset because SetSelectIndex sets its Position directly.
			m_menuElements.Add(m_toolTip, Vector2.Zero);
		}

		/// <summary>
		/// Skipped while DadStats.Dad is null, which leaves the previous text and sprite in place.
		/// </summary>
		public void UpdateStats()
		{
			if (DadStats.Dad != null)
			{
				m_level.Text = DadStats.Dad.Level.ToString();
				m_dadSprite.SourceTexture = DadStats.Dad.GetPlayerTexture();
				m_dadSprite.CenterOrigin();
				m_name.Text = Flags.GetString(FlagType.LastName);
				m_gravelDisplay.Gravel = DadStats.Dad.Gravel;
			}
		}

		public override void GoToState(MenuState _state)
		{
			base.GoToState(_state);
			switch (_state)
			{
				case MenuState.Opening:
					// Icons are rebuilt on every opening so the grid matches the current
					// inventory. The current index is then reselected to refresh the highlight and
					// tooltip for whatever item now sits in that slot.
					RemoveAllItemIcons();
					PopulateItemSlots();
					AddMenuElementsToScene();
					SetSelectIndex(m_selectIndex);
					UpdateStats();
					break;
				case MenuState.Open:
					break;
				case MenuState.Closing:
					break;
				case MenuState.Closed:
					break;
				default:
					break;
			}
			// The tooltip is hidden in every state except Open, including right after the Opening
			// refresh above made it visible.
			if (_state != MenuState.Open)
			{
				m_toolTip.Visible = false;
			}
		}

		/// <summary>
		/// Heirloom i goes into slot i, so the inventory must hold no more heirlooms than there are
		/// slots (8). Each icon takes its slot's offset.
		/// </summary>
		private void PopulateItemSlots()
		{
			for (int i = 0; i < Inventory.MyHeirlooms.Count; i++)
			{
				ItemIcon itemIcon = new ItemIcon(Inventory.MyHeirlooms[i], m_heirloomSlots[i]);
				itemIcon.ScaleIdle = 1f;
				m_menuElements.Add(itemIcon, m_menuElements[m_heirloomSlots[i]]);
			}
		}

		/// <summary>
		/// Removes each icon from both the menu map and the scene, then clears every slot, whether
		/// it held an icon or not.
		/// </summary>
		public void RemoveAllItemIcons()
		{
			for (int i = 0; i < m_heirloomSlots.Count; i++)
			{
				if (m_heirloomSlots[i].Item != null)
				{
					ItemIcon icon = m_heirloomSlots[i].Item;
					m_menuElements.Remove(icon);
					Scene.RemoveGameObject(icon);
				}
				m_heirloomSlots[i].Item = null;
			}
		}
	}

	/// <summary>
	/// Eight small hearts in a 4-by-2 grid, 28 pixels apart, each standing for two points of
	/// health.
	/// </summary>
	public class PlayerHealthDisplay : GameObject
	{
		private List<AnimatedSprite> m_hearts;
		private Vector2 m_size;

		public Vector2 Size
		{
			get { return m_size; }
		}

		public PlayerHealthDisplay()
		{
			m_hearts = new List<AnimatedSprite>();
			for (int i = 0; i < 8; i++)
			{
				AnimatedSprite hearts = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.HUD_Heart_Small), 24, 24, null);
				hearts.Offset = new Vector2((i % 4) * 28, (i / 4) * 28);
				AddComponent(hearts);
				m_hearts.Add(hearts);
			}
			m_size = new Vector2(112, 56);
		}
		
		public override void Update()
		{
			base.Update();
			for (int i = 0; i < m_hearts.Count; i++)
			{
				// Integer division: a true max health of 7 shows 3 hearts, and any value above 16
				// still shows only the 8 hearts that exist.
				int maxHearts = DadStats.Dad.GetTrueMaxHealth() / 2;
				m_hearts[i].Visible = i < maxHearts;
				int frameIndex = 2;
				// Heart i covers health points 2i+1 and 2i+2. It uses frame 0 when both are
				// reached, frame 1 when only the first is reached, and frame 2 otherwise. With
				// health 5, hearts 0 and 1 use frame 0, heart 2 uses frame 1 and heart 3 uses
				// frame 2.
				int healthCap = (i + 1) * 2;
				if (DadStats.Dad.Health == healthCap - 1)
				{
					frameIndex = 1;	
				}
				else if (DadStats.Dad.Health >= healthCap)
				{
					frameIndex = 0;
				}
				m_hearts[i].SetFrame((uint)frameIndex);
			}
		}
	}
}
