// Base of the pooled shots enemies fire at the dad; each subclass builds its own parts.
using Dad;

namespace DadQuest.src.player.attack
{
    /// <summary>
    /// A projectile fired by an enemy. Subclasses add their sprite, hit box and physics, and put
    /// the damage their attacks carry in Damage when spawned from a pool.
    /// </summary>
    public class EnemyBullet : GameObject
    {
        /// <summary>
        /// Damage of the attacks this shot sends on touching the player.
        /// </summary>
        public int Damage { get; set; }

        public EnemyBullet(string _name, string _tag) : base(_name, _tag)
        {
        }
    }
}
