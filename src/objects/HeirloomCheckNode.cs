/*
 * Passive button pressed while the heirloom named by its Tag is equipped. It checks once in
 * PostInit and again one frame after each HeirloomReceived event via a coroutine. A Tag that
 * parses to no HeirloomEnum leaves it released.
 */
using DadQuest.src.events;
using DadQuest.src.inventory;
using System;

namespace DadQuest.src.objects
{
    public class HeirloomCheckNode : PassiveButtonBase
    {
        /// <summary>
        /// Parses Tag on every read and yields null when Tag names no HeirloomEnum; KeyDoor reads
        /// .Value from it, which throws in that case.
        /// </summary>
        public HeirloomEnum? Heirloom
        {
            get
            {
                HeirloomEnum item;
                if (Enum.TryParse(Tag, out item))
                {
                    return item;
                }
                return null;
            }
        }

        public HeirloomCheckNode() : base()
        {
            this.SubscribeToEvent(src.events.EventType.HeirloomReceived);
        }
        public override void PostInit()
        {
            base.PostInit();

            if (Tag != "")
            {
                Check(Tag);
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch (_gameEvent.Type)
            {
                case EventType.HeirloomReceived:
                    // Every received heirloom triggers a re-check of the equipped state, whichever
                    // heirloom arrived; on the next frame, as the heirloom is added to the
                    // inventory and equipped only after this event.
                    StartCoroutine("Check", CheckNextFrame());
                    break;
            }
        }

        /// <summary>
        /// Yielding null once lets one frame pass before Check runs.
        /// </summary>
        private System.Collections.IEnumerator CheckNextFrame()
        {
            yield return null;
            Check(Tag);
        }

        private void Check(string _tag)
        {
            bool flagValid = false;
            HeirloomEnum heirloom;

            // Enum.TryParse is case-sensitive here and also accepts numeric strings, so a Tag such
            // as "2" maps to the enum value 2.
            if (Enum.TryParse(_tag, out heirloom))
            {
                // valid flag
                flagValid = Inventory.HasHeirloomEquipped(heirloom);
            }

            // Presses when equipped; releases only if currently pressed, so a released node is not
            // set again.
            if (flagValid)
            {
                SetState(true, true);
            }
            else if (m_state)
            {
                SetState(false, true);
            }
        }
    }
}
