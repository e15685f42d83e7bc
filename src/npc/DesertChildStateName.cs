/*
 * Names the desert child NPC states, with Throw pinned at zero.
 */
namespace DadQuest.src.npc
{
    public enum DesertChildStateName { Throw = 0,  ThrowHit, Idle, Summon};
}
