// VultureTestScene's other half: starting a swoop.
using Dad.components;
using Dad.tween;

namespace DadQuest.src.scenes
{
    public partial class VultureTestScene
    {
        /// <summary>
        /// Swoops from where the vulture is, through the player, to the mirrored point: the tween
        /// runs from 0 to the swoop duration in as many seconds, and StopSwoop ends it.
        /// </summary>
        private void InitSwoop()
        {
            m_swooping = true;
            m_startSwoopPos = m_vulture.Position;
            m_vulture.GetComponent<AnimatedSprite>().PlayAnimation("fly");

            m_swoopTween = new TweenInstance<float>(0, m_swoopDuration, m_swoopDuration, TweenFunction.EaseInOutQuad);
            m_swoopTween.OnEnd += StopSwoop;
            Tween.StartFloat(m_swoopTween);
        }
    }
}
