/*
 * Abstract door built on LockedObject that starts unlocked unless connected buttons lock it.
 * Interacting runs UnlockSequence. When unlocked, it calls the subclass's HandleDoorTransfer; when
 * locked, it plays the locked conversation anchored above the door.
 */
using Dad.components;
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using System.Collections;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public abstract class Door : LockedObject
    {
        protected IEnumerator       m_unlockSequence;

        public Door () : base()
        {
            m_defaultLockState = LockState.Unlocked;
        }

        protected override void HandleInteraction ()
        {
            // m_unlockSequence also gates CanInteract, so only one sequence runs at a time.
            if(m_unlockSequence == null)
            {
                m_unlockSequence = UnlockSequence();
                StartCoroutine("UnlockSequence", m_unlockSequence);
            }
        }

        protected virtual IEnumerator UnlockSequence ()
        {
            if(LockState == LockState.Unlocked)
            {
                OnUnlockedDoor();
                // Leaves m_unlockSequence set, so after a transfer the door stays non-interactive.
                // Only the locked branch clears it, allowing another try.
                yield break;
            }

            OnLockedDoor();
            m_unlockSequence = null;
        }

        protected virtual void OnUnlockedDoor ()
        {
            HandleDoorTransfer();
        }

        protected virtual void OnLockedDoor ()
        {
            m_speakerComponent.StartAnchoredConversation(new Vector2(0, -m_sprite.Height));
        }

        public abstract void HandleDoorTransfer ();

        protected override bool CanInteract ()
        {
            return Active && m_unlockSequence == null;
        }

        protected override void CreateInteractionIndicator ()
        {
            CreateDefaultInteractionIndicator(new Vector2(0, 0));
        }

        protected override bool CanDisplayInteractionIndicator ()
        {
            // Hides the prompt while the locked line is being spoken.
            return base.CanDisplayInteractionIndicator() && !m_speakerComponent.IsSpeaking;
        }
    }
}
