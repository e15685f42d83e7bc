// ItemIcon (other half): moving an icon into an inventory box.
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
    public partial class ItemIcon
    {
        /// <summary>
        /// Makes _box this icon's box and slides the icon there from where it is. The box's own
        /// Item is left to the caller.
        /// </summary>
        public void SetBox(ItemIconBox _box)
        {
            m_box = _box;
            if (m_box != null)
            {
                m_returnTween = new TweenInstance<Vector2>(Position, m_box.Position, Tween.Instance.TweenTime, Ease.QuadOut);
                Tween.StartVector2(m_returnTween, 0f);
            }
        }
    }
}
