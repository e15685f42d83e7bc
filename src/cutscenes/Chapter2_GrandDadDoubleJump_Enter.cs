/*
 * One-time entry cutscene for the grand-dad double-jump area, gated by the
 * GrandDadDoubleJumpComplete flag. The flag is read as a string to decide whether to toggle the
 * ExtendedLadders tileset layer, and as an int to decide whether the scene runs. When it runs, it
 * locks the player, pans the camera to the NPC and plays a fullscreen portrait conversation. After
 * that conversation completes, it returns the camera, sets the flag to 1 and releases the player.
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
    public class Chapter2_GrandDadDoubleJump_Enter : Sequence
    {
        protected override System.Collections.IEnumerator Timeline()
        {
            if (String.IsNullOrEmpty(Flags.GetString(FlagType.GrandDadDoubleJumpComplete)))
            {
                // This toggles rather than sets the layer, so its state flips each time this runs
                // while the string value is empty.
                LevelManager.CurrentLevelScene.ToggleTilesetLayerActive("ExtendedLadders");
            }

            if (Flags.GetInt(FlagType.GrandDadDoubleJumpComplete) == 0)
            {
                PlayerManager.PlayerEnterCutscene();
                yield return Dad.Coroutine.Wait(0.5f);

                GrandDadDoubleJumpNPC grandDad = LevelManager.CurrentLevelScene.FindGameObjectOfType(typeof(GrandDadDoubleJumpNPC)) as GrandDadDoubleJumpNPC;

                // If the NPC is not found, the talk is skipped, but the flag is still set and the
                // player released.
                if (grandDad != null)
                {
                    PlayerManager.ChangeCameraTargetTo(grandDad, 5.0f);
                    yield return Dad.Coroutine.Wait(0.25f);

                    AnchoredTextSequence sequence = new AnchoredTextSequence(new ConversationInfo(ConversationTextEnum.NPC_GrandDadDoubleJump_Who, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false), grandDad, Vector2.Zero, true);
                    sequence.InitCharacterPortraits(NPCEnum.NPC_GrandDad_DoubleJump, null, 0.2f, true, PortraitSide.Right);
                    sequence.PlayerHasInput = true;
                    Dad.Sequence.Start(sequence);
                    while (!sequence.Complete)
                    {
                        yield return null;
                    }
                    yield return Dad.Coroutine.Wait(0.35f);
                    PlayerManager.ChangeCameraTargetToPlayer();
                }

                Flags.SetInt(FlagType.GrandDadDoubleJumpComplete, 1);
                PlayerManager.PlayerExitCutscene();
            }
        }
    }
}
