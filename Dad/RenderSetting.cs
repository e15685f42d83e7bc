using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>
    /// How an object is drawn. World kinds go through a camera (the object's own, else the
    /// scene's main camera, moved by Parallax); the other kinds are placed in screen pixels.
    /// Persistent is the full-screen conversation's box and portraits, placed on the screen;
    /// Temporary is the death fade over the whole screen.
    /// </summary>
    public enum RenderSettingType
    {
        Normal,
        World,
        Camera,
        Parallax,
        Persistent,
        Temporary,
        Target,
        Screen,
        screenSpace,
        UI,
        Interface,
        RelativeToCamera,
        Relative,
        UseCameraPosition,
        Viewport,
        NormalAlpha,
        Hack,
    }

    public class RenderSetting
    {
        private Viewport? m_viewport;

        public RenderSettingType Type = RenderSettingType.Normal;
        /// <summary>Camera the object is drawn through; null means the scene's main camera.</summary>
        public Camera Camera;
        /// <summary>How far the object follows the camera on each axis (1 moves with the world).</summary>
        public Vector2 Parallax = Vector2.One;
        /// <summary>Effect the object is drawn with, or null.</summary>
        public Effect Effect;
        /// <summary>Where Effect is null, the object is drawn once through each of these.</summary>
        public List<Effect> Effects { get; } = new List<Effect>();

        /// <summary>The part of the screen the object is drawn into; the whole screen by default.</summary>
        public Viewport Viewport
        {
            get { return m_viewport ?? new Viewport(0, 0, Screen.Width, Screen.Height); }
            set { m_viewport = value; }
        }

        public bool HasViewport { get { return m_viewport.HasValue; } }

        public bool IsWorld
        {
            get
            {
                switch (Type)
                {
                    case RenderSettingType.Normal:
                    case RenderSettingType.World:
                    case RenderSettingType.Camera:
                    case RenderSettingType.Parallax:
                    case RenderSettingType.Target:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
