// ObjectPoolDefines: the names of the object pools that a level scene sets up for its objects.
namespace DadQuest.src
{
    public static class ObjectPoolDefines
    {
        /// <summary>
        /// Pool names, as the objects that spawn from and return to these pools spell them.
        /// </summary>
        public static class Pools
        {
            public const string AttackCollider = "AttackCollider";
            public const string ItemEffects = "ItemEffects";
        }
    }
}
