/*
 * Lists the tileset texture names from LevelEditor.GetTilesetTextures as pooled buttons docked
 * under an LETilesetWindow. Pressing one turns its text into a TextureEnum and hands it to
 * SetTileset. Added fills the list once, Update pins the window below the tileset window every
 * frame, and SearchEntries scrolls to the first name containing a search text. Names and buttons
 * are added in the same loop, so the same index refers to both.
 */
using DadQuest.src.leveleditor.objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor.windows
{
	public class LETilesetListWindow : ScrollWindow
	{
		private List<string> m_entryNameList;
		private LETilesetWindow m_tilesetWindow;
		public LETilesetListWindow(LETilesetWindow _tilesetWindow, int _width, int _height) : base(_width, _height)
		{
			m_entryNameList = new List<string>();

			m_tilesetWindow = _tilesetWindow;

			m_window.Resizable = true;
			m_window.Moveable = false;
			m_window.TopBarHeight = 0;

			RenderSetting.Type = Dad.RenderSettingType.Viewport;
		}
		public override void Added() {
			base.Added();

			SetContents(LevelEditor.GetTilesetTextures());
		}

		public override void Update() {
			base.Update();
			// Uses the tileset window's current position and height each frame, so the list stays
			// right under it.
			if (m_tilesetWindow != null)
				Position = m_tilesetWindow.Position + new Microsoft.Xna.Framework.Vector2(0, m_tilesetWindow.Window.Height);
			
		}

		public void SetContents(List<string> _entries) {
			ClearEntries();
			int maxButtonWidth = 0;

			for (int i = 0; i < _entries.Count; i++) {
				LEScrollButtonEntry button = (LEScrollButtonEntry)Dad.PoolManager.Spawn(typeof(LEScrollButtonEntry), "ScrollEntry", new Microsoft.Xna.Framework.Vector2(0, i * 28));
				button.Visible = Visible;
				button.RenderLayer = RenderLayer - 10;
				button.SetText(_entries[i]);
				button.GetComponent<UIButton>().Pressed = TilesetButtonPressed;
				// Buttons take their text width plus 16 pixels, and all are then set to the widest
				// so the column lines up.
				int buttonWidth = (int)button.GetComponent<UIButton>().TextSize.X + 16;
				if (buttonWidth > maxButtonWidth)
					maxButtonWidth = buttonWidth;

				m_entryNameList.Add(_entries[i]);
				AddContent(button);
			}
			for (int i = 0; i < m_window.InsideContent.Count; i++) {
				m_window.InsideContent[i].GetComponent<UIButton>().Width = maxButtonWidth;
			}

			m_window.ResizeToFitContents(new Microsoft.Xna.Framework.Point(maxButtonWidth + 4, 320));
		}

		private void TilesetButtonPressed(UIButton _sender) {
			// Enum.Parse throws an ArgumentException unless the text is exactly a TextureEnum
			// member name, so every list entry must be such a name.
			TextureEnum assetName = (TextureEnum)Enum.Parse(typeof(TextureEnum), _sender.Text);

			m_tilesetWindow.SetTileset(assetName);
		}

		public override void ContentAdded(Dad.GameObject _gameObject) {
			base.ContentAdded(_gameObject);

			// Overrides the spawn position: each button sits 2 pixels in and 2 pixels below the
			// previous one.
			_gameObject.Position = new Microsoft.Xna.Framework.Vector2(2, m_contentHeight + 2);
			m_contentHeight += _gameObject.GetComponent<UIButton>().Height + 2;
		}

		/// <summary>
		/// The content list and the name list are emptied together, so their indices stay aligned
		/// for the next fill.
		/// </summary>
		private void ClearEntries() {
			for (int i = 0; i < m_window.InsideContent.Count; i++) {
				Dad.PoolManager.Despawn("TilesetEntry", m_window.InsideContent[i]);
			}
			ClearContent();
			m_entryNameList.Clear();
		}

		public void SearchEntries(string _searchValue) {
			if (m_window.InsideContent.Count <= 0 || m_entryNameList.Count <= 0) {
				return;
			}
			int searchIndex = StringSearch(_searchValue, m_entryNameList);

			Dad.GameObject objectEntry = m_window.InsideContent[searchIndex];
			SetInsideCameraPos((int)objectEntry.Position.Y);
		}

		/// <summary>
		/// The match ignores case, and the first name containing the text wins because both
		/// branches break. No match, or an empty text, returns 0, which scrolls to the top.
		/// </summary>
		private int StringSearch(string _searchValue, List<string> _searchList) {
			int closestIndex = 0;

			for (int i = 0; i < _searchList.Count; i++) {
				if (_searchList[i].ToLower() == _searchValue.ToLower()) {
					closestIndex = i;
					break;
				}
				else if (_searchList[i].ToLower().Contains(_searchValue.ToLower())) {
					closestIndex = i;
					break;
				}
			}
			return closestIndex;
		}
	}
}
