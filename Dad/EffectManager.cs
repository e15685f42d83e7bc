using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>A shader the whole screen is drawn through while it is on the screen.</summary>
    public class EffectInstance
    {
        public Effect Effect { get; set; }
        /// <summary>When set, the effect does not update while the game is paused.</summary>
        public bool Pausable { get; set; } = true;

        public EffectInstance(Effect _effect)
        {
            Effect = _effect;
        }

        public virtual void Update()
        {
        }
    }

    /// <summary>
    /// The effects on the screen. The screen is drawn into Screen.ScreenBuffer and then through
    /// each effect in the order they were added.
    /// </summary>
    public static class EffectManager
    {
        private static readonly List<EffectInstance> s_effects = new List<EffectInstance>();
        private static RenderTarget2D[] s_buffers = new RenderTarget2D[2];

        public static IList<EffectInstance> Effects { get { return s_effects; } }

        public static void AddEffectToScreen(EffectInstance _effect)
        {
            if (!s_effects.Contains(_effect))
                s_effects.Add(_effect);
        }

        public static void RemoveEffectFromScreen(EffectInstance _effect)
        {
            s_effects.Remove(_effect);
        }

        internal static void Update()
        {
            foreach (EffectInstance effect in s_effects.ToArray())
            {
                if (!effect.Pausable || !Pause.Paused)
                    effect.Update();
            }
        }

        internal static void ResizeBuffers()
        {
            for (int i = 0; i < s_buffers.Length; i++)
            {
                s_buffers[i]?.Dispose();
                s_buffers[i] = null;
            }
        }

        /// <summary>Draws the source through each effect in turn and returns the last picture.</summary>
        public static RenderTarget2D Apply(SpriteBatch _spriteBatch, RenderTarget2D _source)
        {
            GraphicsDevice device = _spriteBatch.GraphicsDevice;
            RenderTarget2D current = _source;
            int next = 0;
            foreach (EffectInstance effect in s_effects)
            {
                if (effect.Effect == null)
                    continue;
                if (s_buffers[next] == null)
                    s_buffers[next] = new RenderTarget2D(device, _source.Width, _source.Height);
                RenderTarget2D target = s_buffers[next];
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                _spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.PointClamp, null, null, effect.Effect);
                _spriteBatch.Draw(current, Vector2.Zero, Color.White);
                _spriteBatch.End();
                current = target;
                next = 1 - next;
            }
            return current;
        }
    }
}
