/*
 * Abstract base for objects opened by connected buttons. Each ButtonBase connection is tracked in
 * m_locks with its last known state. ButtonEvents from those buttons update the map, and
 * CheckIfOpen then recomputes the lock. OnOpened or OnClosed is called, and a LockedObjectEvent is
 * fired, only when the state actually changes. Init must supply LockData before PostInit, because
 * LockState reads and writes through it.
 */
using Dad.components;
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;
using DadQuest.src.events;
using DadQuest.src.player;

namespace DadQuest.src.objects
{
    public abstract class LockedObject : InteractableObject
    {
        public LockedObjectData         LockData;
        protected SpeakerComponent      m_speakerComponent;

        /// <summary>
        /// The value is the button's last reported State; every value must be true for the object
        /// to be unlocked.
        /// </summary>
        protected Dictionary<GameObject, bool> m_locks;
        protected LockState LockState
        {
            get { return LockData.LockState; }
            set { LockData.LockState = value; }
        }
        protected LockState             m_defaultLockState;

        public LockedObject (string _name = null, string _tag = null) : base(_name, _tag)
        {
            m_locks = new Dictionary<GameObject, bool>();
            SubscribeToEvent(EventType.ButtonEvent);
        }

        public void Init (LockedObjectData _data)
        {
            LockData = _data;
        }

        public override void PostInit ()
        {
            base.PostInit();

            InitLocks();

            CreateLockedText();
        }

        protected virtual void InitLocks ()
        {
            // Objects with no connections keep the default state and skip CheckIfOpen here.
            // Connections that are not ButtonBase are ignored.
            LockState = m_defaultLockState;
            if(HasConnections)
            {
                for(int i = 0, l = Connections.Length; i < l; i++)
                {
                    ButtonBase button = Connections[i] as ButtonBase;
                    if(button != null)
                    {
                        m_locks.Add(button, button.State);
                    }
                }

                CheckIfOpen();
            }
        }

        protected virtual void CheckIfOpen ()
        {
            LockState previousLockState = LockState;
            // Unlocked unless any tracked button is false, so an empty map gives Unlocked. For
            // example, buttons A true and B false give Locked. When B reports true, the state
            // flips to Unlocked, OnOpened runs and the event fires.
            LockState = LockState.Unlocked;
            foreach(KeyValuePair<GameObject, bool> kvp in m_locks)
            {
                if(!kvp.Value)
                {
                    LockState = LockState.Locked;
                }
            }

            if(previousLockState == LockState.Locked && LockState == LockState.Unlocked)
            {
                OnOpened();
            }
            else if(previousLockState == LockState.Unlocked && LockState == LockState.Locked)
            {
                OnClosed();
            }

            // Only real transitions raise hooks or events, so repeated button events with no net
            // change do nothing.
            if(previousLockState != LockState)
            {
                EventManager.FireEvent(new LockedObjectEvent(EventType.LockedObjectEvent, LockState, this));
            }
        }

        protected override void HandleEvent (GameEvent _gameEvent)
        {
            base.HandleEvent (_gameEvent);

            switch(_gameEvent.Type)
            {
                case EventType.ButtonEvent:
                    HandleButtonEvent((ButtonEvent)_gameEvent);
                    break;
            }
        }

        protected virtual void HandleButtonEvent (ButtonEvent _buttonEvent)
        {
            if(HasConnections && Connections.Contains(_buttonEvent.Source) && _buttonEvent.Source is ButtonBase)
            {
                // The indexer adds the entry if the button was not yet in the map.
                m_locks[_buttonEvent.Source] = _buttonEvent.State;
                CheckIfOpen();
            }
        }

        protected virtual void CreateLockedText ()
        {
            // Generic locked message, played by Door.OnLockedDoor. HandleLockedTextComplete is an
            // empty hook that subclasses can override for when it finishes.
            m_speakerComponent = new SpeakerComponent(new ConversationInfo(ConversationTextEnum.Locked_Generic_Incorrect, TextSequenceType.Regular, TextSequencePriorityType.Passive, false));
            m_speakerComponent.HandleConversationOver = HandleLockedTextComplete;
            AddComponent(m_speakerComponent);
        }

        protected virtual void HandleLockedTextComplete (ConversationOverEvent _event)
        {
            
        }

        protected virtual void OnOpened () { }
        protected virtual void OnOpenedImmediate() { }
        protected virtual void OnClosed () { }
        protected virtual void OnClosedImmediate() { }

        /// <summary>
        /// These set the state directly, bypassing m_locks, and fire no event. The next CheckIfOpen
        /// recomputes the state from the buttons and may override them.
        /// </summary>
        public void Lock ()
        {
            LockData.LockState = LockState.Locked;
            OnClosed();
        }

        public void LockImmediate ()
        {
            LockData.LockState = LockState.Locked;
            OnClosedImmediate();
        }

        public void Unlock ()
        {
            LockData.LockState = LockState.Unlocked;
            OnOpened();
        }

        public void UnlockImmediate ()
        {
            LockData.LockState = LockState.Unlocked;
            OnOpenedImmediate();
        }
    }
}
