using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Dad.input
{
    /// <summary>
    /// This frame's and last frame's mouse. Position is in screen pixels (the window position
    /// divided by Screen.Scale); PositionUnscaled is in window pixels.
    /// </summary>
    public class MouseInput
    {
        private MouseState m_state;
        private MouseState m_stateOld;
        private Vector2 m_position;
        private Vector2 m_positionOld;
        private bool m_visible;
        private MouseState? m_given;

        public Vector2 Position { get { return m_position; } }
        public Vector2 PositionOld { get { return m_positionOld; } }
        public Vector2 PositionUnscaled { get { return new Vector2(m_state.X, m_state.Y); } }
        public Vector2 PositionDelta { get { return m_position - m_positionOld; } }

        public bool LeftDown { get { return m_state.LeftButton == ButtonState.Pressed; } }
        public bool LeftClicked { get { return LeftDown && m_stateOld.LeftButton == ButtonState.Released; } }
        public bool LeftReleased { get { return !LeftDown && m_stateOld.LeftButton == ButtonState.Pressed; } }
        public bool RightDown { get { return m_state.RightButton == ButtonState.Pressed; } }
        public bool RightClicked { get { return RightDown && m_stateOld.RightButton == ButtonState.Released; } }
        public bool RightReleased { get { return !RightDown && m_stateOld.RightButton == ButtonState.Pressed; } }

        public int ScrollWheelValue { get { return m_state.ScrollWheelValue; } }
        public int ScrollWheelValueOld { get { return m_stateOld.ScrollWheelValue; } }

        /// <summary>Whether the system pointer is shown over the window.</summary>
        public bool IsVisible
        {
            get { return DadEngine.Instance != null ? DadEngine.Instance.IsMouseVisible : m_visible; }
            set
            {
                m_visible = value;
                if (DadEngine.Instance != null)
                    DadEngine.Instance.IsMouseVisible = value;
            }
        }

        /// <summary>The world point under the mouse, seen through the camera moved by the parallax.</summary>
        public Vector2 GetWorldPosition(Camera _camera, Vector2 _parallax)
        {
            return Vector2.Transform(m_position, Matrix.Invert(_camera.GetTransform(_parallax)));
        }

        /// <summary>The mouse in the space the object is drawn in: inside its viewport, through its camera if it is drawn in the world.</summary>
        public Vector2 GetWorldPosition(GameObject _gameObject)
        {
            RenderSetting setting = _gameObject.RenderSetting;
            Vector2 position = m_position;
            if (setting.HasViewport)
                position -= new Vector2(setting.Viewport.X, setting.Viewport.Y);
            Camera camera = setting.Camera ?? _gameObject.Scene?.MainCamera;
            if (!setting.IsWorld || camera == null)
                return position;
            return Vector2.Transform(position, Matrix.Invert(camera.GetTransform(setting.Parallax)));
        }

        /// <summary>Gives the state the next frame takes instead of reading the mouse (tests, replays).</summary>
        public void SetState(MouseState _state)
        {
            m_given = _state;
        }

        internal void Update(bool _read)
        {
            m_stateOld = m_state;
            m_positionOld = m_position;
            if (m_given != null)
            {
                m_state = m_given.Value;
                m_position = PositionUnscaled / Screen.Scale;
                m_given = null;
            }
            else if (_read)
            {
                m_state = Mouse.GetState();
                m_position = PositionUnscaled / Screen.Scale;
            }
            else
            {
                // Nothing is read: the mouse stays where it was, with no button held.
                m_state = new MouseState(m_stateOld.X, m_stateOld.Y, m_stateOld.ScrollWheelValue, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            }
        }
    }
}
