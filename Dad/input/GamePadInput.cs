using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Dad.input
{
    /// <summary>This frame's and last frame's state of one game pad.</summary>
    public class GamePadInput
    {
        private readonly PlayerIndex m_index;
        private GamePadState m_state;
        private GamePadState m_stateOld;

        /// <summary>Raised when the pad is plugged in (true) or pulled out (false).</summary>
        public event Action<GamePadInput, bool> ConnectionChanged;

        public GamePadInput(PlayerIndex _index)
        {
            m_index = _index;
        }

        public Vector2 LeftStick { get { return m_state.ThumbSticks.Left; } }
        public Vector2 LeftStickPrev { get { return m_stateOld.ThumbSticks.Left; } }
        public Vector2 RightStick { get { return m_state.ThumbSticks.Right; } }
        public Vector2 RightStickPrev { get { return m_stateOld.ThumbSticks.Right; } }
        public float LeftTrigger { get { return m_state.Triggers.Left; } }
        public float LeftTriggerPrev { get { return m_stateOld.Triggers.Left; } }
        public float RightTrigger { get { return m_state.Triggers.Right; } }
        public float RightTriggerPrev { get { return m_stateOld.Triggers.Right; } }

        public bool IsConnected()
        {
            return m_state.IsConnected;
        }

        /// <summary>Whether the button is down this frame.</summary>
        public bool Check(Buttons _button)
        {
            return m_state.IsButtonDown(_button);
        }

        /// <summary>Whether the button went down this frame.</summary>
        public bool Pressed(Buttons _button)
        {
            return m_state.IsButtonDown(_button) && m_stateOld.IsButtonUp(_button);
        }

        /// <summary>Whether the button came up this frame.</summary>
        public bool Released(Buttons _button)
        {
            return m_state.IsButtonUp(_button) && m_stateOld.IsButtonDown(_button);
        }

        internal void Update(bool _read)
        {
            m_stateOld = m_state;
            m_state = _read ? GamePad.GetState(m_index) : GamePadState.Default;
            if (m_state.IsConnected != m_stateOld.IsConnected)
                ConnectionChanged?.Invoke(this, m_state.IsConnected);
        }
    }
}
