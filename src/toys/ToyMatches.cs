/*
 * Melee and throw hits on an enemy both try to start an 8 second burn of 25 total damage, which is
 * 16 ticks of 1.5625. HandleHitBurn refuses while a burn is running, and a use is spent only when
 * a burn starts.
 */
using DadQuest.src.enemies;
using DadQuest.src.player.attack;

namespace DadQuest.src.toys {
    public class ToyMatches : ToyAbilityHandler {

        protected override void OnMeleeHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
        {
            Burn(_hitInfo, _attackInstance);
        }

        protected override void OnThrowHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
        {
            Burn(_hitInfo, _attackInstance);
        }

        private void Burn(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
        {
            Enemy enemy = _hitInfo.HitObject as Enemy;
            if (enemy != null)
            {
                if (enemy.HandleHitBurn(new AttackEffectTimed(AttackEffectType.Burn, 8f, 25)))
				{
					EquippedToy().Use();
				}
            }
        }
    }
}
