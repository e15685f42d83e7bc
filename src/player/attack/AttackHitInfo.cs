namespace DadQuest.src.player.attack
{
    // Defines information about the result of this attack hit
    public struct AttackHitInfo
    {
        // If it succeeded or not
        public bool Success;
        // The object that was hit
        public Dad.GameObject HitObject;
        // The damage dealt
        public int Damage;
        // Attack definition for particle generation
        public AttackInstance Attack;
    }
}
