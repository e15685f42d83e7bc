/*
 * Game event that carries one ChildAbilityData; the ability display casts ChildAbilityAdded events
 * to this type to read the added ability.
 */
#region using

using DadQuest.src.player.child;

#endregion // using

namespace DadQuest.src.events
{
    public class ChildAbilityEvent : GameEvent
    {
        public ChildAbilityData Ability;

        public ChildAbilityEvent(EventType _type, ChildAbilityData _ability)
            : base(_type)
        {
            Ability = _ability;
        }
    }
}
