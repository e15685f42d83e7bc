// Hud's other half: sliding the health, exp and gravel panels open and closed.
using Dad;
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
    public partial class Hud
    {
        private const float PanelSlideTime = 0.25f;

        private TweenInstance<Vector2> SlidePanel(GameObject _panel, bool _open)
        {
            Vector2 target = _open ? GetOpenPosition(_panel) : GetClosedPosition(_panel);
            TweenInstance<Vector2> tween = new TweenInstance<Vector2>(_panel.Position, target, PanelSlideTime, Ease.QuadOut);
            Tween.StartVector2(tween, 0f);
            return tween;
        }

        /// <summary>
        /// Slides the health panel in or out. A timed open (from a gain) starts the hold timer, at
        /// whose end HideHealthBar closes it again unless something still wants it open.
        /// </summary>
        private void SetHealthDisplayOpen(bool _open, bool _timed)
        {
            m_healthOpen = _open;
            m_healthPosTween = SlidePanel(m_healthDisplay, _open);
            m_healthPosTween.OnEnd += HealthPosTweenEnd;
            if (_timed)
            {
                m_healthTimer.ResetTime();
            }
        }

        /// <summary>The exp bar only takes part (updates) once it has slid fully in.</summary>
        private void SetExpBarOpen(bool _open, bool _timed)
        {
            m_expOpen = _open;
            m_expPosTween = SlidePanel(m_expBar, _open);
            if (_open)
            {
                m_expPosTween.OnEnd += ExpOpenEnd;
            }
            else
            {
                m_expBar.Active = false;
            }
            if (_timed)
            {
                m_expBarTimer.ResetTime();
            }
        }

        private void SetGravelDisplayOpen(bool _open, bool _timed)
        {
            m_gravelOpen = _open;
            m_gravelTween = SlidePanel(m_gravelDisplay, _open);
            if (_timed)
            {
                m_gravelTimer.ResetTime();
            }
        }

        /// <summary>
        /// The end of a timed open: the panel closes unless the HUD is always open or a context
        /// node still calls for it.
        /// </summary>
        private void HideHealthBar()
        {
            if (m_displayMode == DisplayMode.Contextual && !m_contextStates[HudElementType.Health])
            {
                SetHealthDisplayOpen(false, false);
            }
        }

        private void HideExpBar()
        {
            if (m_displayMode == DisplayMode.Contextual && !m_contextStates[HudElementType.Exp])
            {
                SetExpBarOpen(false, false);
            }
        }

        private void HideGravel()
        {
            if (m_displayMode == DisplayMode.Contextual && !m_contextStates[HudElementType.Gravel])
            {
                SetGravelDisplayOpen(false, false);
            }
        }
    }
}
