/*
 * Finishes the double-jump challenge while the GrandDadDoubleJumpComplete bool is false. If the
 * grand dad is present, the camera moves to him and he talks. He then leaps with collision off
 * until level with the player, lands, and a second conversation plays before the camera returns.
 * Whether he is found or not, control comes back, the starter badge is added and the bool is set,
 * so this runs once.
 */
using Dad;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System.Collections;

namespace DadQuest.src.cutscenes
{
    public class Chapter2_GrandDadDoubleJump_Complete : Sequence
    {
        protected override IEnumerator Timeline()
        {
            if (!Flags.GetBool(FlagType.GrandDadDoubleJumpComplete))
            {
                PlayerManager.PlayerEnterCutscene(true);
                yield return Coroutine.Wait(0.5f);
                var grandDad = LevelManager.CurrentLevelScene.FindGameObjectOfType(typeof(GrandDadDoubleJumpNPC)) as GrandDadDoubleJumpNPC;

                if (grandDad != null)
                {
                    PlayerManager.ChangeCameraTargetTo(grandDad, 5.0f);
                    yield return Coroutine.Wait(0.25f);

                    var sequence = new AnchoredTextSequence(new ConversationInfo(ConversationTextEnum.NPC_GrandDadDoubleJump_OneSec, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false), grandDad, Vector2.Zero);
                    sequence.InitCharacterPortraits(NPCEnum.NPC_GrandDad_DoubleJump, null, 0.2f, true, PortraitSide.Right);
                    sequence.PlayerHasInput = true;

                    Sequence.Start(sequence);
                    while (!sequence.Complete)
                        yield return null;

                    yield return Coroutine.Wait(1.0f);

                    // Clearing SolidLayer lets him pass through solid tiles during the leap.
                    grandDad.Physics.ApplyImpulse(Axis2D.Y, -2300.0f);
                    grandDad.Physics.SolidLayer = null;

                    // Waits until his Y is no greater than the player's before collision with
                    // "solid" is restored.
                    while (grandDad.Position.Y > PlayerManager.Player.Position.Y)
                        yield return null;

                    grandDad.Physics.SolidLayer = "solid";

                    // The second conversation waits until he has landed.
                    while (!grandDad.Physics.OnGround)
                        yield return null;

                    sequence = new AnchoredTextSequence(new ConversationInfo(ConversationTextEnum.NPC_GrandDadDoubleJump_GetJump, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false), grandDad, Vector2.Zero);
                    sequence.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_GrandDad_DoubleJump, 0.2f, true, PortraitSide.Right);
                    sequence.PlayerHasInput = true;

                    Sequence.Start(sequence);
                    while (!sequence.Complete)
                        yield return null;

                    PlayerManager.ChangeCameraTargetToPlayer();
                }

                yield return Coroutine.Wait(0.25f);
                PlayerManager.PlayerExitCutscene();

                Inventory.AddBadge(Inventory.CreateBadgeInfo(BadgeEnum.Badge_Starter));

                Flags.SetBool(FlagType.GrandDadDoubleJumpComplete, true);
            }
        }
    }
}
