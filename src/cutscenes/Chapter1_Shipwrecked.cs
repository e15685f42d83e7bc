/*
 * Wakes the player after the shipwreck: a second lying Fallen, a second while the current scene
 * effect plays in reverse, then the get-up state, removal of the effect and the Shipwrecked flag.
 */
using Dad;
using DadQuest.src.player;
using DadQuest.src.effects;
using System.Collections;
using DadQuest.src.levelgeneration;
using System;

namespace DadQuest.src.cutscenes
{
    public class Chapter1_Shipwrecked : Sequence
    {
        public Chapter1_Shipwrecked()
        {
        }

        protected override IEnumerator Timeline()
        {
            // The transition coroutine is stopped before its effect is taken over and reversed
            // below.
            Coroutine.Stop(SceneManager.CurrentTransition);
            Flags.SetBool(FlagType.TutorialDeath, false);
            Player player = PlayerManager.Player;
            player.PlayerInput.LookDirection  = new Microsoft.Xna.Framework.Vector2(1.0f, 0.0f);
            player.GoToState(PlayerStateName.Fallen);
            yield return Coroutine.Wait(1.0f);

            DQEffectInstance activeEffect = SceneManager.CurrentEffect;
            activeEffect.Reverse();
            yield return Coroutine.Wait(1.0f);

            player.GoToState(PlayerStateName.ShipwreckedGetUp);
            EffectManager.RemoveEffectFromScreen(activeEffect);
            Flags.SetBool(FlagType.Shipwrecked, true);
        }
    }
}
