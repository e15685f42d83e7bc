/*
 * While the player is in the slow summon state and the child is not yet summoning, summons the
 * child at once without waiting for the charge, and spends one use.
 */
using DadQuest.src.inventory;
using DadQuest.src.player;
using DadQuest.src.player.child.states;
using DadQuest.src.player.states;

namespace DadQuest.src.toys {
    public class ToyBoomerang : ToyAbilityHandler {

        public override void Update(ToyData _toy)
        {
            PlayerState playerState = PlayerManager.Player.CurrentState;
            if ((playerState.Name == PlayerStateName.SlowSummon) && !(PlayerManager.Player.Child.CurrentState is PlayerChildStateSummoning))
            {
                ((PlayerStateSlowSummon)PlayerManager.Player.CurrentState).Summon();
                _toy.Use();
            }
        }
    }
}
