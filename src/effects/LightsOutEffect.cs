/*
 * Drives a copy of the fadeToBlack shader. Each Update moves the overlay factor by DeltaTime /
 * duration in the current direction, clamped between 0 and the target, and writes it to
 * overlayFactor.
 */
using Dad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.effects
{
    public class LightsOutEffect : EffectInstance
    {
        float m_progress;
        float m_duration;
        float m_rate;

        float m_direction;

        float m_targetInfluence;

        public EffectParameter overlayFactor;
        public LightsOutEffect(float _duration, float _target) : base(null)
        {
            Effect = Assets.GetEffectCopy(EffectEnum.fadeToBlack);
            m_duration = _duration;
            // The rate reaches 1 in _duration seconds, so a lower target is reached sooner; with
            // duration 2 and target 0.8, the clamp stops at 0.8 after 1.6 s.
            m_rate = 1 / _duration;
            m_direction = 1;

            m_targetInfluence = _target;
            overlayFactor = Effect.Parameters["overlayFactor"];

        }

        public override void Update()
        {
            m_progress = MathHelper.Clamp(m_progress + m_rate * m_direction * Time.DeltaTime, 0 , m_targetInfluence);

            overlayFactor.SetValue(m_progress);
        }

        /// <summary>
        /// Flipping the sign makes later Updates fade back toward 0.
        /// </summary>
        public void Reverse()
        {
            m_direction *= -1;
        }
    }
}
