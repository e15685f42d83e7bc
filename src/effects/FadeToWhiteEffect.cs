/*
 * Same fade logic as the black fade, but it loads the white fade shader: overlayFactor climbs from
 * 0 to 1 over the duration, and Reverse sends it back down.
 */
using Dad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.effects
{
    public class FadeToWhiteEffect : DQEffectInstance
    {
        public EffectParameter overlayFactor;

        float m_progress;
        float m_duration;
        float m_rate;
        float m_direction;

        public FadeToWhiteEffect(float _duration) : base(null)
        {
            Effect = Assets.GetEffectCopy(EffectEnum.fadeToWhite);
            m_duration = _duration;
            // With rate 1/_duration, progress goes from 0 to 1 in exactly _duration seconds of
            // frame time.
            m_rate = 1 / _duration;

            m_direction = 1;

            overlayFactor = Effect.Parameters["overlayFactor"];
        }

        public override void Update()
        {
            // Increase progress, clamp value between 0 and 1.
            m_progress = MathHelper.Clamp(m_progress + (m_rate * m_direction * Time.DeltaTime), 0f, 1f);

            overlayFactor.SetValue(m_progress);
        }

        public override void Reverse()
        {
            // Flipping instead of setting means a second Reverse fades in again.
            m_direction *= -1;
        }
    }
}
