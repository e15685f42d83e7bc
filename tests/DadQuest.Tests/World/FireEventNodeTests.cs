// Fire-event nodes: a node fires its tag when a connected button switches on; a persistent one
// fires once for good, remembered in the data the level keeps for it.
using System.Collections.Generic;
using Dad;
using DadQuest.src;
using DadQuest.src.events;
using DadQuest.src.objects;
using Newtonsoft.Json;
using DadQuest.Tests.Player;
using Xunit;

namespace DadQuest.Tests.World
{
    /// <summary>
    /// Counts the FireNodeEvent tags a PersistentFireEventNode sends in answer to ButtonEvents,
    /// before and after its data is rebuilt.
    /// </summary>
    public class FireEventNodeTests
    {
        [Fact]
        public void PersistentNodeFiresOnceAndStaysFiredWhenItsSavedStateIsRestored()
        {
            Scene scene = PlayerWorld.NewScene();
            List<string> fired = new List<string>();
            // Records the tag of every FireNodeEvent.
            EventListener listener = new EventListener(_e => fired.Add(((FireNodeEvent)_e).Tag));
            listener.SubscribeToEvent(EventType.FireNodeEvent);

            DQGameObject button = new DQGameObject();
            DQGameObject otherButton = new DQGameObject();
            PersistentFireEventNodeData data = new PersistentFireEventNodeData();
            PersistentFireEventNode node = new PersistentFireEventNode();
            // The node is given "OpenGate" as the tag it reports and one connected button.
            node.InitState("", "OpenGate", new[] { button });
            node.Init(data);
            scene.AddGameObject(node);

            EventManager.FireEvent(new ButtonEvent(EventType.ButtonEvent, true, otherButton));
            EventManager.FireEvent(new ButtonEvent(EventType.ButtonEvent, false, button));
            // An on event from a button that is not connected, and an off event from the connected
            // one, both fire nothing.
            Assert.Empty(fired);

            EventManager.FireEvent(new ButtonEvent(EventType.ButtonEvent, true, button));
            EventManager.FireEvent(new ButtonEvent(EventType.ButtonEvent, true, button));
            // Two on events from the connected button fire the tag once, which is what makes the
            // node persistent.
            Assert.Equal(new[] { "OpenGate" }, fired);

            // The next visit builds a new node from the kept state.
            scene.RemoveGameObject(node);
            // A JSON round trip, so only what serializes carries the fired state over to the new
            // node.
            PersistentFireEventNodeData restored = JsonConvert.DeserializeObject<PersistentFireEventNodeData>(JsonConvert.SerializeObject(data));
            PersistentFireEventNode revisited = new PersistentFireEventNode();
            revisited.InitState("", "OpenGate", new[] { button });
            revisited.Init(restored);
            scene.AddGameObject(revisited);

            EventManager.FireEvent(new ButtonEvent(EventType.ButtonEvent, true, button));
            // The rebuilt node, given the restored data, stays silent: the list still holds only
            // the first tag.
            Assert.Single(fired);
        }
    }
}
