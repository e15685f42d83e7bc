// The health bar's hit animation: the frame swells when health drops and settles back.
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies
{
    public partial class EnemyHealthBar
    {
        /// <summary>How long the frame takes to settle back to its normal size.</summary>
        private const float HitAnimTime = 0.3f;

        /// <summary>
        /// Swells the frame by an amount that grows with the share of health lost (a whole bar
        /// lost would double its width), then eases it back to its normal size; Update follows
        /// the tween.
        /// </summary>
        private void HitAnim(float _health, float _prevHealth)
        {
            float lost = MathHelper.Clamp(_prevHealth - _health, 0f, 1f);
            Vector2 size = m_defaultSize.ToVector2();
            Vector2 swell = new Vector2(4f, 2f) + size * lost;

            m_tween = new TweenInstance<Vector2>(size + swell, size, HitAnimTime, Ease.QuadOut);
            Tween.StartVector2(m_tween, 0f);
        }
    }
}
