/*
 * Shows a scrolling list of state names as pooled buttons, and pressing one passes its text to the
 * owning LEObjectInstanceWindow's SetObjectState. SetContents rebuilds the list, ContentAdded
 * stacks each button below the previous one, and SearchEntries scrolls to the first name
 * containing a search text. The name list and the window's content list are filled in the same
 * loop, so one index names the same entry in both.
 */
using Dad;
using DadQuest.src.leveleditor.objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor.windows
{
	public class LEStateListWindow : ScrollWindow
	{
		private List<string> m_entryNameList;
		private LEObjectInstanceWindow m_objectWindow;
		public LEStateListWindow(LEObjectInstanceWindow _objectWindow, int _width, int _height) : base(_width, _height)
		{
			m_entryNameList = new List<string>();

			m_objectWindow = _objectWindow;

			m_window.Resizable = m_window.Moveable = false;
			m_window.TopBarHeight = 0;

			RenderSetting.Type = RenderSettingType.Viewport;
		}
		public override void Added() {
			base.Added();
		}

		public void SetContents(List<string> _entries) {
			ClearEntries();
			int maxButtonWidth = 0;

			// Each button is as wide as its text plus 16 pixels, and the widest one sets the width
			// every button gets below, so the column lines up.
			for (int i = 0; i < _entries.Count; i++) {
				LEScrollButtonEntry button = (LEScrollButtonEntry)Dad.PoolManager.Spawn(typeof(LEScrollButtonEntry), "ScrollEntry", new Microsoft.Xna.Framework.Vector2(0, i * 28));
				button.Visible = Visible;
				button.RenderLayer = RenderLayer - 10;
				button.SetText(_entries[i]);
				button.GetComponent<UIButton>().Pressed = StateButtonPressed;
				int buttonWidth = (int)button.GetComponent<UIButton>().TextSize.X + 16;
				if (buttonWidth > maxButtonWidth)
					maxButtonWidth = buttonWidth;

				m_entryNameList.Add(_entries[i]);
				AddContent(button);
			}
			for (int i = 0; i < m_window.InsideContent.Count; i++) {
				m_window.InsideContent[i].GetComponent<UIButton>().Width = maxButtonWidth;
			}

			// The extra 4 pixels give the 2-pixel margin that ContentAdded uses on each side.
			m_window.ResizeToFitContents(new Microsoft.Xna.Framework.Point(maxButtonWidth + 4, 0));

		}

		private void StateButtonPressed(UIButton _sender) {
			m_objectWindow.SetObjectState(_sender.Text);
		}

		public override void ContentAdded(GameObject _gameObject) {
			base.ContentAdded(_gameObject);

			// This position replaces the one given at spawn: each button sits 2 pixels in and
			// starts 2 pixels below the previous button's bottom.
			_gameObject.Position = new Microsoft.Xna.Framework.Vector2(2, m_contentHeight + 2);
			m_contentHeight += _gameObject.GetComponent<UIButton>().Height + 2;
		}

		private void ClearEntries() {
			for (int i = 0; i < m_window.InsideContent.Count; i++) {
				Dad.PoolManager.Despawn("ScrollEntry", m_window.InsideContent[i]);
			}
			ClearContent();
			m_entryNameList.Clear();
		}

		public void SearchEntries(string _searchValue) {
			if (m_window.InsideContent.Count <= 0 || m_entryNameList.Count <= 0) {
				return;
			}
			int searchIndex = StringSearch(_searchValue, m_entryNameList);

			GameObject objectEntry = m_window.InsideContent[searchIndex];
			SetInsideCameraPos((int)objectEntry.Position.Y);
		}

		/// <summary>
		/// The match ignores case, and because both branches break, the first name containing the
		/// text wins, even over a later exact match. With Walk and Run, searching "run" gives 1 and
		/// searching "a" gives 0. No match, or an empty search, gives 0.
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
