// ParticleEmitter: named pools of short-lived particles, emitted at world positions.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad.tween;

namespace Dad.components
{
    /// <summary>What a particle looks like: a texture, the part of it shown, and the point it turns about.</summary>
    public class ParticleDefinition
    {
        internal Texture2D Texture;
        internal Rectangle SourceRect;
        internal Vector2 Origin;

        /// <summary>The whole texture, turning about its middle.</summary>
        public ParticleDefinition(Texture2D tex2D)
            : this(tex2D, tex2D.Bounds, new Vector2(tex2D.Width / 2f, tex2D.Height / 2f))
        {
        }

        public ParticleDefinition(Texture2D tex2D, Rectangle sourceRect, Vector2 origin)
        {
            Texture = tex2D;
            SourceRect = sourceRect;
            Origin = origin;
        }

        internal virtual Particle CreateParticle()
        {
            return new Particle();
        }
    }

    /// <summary>A sheet cut into frames of FrameSize; the particle plays Frames in turn.</summary>
    public class AnimatedParticleDefinition : ParticleDefinition
    {
        internal Point FrameSize;
        internal int[] Frames;

        public AnimatedParticleDefinition(Texture2D _texture, Point _frameSize, int[] _frames)
            : base(_texture, new Rectangle(Point.Zero, _frameSize), _frameSize.ToVector2() / 2f)
        {
            FrameSize = _frameSize;
            Frames = _frames;
        }

        internal override Particle CreateParticle()
        {
            return new AnimatedParticle();
        }
    }

    /// <summary>
    /// How one particle starts and moves: it lives LifeTime seconds; Velocity changes by
    /// Acceleration each second; it starts turned StartRotation radians and spins RotationSpeed
    /// degrees a second. Scale and colour start at StartScale and StartColor, or follow their
    /// tweens where these are set.
    /// </summary>
    public class ParticleInitInfo
    {
        internal float LifeTime;
        internal Vector2 Velocity;
        internal Vector2 Acceleration;
        public float StartRotation;
        internal float RotationSpeed;
        public Vector2 StartScale = Vector2.One;
        public Color StartColor = Color.White;

        internal bool ScaleTweened;
        internal Vector2 ScaleFrom;
        internal Vector2 ScaleTo;
        internal float ScaleDuration;
        internal EaseFunc ScaleEase;

        internal bool ColorTweened;
        internal Color ColorFrom;
        internal Color ColorTo;
        internal float ColorDuration;
        internal EaseFunc ColorEase;

        public ParticleInitInfo(float _lifeTime)
        {
            LifeTime = _lifeTime;
        }

        public void SetPhysics(Vector2 _velocity, Vector2 _acceleration, float _rotation = 0f, float _rotationSpeed = 0f)
        {
            Velocity = _velocity;
            Acceleration = _acceleration;
            StartRotation = _rotation;
            RotationSpeed = _rotationSpeed;
        }

        /// <summary>Scale goes from _from to _to over _duration seconds, eased by _ease (0..1 to 0..1).</summary>
        public void SetScaleTween(Vector2 _from, Vector2 _to, float _duration, EaseFunc _ease)
        {
            ScaleTweened = true;
            ScaleFrom = _from;
            ScaleTo = _to;
            ScaleDuration = _duration;
            ScaleEase = _ease;
        }

        /// <summary>Colour goes from _from to _to over _duration seconds, eased by _ease (0..1 to 0..1).</summary>
        public void SetColorTween(Color _from, Color _to, float _duration, EaseFunc _ease)
        {
            ColorTweened = true;
            ColorFrom = _from;
            ColorTo = _to;
            ColorDuration = _duration;
            ColorEase = _ease;
        }
    }

    /// <summary>
    /// Start of an animated particle: frames advance FrameRate a second (0 holds the first);
    /// with Loop they start over, and with EndOnAnimationEnd a particle whose frames can run
    /// out ends then instead of after LifeTime.
    /// </summary>
    public class AnimatedParticleInitInfo : ParticleInitInfo
    {
        internal float FrameRate;
        internal bool Loop;
        internal bool EndOnAnimationEnd;
        public SpriteEffects Flippage = SpriteEffects.None;

        public AnimatedParticleInitInfo(float _lifeTime, float _frameRate, bool _loop = false, bool _endOnAnimationEnd = false)
            : base(_lifeTime)
        {
            FrameRate = _frameRate;
            Loop = _loop;
            EndOnAnimationEnd = _endOnAnimationEnd;
        }
    }

    /// <summary>One particle, alive from Emit until its life runs out.</summary>
    public class Particle
    {
        protected ParticleDefinition m_definition;
        protected ParticleInitInfo m_info;
        protected float m_age;

        public Vector2 Position;
        internal Vector2 Velocity;
        internal float Rotation;
        internal Vector2 Scale;
        internal Color Color;
        internal SpriteEffects Flippage;
        public bool Alive { get; protected set; }

        internal virtual void Init(ParticleDefinition _definition, Vector2 _position, ParticleInitInfo _info)
        {
            m_definition = _definition;
            m_info = _info;
            m_age = 0f;
            Alive = true;
            Position = _position;
            Velocity = _info.Velocity;
            Rotation = _info.StartRotation;
            Flippage = SpriteEffects.None;
            Scale = _info.ScaleTweened ? _info.ScaleFrom : _info.StartScale;
            Color = _info.ColorTweened ? _info.ColorFrom : _info.StartColor;
        }

        internal virtual void Update(float _deltaTime)
        {
            m_age += _deltaTime;
            Velocity += m_info.Acceleration * _deltaTime;
            Position += Velocity * _deltaTime;
            Rotation += MathHelper.ToRadians(m_info.RotationSpeed) * _deltaTime;
            if (m_info.ScaleTweened)
                Scale = Vector2.Lerp(m_info.ScaleFrom, m_info.ScaleTo, Progress(m_info.ScaleDuration, m_info.ScaleEase));
            if (m_info.ColorTweened)
                Color = Color.Lerp(m_info.ColorFrom, m_info.ColorTo, Progress(m_info.ColorDuration, m_info.ColorEase));
            if (m_age >= m_info.LifeTime)
                Alive = false;
        }

        private float Progress(float _duration, EaseFunc _ease)
        {
            float t = _duration <= 0f ? 1f : MathHelper.Clamp(m_age / _duration, 0f, 1f);
            return _ease == null ? t : _ease(t);
        }

        protected virtual Rectangle SourceRect { get { return m_definition.SourceRect; } }

        internal void Render(SpriteBatch _spriteBatch)
        {
            _spriteBatch.Draw(m_definition.Texture, Position, SourceRect, DrawHelper.Premultiply(Color), Rotation, m_definition.Origin, Scale, Flippage, 0f);
        }
    }

    /// <summary>A particle showing frames of its sheet in turn.</summary>
    public class AnimatedParticle : Particle
    {
        private int m_index;
        private int m_frame;
        private float m_timer;
        private bool m_playing;

        internal override void Init(ParticleDefinition _definition, Vector2 _position, ParticleInitInfo _info)
        {
            base.Init(_definition, _position, _info);
            AnimatedParticleInitInfo animated = _info as AnimatedParticleInitInfo;
            if (animated != null)
                Flippage = animated.Flippage;
            m_index = 0;
            m_timer = 0f;
            m_playing = true;
            m_frame = Frames.Length > 0 ? Frames[0] : 0;
        }

        private int[] Frames { get { return ((AnimatedParticleDefinition)m_definition).Frames; } }

        /// <summary>Shows the given sheet frame and holds it.</summary>
        public void SetFrame(int _frame)
        {
            m_frame = _frame;
            m_playing = false;
        }

        internal override void Update(float _deltaTime)
        {
            AnimatedParticleInitInfo info = m_info as AnimatedParticleInitInfo;
            float rate = info != null ? info.FrameRate : 0f;
            bool ended = false;
            if (m_playing && rate > 0f && Frames.Length > 0)
            {
                m_timer += rate * _deltaTime;
                while (m_timer >= 1f && !ended)
                {
                    m_timer -= 1f;
                    if (m_index + 1 < Frames.Length)
                    {
                        m_index++;
                    }
                    else if (info.Loop)
                    {
                        m_index = 0;
                    }
                    else
                    {
                        ended = true;
                    }
                    m_frame = Frames[m_index];
                }
            }

            // Only an animation that can run out replaces the life time.
            bool endOnAnimation = info != null && info.EndOnAnimationEnd && rate > 0f && !info.Loop;
            base.Update(_deltaTime);
            if (endOnAnimation)
                Alive = !ended;
        }

        protected override Rectangle SourceRect
        {
            get
            {
                Point size = ((AnimatedParticleDefinition)m_definition).FrameSize;
                int columns = Math.Max(1, m_definition.Texture.Width / size.X);
                return new Rectangle(m_frame % columns * size.X, m_frame / columns * size.Y, size.X, size.Y);
            }
        }
    }

    /// <summary>
    /// Keeps named pools of particles and emits them at world positions. A pool with a
    /// maxAmount above 0 has at most that many alive: emitting one more ends the oldest. The
    /// emitter moves and draws its particles each frame; ended ones go back to their pool.
    /// </summary>
    public class ParticleEmitter : Component
    {
        private class ParticlePool
        {
            public ParticleDefinition Definition;
            public int MaxAmount;
            public readonly List<Particle> Alive = new List<Particle>();
            public readonly Stack<Particle> Idle = new Stack<Particle>();
        }

        private readonly Dictionary<string, ParticlePool> m_pools = new Dictionary<string, ParticlePool>();
        private readonly List<ParticlePool> m_order = new List<ParticlePool>();

        public void CreatePool(string _name, ParticleDefinition _definition, int maxAmount = 0)
        {
            ParticlePool pool = new ParticlePool { Definition = _definition, MaxAmount = maxAmount };
            if (m_pools.TryGetValue(_name, out ParticlePool old))
                m_order.Remove(old);
            m_pools[_name] = pool;
            m_order.Add(pool);
        }

        public Particle Emit(string _name, Vector2 _position, ParticleInitInfo _info)
        {
            ParticlePool pool = m_pools[_name];
            Particle particle;
            if (pool.MaxAmount > 0 && pool.Alive.Count >= pool.MaxAmount)
            {
                particle = pool.Alive[0];
                pool.Alive.RemoveAt(0);
            }
            else
            {
                particle = pool.Idle.Count > 0 ? pool.Idle.Pop() : pool.Definition.CreateParticle();
            }
            particle.Init(pool.Definition, _position, _info);
            pool.Alive.Add(particle);
            return particle;
        }

        public override void Update()
        {
            foreach (ParticlePool pool in m_order)
            {
                for (int i = pool.Alive.Count - 1; i >= 0; i--)
                {
                    Particle particle = pool.Alive[i];
                    particle.Update(Time.DeltaTime);
                    if (!particle.Alive)
                    {
                        pool.Alive.RemoveAt(i);
                        pool.Idle.Push(particle);
                    }
                }
            }
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            foreach (ParticlePool pool in m_order)
            {
                foreach (Particle particle in pool.Alive)
                    particle.Render(_spriteBatch);
            }
        }
    }
}
