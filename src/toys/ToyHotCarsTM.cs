/*
 * A throw hit on an enemy tries to start a 3 second burn of 15 total damage, which is six ticks of
 * 2.5 at the enemy's 0.5 s frequency. A use is spent only if the burn started.
 */
using DadQuest.src.enemies;
using DadQuest.src.player.attack;

namespace DadQuest.src.toys {
    public class ToyHotCarsTM : ToyAbilityHandler {

        protected override void OnThrowHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
        {
            Burn(_hitInfo, _attackInstance);
        }

        private void Burn(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
        {
            Enemy enemy = _hitInfo.HitObject as Enemy;
            if (enemy != null)
            {
                if(enemy.HandleHitBurn(new AttackEffectTimed(AttackEffectType.Burn, 3.0f, 15)))
				{
					EquippedToy().Use();
				}
            }
        }
    }
}
