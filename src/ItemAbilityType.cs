/*
 * An empty internal class that declares no fields, properties or methods.
 */
namespace DadQuest.src
{
    class ItemAbilityType
    {
    }
}
