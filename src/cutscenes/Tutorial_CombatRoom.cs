/*
 * Tutorial combat cutscene built around the player's child. It drops any held object and sends the
 * child into a fake summoning state aimed at ScientistThree. The camera follows the child until
 * its hit box touches the scientist; the child is then slowed and idled, and a portrait dialogue
 * plays. Control returns until the child's hit box touches the player. Two more dialogues then
 * play around firing the Spawn node event, and the player is released.
 */
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.npc;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.src.player.child.states;

namespace DadQuest.src.cutscenes
{
    public class Tutorial_CombatRoom : Sequence
    {
        protected override System.Collections.IEnumerator Timeline()
        {
            Player player = PlayerManager.Player;
            PlayerChild child = player.Child;
            player.ObjectHolder.ReleaseHeld();
            ScientistNPC scientist = DadQuest.src.levelgeneration.LevelManager.CurrentLevelScene.FindGameObjectWithID("ScientistThree") as ScientistNPC;
            scientist.TurnTowardsPlayer();

            PlayerManager.PlayerEnterCutscene();

            // The player faces one way for the summon and is turned the other way 0.25 seconds
            // later.
            PlayerManager.TurnPlayer(1);
            child.GoToState(PlayerChildStateName.FakeSummoning);
            (child.GetState(PlayerChildStateName.FakeSummoning) as PlayerChildStateFakeSummoning).SetTarget(scientist);

            PlayerManager.ChangeCameraTargetTo(child, 5.0f);
            yield return Coroutine.Wait(0.25f);

            PlayerManager.TurnPlayer(-1);

            // Polled each frame with no timeout, so the scene stays here until the child reaches
            // the scientist.
            while (child.HitBox.CollideHitBox(scientist.HitBox) == null)
            {
                yield return null;
            }

            // Scales the child's velocity to 35 percent; for example, a speed of 200 drops to 70.
            child.Physics.MultiplyVelocity(0.35f);

            child.GoToState(PlayerChildStateName.Idle);
            PlayerManager.ChangeCameraTargetTo(scientist, 5.0f);
            yield return Coroutine.Wait(0.25f);

            AnchoredTextSequence sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_CombatRoom_Summon, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, scientist, Vector2.Zero, true);
            sequence.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_Scientist, 0.2f, true, PortraitSide.Right);
            sequence.PlayerHasInput = true;
            Sequence.Start(sequence);

            while (!sequence.Complete)
            {
                yield return null;
            }

            //Attack
            PlayerManager.PlayerExitCutscene();
            PlayerManager.ChangeCameraTargetToPlayer();

            // The player has control here, and the next dialogue starts only once the child's hit
            // box overlaps the player's.
            while (child.HitBox.CollideHitBox(player.HitBox) == null)
            {
                yield return null;
            }

            PlayerManager.PlayerEnterCutscene();

            sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_CombatRoom_Combat_0, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, scientist, Vector2.Zero, true);
            sequence.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_Scientist, 0.2f, true, PortraitSide.Right);
            sequence.PlayerHasInput = true;
            Sequence.Start(sequence);

            while (!sequence.Complete)
            {
                yield return null;
            }

            // Fires the Spawn node between the two combat dialogues, with a 0.25 second gap before
            // the second one.
            EventManager.FireEvent(new FireNodeEvent(EventType.FireNodeEvent, "Spawn"));

            yield return Coroutine.Wait(0.25f);

            sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_CombatRoom_Combat_1, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, scientist, Vector2.Zero, true);
            sequence.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_Scientist, 0.2f, true, PortraitSide.Right);
            sequence.PlayerHasInput = true;
            Sequence.Start(sequence);

            while (!sequence.Complete)
            {
                yield return null;
            }

            PlayerManager.PlayerExitCutscene();
        }
    }
}
