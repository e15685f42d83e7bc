// ParticleManager: particle effects by name, set up on an object and fired at a place.
using System.Collections.Generic;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.effects
{
    /// <summary>
    /// InitializeParticleTemplate gives an object an emitter for the named effect;
    /// ActivateParticleEffect fires a burst of that effect at a place: pieces thrown up and out
    /// that fall and fade. A name never set up, or whose object has left its scene, fires nothing.
    /// </summary>
    public static class ParticleManager
    {
        private const int BurstSize = 12;
        private const float LifeTime = 1.2f;

        private static readonly Dictionary<string, ParticleEmitter> s_templates = new Dictionary<string, ParticleEmitter>();

        public static void InitializeParticleTemplate(string _name, DQGameObject _owner)
        {
            ParticleEmitter emitter = _owner.GetComponent<ParticleEmitter>() ?? _owner.AddComponent(new ParticleEmitter());
            emitter.CreatePool(_name, new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_6x6)), BurstSize * 4);
            s_templates[_name] = emitter;
        }

        public static void ActivateParticleEffect(string _name, Vector2 _position)
        {
            ParticleEmitter emitter;
            if (!s_templates.TryGetValue(_name, out emitter) || emitter.GameObject == null || emitter.GameObject.Scene == null)
            {
                return;
            }

            for (int i = 0; i < BurstSize; i++)
            {
                ParticleInitInfo info = new ParticleInitInfo(LifeTime);
                info.SetPhysics(new Vector2(DadMath.RandomRange(-120f, 120f), DadMath.RandomRange(-300f, -120f)), new Vector2(0, 600f));
                info.SetColorTween(Color.White, new Color(Color.White, 0), LifeTime, Dad.tween.Ease.Linear);
                emitter.Emit(_name, _position, info);
            }
        }
    }
}
