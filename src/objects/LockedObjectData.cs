/*
 * Persistent lock state for a locked object; new instances start Locked.
 */
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public class LockedObjectData : PersistentData
    {
        public LockState LockState;

        public LockedObjectData()
        {
            LockState = LockState.Locked;
        }
    }
}
