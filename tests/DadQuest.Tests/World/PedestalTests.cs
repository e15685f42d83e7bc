// Pedestal activation: the event names a pedestal by ID; that pedestal sinks out of sight or rises
// back over the given time, and the others stay as they are.
using Dad;
using DadQuest.src.events;
using DadQuest.src.objects;
using Microsoft.Xna.Framework;
using DadQuest.Tests.Player;
using Xunit;

namespace DadQuest.Tests.World
{
    public class PedestalTests
    {
        /// <summary>
        /// Sets the ID before adding, since activation events pick a pedestal by that ID, then
        /// initialises state and data once it is in the scene.
        /// </summary>
        private static ChildPedestal Place(Scene _scene, string _id, float _x)
        {
            ChildPedestal pedestal = new ChildPedestal();
            pedestal.ID = _id;
            _scene.AddGameObject(pedestal, new Vector2(_x, 100));
            pedestal.InitState("Male", "", null);
            pedestal.Init(new PedestalData());
            return pedestal;
        }

        [Fact]
        public void ActivationEventReachesThePedestalItNamesWhichSinksAndRises()
        {
            Scene scene = PlayerWorld.NewScene();
            ChildPedestal first = Place(scene, "Pedestal1", 100);
            ChildPedestal second = Place(scene, "Pedestal2", 200);

            // Deactivates only "Pedestal1" over 0.25 s. The 24 frames that follow (0.4 s at 1/60 s
            // a frame) outlast that time.
            EventManager.FireEvent(new PedestalActivationEvent(EventType.PedestalActivationEvent, "Pedestal1", false, 0.25f));
            PlayerWorld.Run(24);
            Assert.False(first.m_activeState);
            // A positive Y sprite offset shows that the pedestal has sunk.
            Assert.True(first.Sprite.Offset.Y > 0);
            Assert.True(second.m_activeState);
            // The pedestal the event did not name is still active, with no offset.
            Assert.Equal(Vector2.Zero, second.Sprite.Offset);

            EventManager.FireEvent(new PedestalActivationEvent(EventType.PedestalActivationEvent, "Pedestal1", true, 0.25f));
            PlayerWorld.Run(24);
            Assert.True(first.m_activeState);
            // Activating it again brings the sprite offset back to exactly zero.
            Assert.Equal(Vector2.Zero, first.Sprite.Offset);
        }
    }
}
