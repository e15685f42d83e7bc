/*
 * Holding Control and dragging with the right mouse button moves the editor camera. The scroll
 * wheel steps through a fixed list of zoom levels. Either behaviour can be switched off with the
 * public flags. The constructor sets the camera's origin and position, and after that Update
 * writes Position and Zoom.
 */
using Dad;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor
{
    /// <summary>
    /// Allows the camera to pan and zoom based on user input.
    /// </summary>
    internal class LECameraInput : Component
    {
        public Camera Camera
        {
            get
            {
                return m_camera;
            }
        }
        public bool ZoomEnabled = true;
        public bool PanEnabled = true;

        private Camera m_camera;
        private int m_zoomIndex;
        private List<float> m_zoomValues;

        public LECameraInput(Camera _camera, Vector2 _origin)
        {
            m_camera = _camera;
            m_camera.Origin = _origin;
            m_camera.Position = m_camera.Origin;

            // Index 2 is 0.5 in the list below. No zoom is applied until the first ZoomInput call,
            // which then sets 0.5.
            m_zoomIndex = 2;
            m_zoomValues = new List<float>() { 0.1f, 0.25f, 0.5f, 0.75f, 1.0f, 1.25f, 1.5f, 1.75f, 2.0f };
        }

        public float GetZoomPercent()
        {
            return m_camera.Zoom * 100.0f;
        }

        public override void Update()
        {
            if (PanEnabled)
            {
                PanInput();
            }

            if (ZoomEnabled)
            {
                ZoomInput();
            }
        }

        public void PanInput()
        {
            if (Input.Keyboard.Check(Microsoft.Xna.Framework.Input.Keys.LeftControl)
                || Input.Keyboard.Check(Microsoft.Xna.Framework.Input.Keys.RightControl))
            {
                if (Input.Mouse.RightDown)
                {
                    // Subtracting the new position from the old one moves the camera opposite the
                    // mouse. Dividing by zoom scales the step, so at zoom 0.5 a 10-unit mouse move
                    // shifts the camera 20 units.
                    m_camera.Position += (Input.Mouse.PositionOld - Input.Mouse.Position) / m_camera.Zoom;
                }
            }
        }

        public void ZoomInput()
        {
            if (Input.Mouse.ScrollWheelValue > Input.Mouse.ScrollWheelValueOld)
            {
                // Each update moves at most one step, however far the wheel turned, and the index
                // is clamped to the ends of the list.
                m_zoomIndex = Math.Min(m_zoomValues.Count - 1, m_zoomIndex + 1);
            } else if (Input.Mouse.ScrollWheelValue < Input.Mouse.ScrollWheelValueOld)
            {
                m_zoomIndex = Math.Max(0, m_zoomIndex - 1);
            }
            // Zoom is reassigned on every update, so a zoom set elsewhere on the camera is
            // overwritten while zooming is enabled.
            m_camera.Zoom = m_zoomValues[m_zoomIndex];
        }
    }
}
