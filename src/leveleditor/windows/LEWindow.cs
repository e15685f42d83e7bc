/*
 * Editor window object that owns a UIWindow and tracks open, minimized and map-layer state, with
 * virtual hooks that subclasses override to react to changes. Pressing the UIWindow's minimize
 * button minimizes and closes this window, then fires an LEWindowMinimized event.
 */
using Dad;
using DadQuest.src.events;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace DadQuest.src.leveleditor.windows
{
    public class LEWindow : DQGameObject
    {
        protected LELayer m_mapLayer;
        protected bool m_open;
        protected bool m_minimized;
        protected UIWindow m_window;

        public bool Open { get { return m_open; } }
        public bool Minimized { get { return m_minimized; } }
        public LELayer MapLayer { get { return m_mapLayer; } }

        public UIWindow Window { get { return m_window; } }

        public LEWindow(int _width, int _height) : base(null, null)
        {
            m_window = new UIWindow(_width, _height);
            m_window.MinimizePressed += M_window_MinimizePressed;
        }

        private void M_window_MinimizePressed(object sender, EventArgs e)
        {
            SetMinimize(true);
            EventManager.FireEvent(new LEWindowEvent(EventType.LEWindowMinimized, this));
        }

        public void SetMinimize(bool _minimize)
        {
            // Unminimizing does not reopen the window; a caller must SetOpen(true) afterwards.
            m_minimized = _minimize;

            if (m_minimized)
            {
                SetOpen(false);
            }
        }

        public void SetOpen(bool _open)
        {
            // While minimized, requests to open are dropped without calling OpenSet; closing
            // always goes through.
            if (_open && m_minimized)
            {
                return;
            }

            m_open = _open;
            // The hook runs after m_open is updated, so overrides can read Open.
            OpenSet(_open);
        }

        public virtual void OpenSet(bool _open)
        {
        }

        public void SetMapLayer(LELayer _layer)
        {
            m_mapLayer = _layer;
            // The hook runs after the field changes, so MapLayer already returns the new layer.
            MapLayerSet(_layer);
        }

        public virtual void MapLayerSet(LELayer _layer)
        {

        }
    }
}
