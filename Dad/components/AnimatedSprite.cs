// AnimatedSprite: a sprite sheet cut into equal frames and played as named animations.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad.components
{
    /// <summary>
    /// A sheet cut into frames of FrameWidth by FrameHeight, numbered left to right, top to
    /// bottom. An animation is a list of frame numbers shown at a rate in frames per second; a
    /// rate of 0 holds its first frame. Each time an animation reaches its last frame the
    /// animation-end callback gets its name: a looping one then starts over, another stays on its
    /// last frame.
    /// </summary>
    public class AnimatedSprite : Sprite
    {
        private class Animation
        {
            public string Name;
            public int[] Frames;
            public float Rate;
            public bool Loop;
        }

        private readonly Dictionary<string, Animation> m_animations = new Dictionary<string, Animation>();
        private readonly int m_frameWidth;
        private readonly int m_frameHeight;
        private Animation m_current;
        private int m_index;
        private float m_timer;
        private bool m_playing;
        private uint m_frame;
        protected Action<string> m_animationEnd;

        /// <summary>Raised as playback moves on: the animation's name and its new frame index.</summary>
        public event Action<string, uint> FrameChanged;

        public AnimatedSprite(Texture2D _texture, int _frameWidth, int _frameHeight, Action<string> _animationEnd = null)
            : base(_texture, new Rectangle(0, 0, _frameWidth, _frameHeight))
        {
            m_frameWidth = _frameWidth;
            m_frameHeight = _frameHeight;
            m_animationEnd = _animationEnd;
        }

        public AnimatedSprite(Texture2D _texture, uint _frameWidth, uint _frameHeight, Action<string> _animationEnd = null)
            : this(_texture, (int)_frameWidth, (int)_frameHeight, _animationEnd)
        {
        }

        /// <summary>The sheet frame now shown.</summary>
        public uint Frame { get { return m_frame; } }

        /// <summary>Name of the animation last played, or null.</summary>
        public string CurrentAnimation { get { return m_current?.Name; } }

        public override Rectangle SourceRect
        {
            get
            {
                int columns = m_sourceTex == null ? 1 : Math.Max(1, m_sourceTex.Width / m_frameWidth);
                return new Rectangle((int)(m_frame % columns) * m_frameWidth, (int)(m_frame / columns) * m_frameHeight, m_frameWidth, m_frameHeight);
            }
            set { m_sourceRect = value; }
        }

        public void AddAnimation(string _name, int[] _frames, float _rate = 0f, bool _loop = true)
        {
            m_animations[_name] = new Animation { Name = _name, Frames = _frames, Rate = _rate, Loop = _loop };
        }

        /// <summary>An animation that shows one frame.</summary>
        public void AddAnimation(string _name, int _frame)
        {
            AddAnimation(_name, new[] { _frame });
        }

        /// <summary>
        /// Starts the named animation at _startFrame (an index into its frames). Playing the
        /// current animation again does nothing unless _restart is set, so a finished one stays
        /// finished. Unknown names are ignored.
        /// </summary>
        public void PlayAnimation(string _name, bool _restart = false, int _startFrame = 0)
        {
            if (!m_animations.TryGetValue(_name, out Animation animation))
                return;
            if (animation == m_current && !_restart)
                return;
            m_current = animation;
            m_index = MathHelper.Clamp(_startFrame, 0, animation.Frames.Length - 1);
            m_timer = 0f;
            m_playing = true;
            m_frame = (uint)animation.Frames[m_index];
        }

        /// <summary>Shows the given sheet frame and stops the animation there.</summary>
        public void SetFrame(uint _frame)
        {
            m_frame = _frame;
            m_playing = false;
        }

        public void SetFrame(int _frame)
        {
            SetFrame((uint)_frame);
        }

        public override void Update()
        {
            base.Update();
            if (!m_playing || m_current.Rate <= 0f)
                return;

            m_timer += m_current.Rate * Time.DeltaTime;
            while (m_timer >= 1f && m_playing)
            {
                m_timer -= 1f;
                Animation animation = m_current;
                if (m_index + 1 < animation.Frames.Length)
                {
                    m_index++;
                    m_frame = (uint)animation.Frames[m_index];
                    FrameChanged?.Invoke(animation.Name, (uint)m_index);
                    continue;
                }

                if (animation.Loop)
                {
                    m_index = 0;
                    m_frame = (uint)animation.Frames[0];
                    FrameChanged?.Invoke(animation.Name, 0u);
                }
                else
                {
                    m_playing = false;
                }
                m_animationEnd?.Invoke(animation.Name);
                // The callback may have started another animation; its time starts now.
                if (m_current != animation)
                    m_timer = 0f;
            }
        }
    }

    /// <summary>An animated sprite whose animation-end callback can be changed after it is made.</summary>
    public class AnimatedObject : AnimatedSprite
    {
        public AnimatedObject(Texture2D _texture, int _frameWidth, int _frameHeight, Action<string> _animationEnd = null)
            : base(_texture, _frameWidth, _frameHeight, _animationEnd)
        {
        }

        public void ChangeAnimation(string _name)
        {
            PlayAnimation(_name);
        }

        public void SetAnimationEndFunction(Action<string> _animationEnd)
        {
            m_animationEnd = _animationEnd;
        }
    }
}
