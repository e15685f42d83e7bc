/*
 * Plays the watchman's second refusal with the NoEntry_1 text, using the same camera pan,
 * conversation and scene-change exits as the first part. It runs only while the
 * EnteredDesertComplete bool is false, the shrine book is unread and the stage int is below 2, and
 * stores stage 2 when done.
 */
using Dad;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System.Collections;

namespace DadQuest.src.cutscenes
{
    public class Chapter1_WatchmanP2 : Sequence
    {
        public Chapter1_WatchmanP2()
        {
        }

        protected override IEnumerator Timeline()
        {
            // If player has met watchman but hasn't read the book yet
            if (!Flags.GetBool(FlagType.EnteredDesertComplete) && !Flags.GetBool(FlagType.ReadDadgeShrineBook) && Flags.GetInt(FlagType.EnteredDesertComplete) < 2)
            {
                var level = LevelManager.CurrentLevelScene;
                var cameraManager = level.CameraControl;
                var watchman = level.FindGameObjectWithID("WatchmanNPC") as DesertWatchmanNPC;

                // Without the watchman in the level nothing plays and the stage stays as it was.
                if (watchman != null)
                {
                    var conversation = new AnchoredTextSequence(ConversationTextEnum.NPC_DesertWatchman_NoEntry_1, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, watchman, new Vector2(0.0f, -watchman.Sprite.Height), true);
                    conversation.PlayerHasInput = true;

                    cameraManager.ChangeTarget(watchman, 5.0f);
                    var storedOffset = cameraManager.Target.FollowOffset;
                    cameraManager.Target.FollowOffset = Vector2.Zero;

                    while (!cameraManager.AtTarget(100.0f))
                        yield return null;

                    conversation.InitCharacterPortraits(NPCEnum.NPC_Loyal_6, null, 0.2f, true, PortraitSide.Left);

                    Sequence.Start(conversation);

                    while (!conversation.Complete)
                    {
                        // Leaving the level stops the text and ends the timeline before stage 2 is
                        // stored, so the part can play again.
                        if (level != SceneManager.CurrentScene)
                        {
                            conversation.StopTextSequence();
                            yield break;
                        }

                        yield return null;
                    }
                    if (level != SceneManager.CurrentScene)
                    {
                        conversation.StopTextSequence();
                        yield break;
                    }

                    yield return Coroutine.Wait(0.5f);
                    cameraManager.Target.FollowOffset = storedOffset;
                    cameraManager.ChangeTarget(PlayerManager.Player, PlayerManager.Player.Stats.CameraFollowSpeed);

                    // The camera returns at the player's follow speed and must come within 25
                    // units.
                    while (!cameraManager.AtTarget(25.0f))
                    {
                        if (level != SceneManager.CurrentScene)
                            yield break;

                        yield return null;
                    }

                    PlayerManager.PlayerExitCutscene();
                    Flags.SetInt(FlagType.EnteredDesertComplete, 2);
                }
            }
        }
    }
}
