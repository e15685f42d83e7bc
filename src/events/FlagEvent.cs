/*
 * Event carrying the key string of a flag; Flags.SetBool, SetInt and SetString fire it after every
 * set.
 */
using System;
using Dad;

using DadQuest.src.cutscenes;

namespace DadQuest.src.events
{
    [Serializable]
    public class FlagEvent : GameEvent
    {
        private string m_flagType;

        public string FlagType
        {
            get { return m_flagType; }
        }

        public FlagEvent(EventType _eventType, string _flagType) : base(_eventType)
        {
            m_flagType = _flagType;
        }

    } // Class
}
