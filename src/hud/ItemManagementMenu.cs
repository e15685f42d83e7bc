/*
 * Base class for menus that move items between slots. Subclasses supply the slots and three hooks,
 * and GoToState calls them: RemoveAllItemIcons and then PopulateItemSlots on Opening, and
 * ConfirmItemPositions on Closing. While the menu is open the game is paused and the "Hud"
 * instance is hidden; both are restored on Closed.
 */
using DadQuest.src.player;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
	public abstract class ItemManagementMenu : HudMenu
	{
		protected Point m_gridDimensions;
		protected BorderBox m_backBox;

		/// <summary>
		/// A panel nearly the size of the screen that rises from below; subclasses lay their slots
		/// out on it.
		/// </summary>
		protected ItemManagementMenu() : base()
		{
			// The back box fills the screen except for a 32-pixel margin on each side and 16
			// pixels at the top and bottom.
			m_backBox = new BorderBox(new Point(Screen.Width - 64, Screen.Height - 32), Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(8, 8));
			AddComponent(m_backBox);

			Position = new Vector2(32, Screen.Height);
			SetOpenPosition(new Vector2(32, 16));
		}

		public abstract void ConfirmItemPositions();
		public abstract void PopulateItemSlots();
		public abstract void RemoveAllItemIcons();

		public override void GoToState(MenuState _state)
		{
			base.GoToState(_state);
			switch (_state)
			{
				case MenuState.Opening:
					Dad.Pause.Set(true);
					Active = true;
					RemoveAllItemIcons();
					PopulateItemSlots();
					AddMenuElementsToScene();
					this.Scene.GetInstance("Hud").Visible = false;
					break;
				case MenuState.Open:
					// Once the slide-in finishes, elements are activated and snapped to Position
					// plus their offsets.
					foreach (GameObject go in m_menuElements.Keys)
					{
						go.Active = true;
						go.Position = this.Position + m_menuElements[go];
					}
					break;
				case MenuState.Closing:
					ConfirmItemPositions();
					break;
				case MenuState.Closed:
					Dad.Pause.Set(false);
					Active = true;
					this.Scene.GetInstance("Hud").Visible = true;
					foreach (GameObject go in m_menuElements.Keys)
					{
						go.Active = false;
						go.Position = this.Position + m_menuElements[go];
					}
					break;
			}
		}

		public override void Update()
		{
			base.Update();
			// Back or Interact closes the menu, but only from the fully open state.
			if (GameInput.GetInput(GameInput.SpecialInput.BackPressed) || GameInput.GetInput(GameInput.SpecialInput.InteractPressed))
			{
				if (GetMenuState() == MenuState.Open)
				{
					GoToState(MenuState.Closing);
				}
			}
		}
	}
}
