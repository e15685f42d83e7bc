/*
 * Fades the screen to black by driving a shader's overlayFactor between 0 and 1. Each Update moves
 * progress by rate times direction times frame time. Reverse flips the direction, so the same
 * instance fades back out over the same duration.
 */
using DadQuest;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.src.effects;

namespace DadQuest.src.effects
{
    public class FadeToBlackEffect : DQEffectInstance
    {
        public EffectParameter overlayFactor;

        float m_progress;
        float m_duration;
        float m_rate;
        /// <summary>
        /// +1 while fading in and -1 after Reverse.
        /// </summary>
        float m_direction;

        public float Duration
        {
            get
            {
                return m_duration;
            }
            set
            {
                m_duration = value;
            }
        }

        public FadeToBlackEffect(float _duration) : base(null)
        {
            Effect = Assets.GetEffectCopy(EffectEnum.fadeToBlack);
            m_duration = _duration;
            // Progress per second, so it covers the range 0 to 1 in _duration seconds; 0.5 s gives
            // a rate of 2.
            m_rate = 1 / _duration;

            m_direction = 1;

            // The parameter handle is looked up once here and reused on every Update.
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
            m_direction *= -1;
        }
    }
}
