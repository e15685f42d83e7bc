/*
 * Forms the game's scene base: it casts every incoming event to GameEvent and passes it to an
 * overridable HandleEvent. It also wraps subscription so callers pass the game's EventType instead
 * of raw integers. Init sets up ToyManager before the base scene initializes, and LateUpdate
 * toggles fullscreen when F4 is pressed.
 */
using Dad;
using Dad.input;
using DadQuest.src.events;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.src.scenes
{
    public class DQScene : Scene
    {
        public DQScene() : base()
        {
        }

        protected override void HandleEventPrivate(Event _event)
        {
            base.HandleEventPrivate(_event);
            // The cast throws InvalidCastException if an event that is not a GameEvent reaches
            // this scene.
            HandleEvent((GameEvent)_event);
        }

        protected virtual void HandleEvent(GameEvent _gameEvent)
        {
        }

        public void SubscribeToEvent(EventType _eventType)
        {
            // The EventType is converted to its integer value, which is what the base Scene
            // subscribes by.
            base.SubscribeToEvent((int)_eventType);
        }

        public void UnsubscribeFromEvent(EventType _eventType)
        {
            base.UnsubscribeFromEvent((int)_eventType);
        }

        public override void Init()
        {
            // ToyManager is initialized before base.Init, so it is ready when the base scene's
            // initialization runs.
            ToyManager.Init();
            base.Init();
        }

        public override void LateUpdate()
        {
            base.LateUpdate();
            // Used global for debugging purposes
            if (Input.Keyboard.Pressed(Keys.F4))
            {
                ((DadGame)DadEngine.Instance).ToggleFullscreen();
            }
        }
    }
}
