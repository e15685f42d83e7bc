/*
 * A throw hit on an enemy attaches an explosive tag using the equipped toy, unless the enemy's
 * ExplosiveTag flag is already set. Hits on anything else are ignored.
 */
using Dad;
using DadQuest.src.enemies;
using DadQuest.src.inventory;
using DadQuest.src.itemEffects;
using DadQuest.src.player.attack;

namespace DadQuest.src.toys {
    public class ToyExplosiveTag : ToyAbilityHandler
    {

        protected override void OnThrowHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
        {
            AttachExplosiveTag(_hitInfo, _attackInstance);
        }

        private void AttachExplosiveTag(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
        {
            Enemy enemy = _hitInfo.HitObject as Enemy;
            // The toy use is spent inside Enemy.AddExplosiveTag.
            if (enemy != null && !enemy.ExplosiveTag)
			{
				ToyData toyToUse = EquippedToy();
				enemy.AddExplosiveTag(toyToUse);
            }
        }
    }
}
