/*
 * Passive button that mirrors a game flag. Its Tag names a FlagType, and it reads pressed while
 * Flags reports that flag set. It checks once in PostInit and again on every FlagEvent, whichever
 * flag the event concerns.
 */
using DadQuest.src.events;
using System;

namespace DadQuest.src.objects
{
    public class FlagCheckNode : PassiveButtonBase
    {
        public FlagCheckNode():base()
        {
            this.SubscribeToEvent(src.events.EventType.FlagEvent);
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
                case EventType.FlagEvent:
                    FlagEvent flagEvent = (FlagEvent)_gameEvent;
                    Check(Tag);
                    break;
            }
        }

        /// <summary>
        /// Finds the flag by comparing enum names for each value from 0 up to Flag_Num, excluding
        /// Flag_Num itself.
        /// </summary>
        private void Check(string _flagType)
        {
            bool flagValid = false;
            // A name that is no FlagType never matches and leaves the node unpressed.
            for (int i = 0; i < (int)FlagType.Flag_Num; i++)
            {
                FlagType flag = (FlagType)i;
                if (flag.ToString() == _flagType)
                {
                    if (Flags.GetBool(flag))
                    {
                        flagValid = true;
                    }
                    break;
                }
            }

            // Presses when the flag is set, but releases only if currently pressed, so an already
            // released node gets no SetState call.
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
