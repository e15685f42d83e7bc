/*
 * Lists text entries as pooled buttons stacked in one column of a scroll window, with every button
 * widened to the widest label. LoadDirectory fills the list from the files under a folder, and a
 * click on an entry raises EntryClicked with that entry's text.
 */
using Dad;
using DadQuest.src.leveleditor;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.leveleditor.windows;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.IO;

namespace DadQuest.src.sceneEditor
{
    public class SearchableScrollWindow : ScrollWindow
    {
        protected List<string> m_entryNameList;

        public event EntryClickedHandler EntryClicked;

        public SearchableScrollWindow(int _width, int _height) : base(_width, _height)
        {
            m_entryNameList = new List<string>();
        }

        public void LoadDirectory(string _path, string _searchPattern)
        {
            _path = Files.SystemPath(_path);
            List<string> list = new List<string>();

            // Searches subfolders too and matches the pattern regardless of case.
            string[] files = Directory.GetFiles(_path, _searchPattern, new EnumerationOptions { RecurseSubdirectories = true, MatchCasing = MatchCasing.CaseInsensitive });

            for (int i = 0; i < files.Length; i++)
            {
                string name = files[i];

                // Strips the folder prefix, so under a folder "...\scenes\" a file
                // "...\scenes\a\b.json" is listed as "a\b.json"; SceneEditor prepends the same
                // folder when it loads the entry.
                name = name.Substring(_path.Length);

                list.Add(name);
            }

            SetContents(list);
        }

        private void ClearEntries()
        {
            // Each entry goes to PoolManager.Destroy before the content list is cleared, matching
            // PoolManager.Create in SetContents.
            for (int i = 0; i < m_window.InsideContent.Count; i++)
            {
                PoolManager.Destroy(m_window.InsideContent[i]);
            }
            ClearContent();

            m_entryNameList.Clear();
        }

        public void SetContents(List<string> _entries)
        {
            // Replaces the list rather than appending: earlier entries are destroyed first.
            ClearEntries();

            int maxWidth = 0;

            for (int i = 0; i < _entries.Count; i++)
            {
                LEScrollButtonEntry entry = PoolManager.Create<LEScrollButtonEntry>(new Vector2(0, i * 28));

                entry.Visible = Visible;
                // Entries copy the window's visibility and sit one RenderLayer below it.
                entry.RenderLayer = RenderLayer - 1;

                entry.SetText(_entries[i]);

                entry.GetComponent<UIButton>().Pressed = EntryButtonClicked;

                // Width is the label width plus 16 pixels; after the loop every button gets the
                // largest such width, so the column lines up.
                int width = ((int)entry.GetComponent<UIButton>().TextSize.X + 16);
                if (width > maxWidth)
                {
                    maxWidth = width;
                }

                m_entryNameList.Add(_entries[i]);

                AddContent(entry);
            }

            for (int i = 0; i < m_window.InsideContent.Count; i++)
            {
                m_window.InsideContent[i].GetComponent<UIButton>().Width = maxWidth;
            }
        }

        private void EntryButtonClicked(UIButton _sender)
        {
            EntryClicked?.Invoke(_sender.Text);
        }

        public override void ContentAdded(GameObject _gameObject)
        {
            base.ContentAdded(_gameObject);

            // Stacks each object 2 pixels below the previous one. With m_contentHeight at 0 and
            // 24-pixel buttons, the first lands at y = 2 and the next at y = 28.
            _gameObject.Position = new Vector2(2, m_contentHeight + 2);

            m_contentHeight += _gameObject.GetComponent<UIButton>().Height + 2;
        }

        public delegate void EntryClickedHandler(string _entryName);
    }
}
