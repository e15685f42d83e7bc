/*
 * A game event that carries a level editor layer, held in a public field, with its event type.
 */
using DadQuest.src.leveleditor;

namespace DadQuest.src.events
{
    public class LEMapLayerEvent : GameEvent
    {
        public LELayer MapLayer;

        public LEMapLayerEvent(EventType _eventType, LELayer _mapLayer) : base(_eventType)
        {
            MapLayer = _mapLayer;
        }
    }
}
