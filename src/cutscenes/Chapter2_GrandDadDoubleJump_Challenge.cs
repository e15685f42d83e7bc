/*
 * Opens the grand dad's double-jump challenge when its flag's int stage is 1. Input is locked and,
 * if he is found, the challenge conversation plays with both portraits. After a short pause
 * control returns, the ExtendedLadders layer is toggled, and stage 2 is stored along with the
 * string "Challenge Started".
 */
using Dad;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System.Collections;

namespace DadQuest.src.cutscenes
{
    public class Chapter2_GrandDadDoubleJump_Challenge : Sequence
    {
        protected override IEnumerator Timeline()
        {
            if (Flags.GetInt(FlagType.GrandDadDoubleJumpComplete) == 1)
            {
                PlayerManager.PlayerEnterCutscene(true);

                var grandDad = LevelManager.CurrentLevelScene.FindGameObjectOfType(typeof(GrandDadDoubleJumpNPC)) as GrandDadDoubleJumpNPC;
                if (grandDad != null)
                {
                    var sequence = new AnchoredTextSequence(new ConversationInfo(ConversationTextEnum.NPC_GrandDadDoubleJump_Challenge, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false), grandDad, Vector2.Zero);
                    sequence.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_GrandDad_DoubleJump, 0.2f, true, PortraitSide.Right);
                    sequence.PlayerHasInput = true;

                    Sequence.Start(sequence);
                    while (!sequence.Complete)
                        yield return null;
                }

                yield return Coroutine.Wait(0.25f);
                PlayerManager.PlayerExitCutscene();

                // Toggled rather than set, so the layer flips from whatever state it was in.
                LevelManager.CurrentLevelScene.ToggleTilesetLayerActive("ExtendedLadders");

                // This part needs exactly 1, so stage 2 keeps it from replaying.
                Flags.SetInt(FlagType.GrandDadDoubleJumpComplete, 2);
                Flags.SetString(FlagType.GrandDadDoubleJumpComplete, "Challenge Started");
            }
        }
    }
}
