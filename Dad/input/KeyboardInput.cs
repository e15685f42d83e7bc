using Microsoft.Xna.Framework.Input;

namespace Dad.input
{
    /// <summary>This frame's and last frame's keyboard: held keys, and keys pressed or released this frame.</summary>
    public class KeyboardInput
    {
        private KeyboardState m_state;
        private KeyboardState m_stateOld;
        private KeyboardState? m_given;

        /// <summary>Whether the key is down this frame.</summary>
        public bool Check(Keys _key)
        {
            return m_state.IsKeyDown(_key);
        }

        /// <summary>Whether the key went down this frame.</summary>
        public bool Pressed(Keys _key)
        {
            return m_state.IsKeyDown(_key) && m_stateOld.IsKeyUp(_key);
        }

        /// <summary>Whether the key came up this frame.</summary>
        public bool Released(Keys _key)
        {
            return m_state.IsKeyUp(_key) && m_stateOld.IsKeyDown(_key);
        }

        /// <summary>Gives the state the next frame takes instead of reading the keyboard (tests, replays).</summary>
        public void SetState(KeyboardState _state)
        {
            m_given = _state;
        }

        internal void Update(bool _read)
        {
            m_stateOld = m_state;
            m_state = m_given ?? (_read ? Keyboard.GetState() : new KeyboardState());
            m_given = null;
        }
    }
}
