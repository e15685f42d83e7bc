// HudContextNode and its checks: objects that make a hud element open while the player is near
// them or they are on screen (e.g. the health bar near enemies, gravel near a shop).
using Microsoft.Xna.Framework;
using Dad;
using DadQuest.src.hud;

namespace DadQuest.src.components
{
    /// <summary>
    /// Registers its object with the hud: the hud element of ElementType opens while Check passes
    /// for any of the element's nodes.
    /// </summary>
    public class HudContextNode : Component
    {
        private Hud m_registeredHud;

        public Hud.HudElementType ElementType { get; private set; }
        public HudContextCheck Check { get; private set; }

        public HudContextNode(Hud.HudElementType _elementType, HudContextCheck _check)
        {
            ElementType = _elementType;
            Check = _check;
        }

        public override void Start()
        {
            base.Start();

            // Once per hud: a pooled object that joins the scene again is already known.
            if (Hud.Instance != null && Hud.Instance != m_registeredHud)
            {
                Hud.Instance.AddContextNode(this);
                m_registeredHud = Hud.Instance;
            }
        }
    }

    /// <summary>Decides whether a context node's object is relevant to the player now.</summary>
    public abstract class HudContextCheck
    {
        public abstract bool Check(GameObject _player, GameObject _gameObject);
    }

    /// <summary>Passes while the object is within Distance of the player on both axes.</summary>
    public class HudDistanceCheck : HudContextCheck
    {
        public Vector2 Distance;

        public HudDistanceCheck(Vector2 _distance)
        {
            Distance = _distance;
        }

        public override bool Check(GameObject _player, GameObject _gameObject)
        {
            if (_player == null || _gameObject.Scene == null)
                return false;
            Vector2 difference = _gameObject.Position - _player.Position;
            return System.Math.Abs(difference.X) <= Distance.X && System.Math.Abs(difference.Y) <= Distance.Y;
        }
    }

    /// <summary>Passes while the object is in a scene and on screen.</summary>
    public class HudOnScreenCheck : HudContextCheck
    {
        public override bool Check(GameObject _player, GameObject _gameObject)
        {
            return _gameObject.Scene != null && _gameObject.OnScreen();
        }
    }
}
