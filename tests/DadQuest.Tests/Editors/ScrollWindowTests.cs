// ScrollWindow, the base of the level editor's list windows: entries stack in front of the
// window, a removed entry leaves no gap, and scrolling stays within the entries.
using Dad;
using DadQuest.src.leveleditor.windows;
using Microsoft.Xna.Framework;
using Xunit;

namespace DadQuest.Tests.Editors
{
    public class ScrollWindowTests
    {
        /// <summary>Stacks each entry 30 pixels below the last, as the editor's lists do.</summary>
        private class ListWindow : ScrollWindow
        {
            public ListWindow() : base(100, 64) { }

            public override void ContentAdded(GameObject _gameObject)
            {
                base.ContentAdded(_gameObject);
                _gameObject.Position = new Vector2(2, m_contentHeight);
                m_contentHeight += 30;
            }
        }

        [Fact]
        public void EntriesStackWithoutGapsAndScrollWithinThem()
        {
            ListWindow window = new ListWindow { RenderLayer = -100 };
            GameObject[] entries = { new GameObject(), new GameObject(), new GameObject(), new GameObject() };
            foreach (GameObject entry in entries)
                window.AddContent(entry);

            Assert.Equal(-101, entries[0].RenderLayer);
            Assert.Same(window.Window.InsideCamera, entries[0].RenderSetting.Camera);
            Assert.Equal(90, entries[3].Position.Y);

            // 120 pixels of entries in a 64 pixel view scroll at most 58 (with a 2 pixel margin).
            window.SetInsideCameraPos(500);
            Assert.Equal(58, window.Window.InsideCamera.Position.Y);

            window.RemoveContent(entries[1]);
            Assert.Equal(new[] { 0f, 30f, 60f }, new[] { entries[0].Position.Y, entries[2].Position.Y, entries[3].Position.Y });
            Assert.Equal(28, window.Window.InsideCamera.Position.Y);

            window.ClearContent();
            window.SetInsideCameraPos(500);
            Assert.Equal(0, window.Window.InsideCamera.Position.Y);
        }
    }
}
