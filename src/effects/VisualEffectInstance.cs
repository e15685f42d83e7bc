// VisualEffectInstance: a one-off visual effect at a place in the level, gone once it has played.
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.effects
{
    /// <summary>
    /// Grows from half to one and a half times its scale while it fades out, then leaves its
    /// scene. Hurt is a red ring bursting outward.
    /// </summary>
    public class VisualEffectInstance : GameObject
    {
        private const float Duration = 0.4f;

        private readonly Sprite m_sprite;
        private readonly float m_scale;
        private float m_time;

        /// <summary>Adds the effect to the current scene at the position, scale and render layer.</summary>
        public static VisualEffectInstance AddVisualEffect(VisualEffectType _type, Vector2 _position, float _scale, int _renderLayer)
        {
            VisualEffectInstance effect = new VisualEffectInstance(_type, _scale);
            effect.RenderLayer = _renderLayer;
            SceneManager.CurrentScene.AddGameObject(effect, _position);
            return effect;
        }

        private VisualEffectInstance(VisualEffectType _type, float _scale) : base("visualEffect")
        {
            m_scale = _scale;
            switch (_type)
            {
                case VisualEffectType.Hurt:
                    m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Particle_Ring_48x48));
                    m_sprite.Color = Color.Red;
                    break;
            }
            m_sprite.CenterOrigin();
            m_sprite.Scale = Vector2.One * m_scale * 0.5f;
            AddComponent(m_sprite);
        }

        public override void Update()
        {
            base.Update();
            m_time += Time.DeltaTime;
            float progress = MathHelper.Clamp(m_time / Duration, 0f, 1f);
            m_sprite.Scale = Vector2.One * m_scale * (0.5f + progress);
            m_sprite.Alpha = 1f - progress;
            if (progress >= 1f)
            {
                Scene.RemoveGameObject(this);
            }
        }
    }
}
