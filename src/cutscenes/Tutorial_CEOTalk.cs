/*
 * One-time tutorial scene with the CEO NPC, gated by the CEOTalkTutorial flag. It locks the player
 * and chains three anchored conversations, each waited on to completion. The first is a bubble
 * while facing the player, the second comes after turning toward the Boat-tagged object, and the
 * third is a fullscreen portrait dialogue. Afterwards it releases the player, gives the CEO a
 * passive conversation and sets the flag so the scene does not replay.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Dad;

using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.scenes;
using DadQuest.src.npc;
using DadQuest.src.player;
using DadQuest.src.objects;
using DadQuest.src.levelgeneration;

using Microsoft.Xna.Framework.Graphics;

using Dad.tween;

namespace DadQuest.src.cutscenes
{
    public class Tutorial_CEOTalk : Sequence
    {
        protected override System.Collections.IEnumerator Timeline()
        {
            if (!Flags.GetBool(FlagType.CEOTalkTutorial))
            {
                PlayerManager.PlayerEnterCutscene();

                CEONPC ceo = LevelManager.CurrentLevelScene.FindGameObjectOfType(typeof(CEONPC)) as CEONPC;
                ceo.TurnTowardsPlayer();

                // The offset puts the bubble 10 units above the sprite's top edge; for example, a
                // half-height of 16 gives y = -26.
                AnchoredTextSequence sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_CEOHuh, TextSequenceType.Regular, TextSequencePriorityType.Passive, ceo, new Vector2(0, -ceo.Sprite.HalfHeight - 10), true);
                sequence.PlayerHasInput = true;
                Dad.Sequence.Start(sequence);

                while (!sequence.Complete)
                {
                    yield return null;
                }

                yield return Dad.Coroutine.Wait(0.4f);

                // The turn happens between the first two bubbles, after a 0.4 second pause.
                ceo.TurnTowardsObject(LevelManager.CurrentLevelScene.FindGameObjectWithTag("Boat"));

                sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_CEOJared, TextSequenceType.Regular, TextSequencePriorityType.Active, ceo, new Vector2(0, -ceo.Sprite.HalfHeight - 10), true);
                sequence.PlayerHasInput = true;
                Sequence.Start(sequence);
                while (!sequence.Complete)
                {
                    yield return null;
                }

                yield return Coroutine.Wait(0.2f);

                ceo.TurnTowardsPlayer();

                sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_CEOTutorialConversation_0, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, ceo, new Vector2(0, -ceo.Sprite.HalfHeight - 10), true);

                sequence.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_CEODad, 0.2f, true, PortraitSide.Right);
                sequence.PlayerHasInput = true;

                Sequence.Start(sequence);
                while (!sequence.Complete)
                {
                    yield return null;
                }

                PlayerManager.PlayerExitCutscene();

                // Started only after the cutscene exits, leaving the CEO with a passive
                // conversation for later.
                ceo.StartConversation(ConversationTextEnum.NPC_CEOPassiveTutorialConversation);

                Flags.SetBool(FlagType.CEOTalkTutorial, true);
            }
        }
    }
}
