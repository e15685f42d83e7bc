/*
 * Game event that names which portrait side becomes the active speaker; the side may be null.
 */
using DadQuest.src.objects;

namespace DadQuest.src.events
{
    public class ChangeActiveSpeakerEvent : GameEvent
    {
        public PortraitSide? Side;

        public ChangeActiveSpeakerEvent(PortraitSide? _side) : base(EventType.ChangeActiveSpeakerEvent)
        {
            Side = _side;
        }
    }
}
