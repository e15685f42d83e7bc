/*
 * Names an object's lock status, with Locked as 0 and Unlocked as 1.
 */
namespace DadQuest.src.objects
{
    public enum LockState { Locked = 0, Unlocked = 1 }
}
