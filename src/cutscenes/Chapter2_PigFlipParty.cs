/*
 * One-time party cutscene in which Pig0 asks the PigFlip NPC to do a flip while the other pigs
 * chant. If PigFlipPartyComplete is already set, the PigFlip NPC is returned to the pool instead.
 * Otherwise it locks the player and frames a camera anchor object. It runs Pig0's line, starts one
 * chant bubble per Flip-tagged object, waits for PigFlip's reply, and walks PigFlip about before
 * flipping it. Finally it stops the chants, sets the flag, and gives back control and camera.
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
    public class Chapter2_PigFlipParty : Sequence
    {
        protected override System.Collections.IEnumerator Timeline()
        {
            // Looked up before the flag check because both branches use it.
            PigFlipNPC pigFlip = LevelManager.CurrentLevelScene.FindGameObjectOfType(typeof(PigFlipNPC)) as PigFlipNPC;
            if (!Flags.GetBool(FlagType.PigFlipPartyComplete))
            {
                PigNPC pigOne = LevelManager.CurrentLevelScene.FindGameObjectWithID("Pig0") as PigNPC;

                DQGameObject cameraAnchor = LevelManager.CurrentLevelScene.FindGameObjectWithID("PigPartyCamera");

                PlayerManager.PlayerEnterCutscene();
                PlayerManager.ChangeCameraTargetTo(cameraAnchor, 5.0f);

                pigOne.TurnTowardsObject(pigFlip);
                pigOne.StopWander();

                pigFlip.StopWander();

                yield return Dad.Coroutine.Wait(1.5f);

                AnchoredTextSequence sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_PigFlipParty_DoAFlip, TextSequenceType.Regular, TextSequencePriorityType.Passive, pigOne, new Vector2(0, -25), true);
                Dad.Sequence.Start(sequence);

                while (!sequence.Complete)
                {
                    yield return null;
                }

                List<DQGameObject> flips = LevelManager.CurrentLevelScene.FindGameObjectsWithTag("Flip");

                //Kick off little chants for each of the pigs
                List<AnchoredTextSequence> chanting = new List<AnchoredTextSequence>();
                for (int i = 0; i < flips.Count; ++i)
                {
                    // The suffix comes from RandomRange(0, 2), and the name is parsed into
                    // ConversationTextEnum, so every name this can produce must exist as a member
                    // or Enum.Parse throws.
                    string enumName = "NPC_PigFlipParty_Flip_" + DadMath.RandomRange(0, 2);
                    sequence = new AnchoredTextSequence((ConversationTextEnum)Enum.Parse(typeof(ConversationTextEnum), enumName), TextSequenceType.Regular, TextSequencePriorityType.Passive, flips[i], new Vector2(0, -25), true);

                    Dad.Sequence.Start(sequence);

                    // Kept so the chants, which run on their own, can be stopped after the flip.
                    chanting.Add(sequence);
                }

                // This is a fixed wait rather than a wait on the chants, which keep going until
                // stopped.
                yield return Dad.Coroutine.Wait(2.0f);

                sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_PigFlipParty_ConfirmFlip, TextSequenceType.Regular, TextSequencePriorityType.Passive, pigFlip, new Vector2(0, -25), true);
                Dad.Sequence.Start(sequence);

                while (!sequence.Complete)
                {
                    yield return null;
                }

                // Yielding the WanderBy enumerator makes the timeline wait for the walk to end
                // before PigFlip turns.
                yield return pigFlip.WanderBy(100, -100, 50);

                pigFlip.TurnTowardsPlayer();

                yield return Dad.Coroutine.Wait(0.7f);

                yield return pigFlip.WanderBy(200, -100, -50);
                pigFlip.Flip();

                Flags.SetBool(FlagType.PigFlipPartyComplete, true);

                for(int i = 0; i < chanting.Count; ++i)
                {
                    chanting[i].StopTextSequence();
                }

                yield return Dad.Coroutine.Wait(1.75f);

                PlayerManager.PlayerExitCutscene();
                PlayerManager.ChangeCameraTargetToPlayer();
            }
            else
            {
                Dad.PoolManager.Destroy(pigFlip);
            }
        }
    }
}
