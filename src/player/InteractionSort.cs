using System.Collections.Generic;

namespace DadQuest.src.player
{
    /// <summary>
    /// Orders offered interactions by rising priority, so the highest-priority one ends up last,
    /// where PlayerInteractQueue takes its winner from.
    /// </summary>
    public class InteractionSort : IComparer<Interaction>
    {
        public int Compare(Interaction _a, Interaction _b)
        {
            return _a.Priority.CompareTo(_b.Priority);
        }
    }
}
