/*
 * Runs the toy bag tutorial as one coroutine. The player is put into cutscene mode and the
 * ToyBagGirlNPC in the current level greets them with a passive floating line. Two fullscreen
 * dialogue pages follow, which the player advances, with the girl wandering off between them. Each
 * text sequence is started and then polled once per frame until it reports Complete, so the steps
 * run strictly one after another. The girl is found by type with an as-cast, so the level must
 * contain one before this runs.
 */
using System.Collections;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.cutscenes
{
	public class Chapter1_ToyBagTeach : Dad.Sequence
	{
		public Chapter1_ToyBagTeach()
		{
		}

		protected override IEnumerator Timeline()
		{
			PlayerManager.PlayerEnterCutscene(true);
			PlayerManager.Player.Child.StartSummon(false);
			
			ToyBagGirlNPC girl =
				LevelManager.CurrentLevelScene.FindGameObjectOfType(typeof(ToyBagGirlNPC)) as ToyBagGirlNPC;
			AnchoredTextSequence sequence = new AnchoredTextSequence(
				new ConversationInfo(
					ConversationTextEnum.NPC_ToyBagGirl_Hey, 
					TextSequenceType.Regular, 
					TextSequencePriorityType.Passive), 
				girl,
				new Vector2(0f, -girl.Sprite.HalfHeight - 10f), true);
			Dad.Sequence.Start(sequence);
			
			PlayerManager.TurnPlayerTowardsObject(girl);
			
			yield return Dad.Coroutine.Wait(0.3f);
			
			// The girl is revealed 0.3 s after the greeting starts and turns to the player 0.5 s
			// after that, while the greeting keeps playing.
			girl.Visible = true;
			
			yield return Dad.Coroutine.Wait(0.5f);
			
			girl.TurnTowardsPlayer();
			
			// The tutorial pages must wait for the greeting, because both sequences anchor to the
			// same girl.
			while (!sequence.Complete)
			{
				yield return null;
			}
			
			sequence = new AnchoredTextSequence(
				new ConversationInfo(
					ConversationTextEnum.NPC_ToyBagGirl_ToyBagTutorial_0, 
					TextSequenceType.Fullscreen, 
					TextSequencePriorityType.Active), 
				girl,
				new Vector2(0f, 0f), true);
			
			sequence.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_ToyBagGirl, .2f, true, PortraitSide.Right);
			// Lets the player advance the fullscreen page; the loop below waits until they reach
			// its end.
			sequence.PlayerHasInput = true;
			
			Dad.Sequence.Start(sequence);
			
			while (!sequence.Complete)
			{
				yield return null;
			}
			
			// The timeline yields the girl's WanderBy enumerator between the two tutorial pages.
			yield return girl.WanderBy(50, -150, -150);
			
			sequence = new AnchoredTextSequence(
				new ConversationInfo(
					ConversationTextEnum.NPC_ToyBagGirl_ToyBagTutorial_1, 
					TextSequenceType.Fullscreen, 
					TextSequencePriorityType.Active), 
				girl,
				new Vector2(0f, 0f), true);
			
			sequence.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_ToyBagGirl, .2f, true, PortraitSide.Right);
			sequence.PlayerHasInput = true;
			
			Dad.Sequence.Start(sequence);
			
			while (!sequence.Complete)
			{
				yield return null;
			}
			
			// Cutscene mode is released only after the last page completes.
			PlayerManager.PlayerExitCutscene();
		}
		
	}
}
