/*
 * Plays the watchman's third refusal with the NoEntry_2 text, then marks the watchman scenes
 * finished by setting the EnteredDesertComplete bool. It checks only the bool and the shrine book
 * flag, not the stage int, so it plays whenever neither is set. Input is locked only after the
 * conversation, for the camera's trip back to the player.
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
    public class Chapter1_WatchmanP3 : Sequence
    {
        public Chapter1_WatchmanP3()
        {
        }

        protected override IEnumerator Timeline()
        {
            if (!Flags.GetBool(FlagType.EnteredDesertComplete) && !Flags.GetBool(FlagType.ReadDadgeShrineBook))
            {
                var level = LevelManager.CurrentLevelScene;
                var cameraManager = level.CameraControl;
                var watchman = level.FindGameObjectWithID("WatchmanNPC") as DesertWatchmanNPC;

                if (watchman != null)
                {
                    var conversation = new AnchoredTextSequence(ConversationTextEnum.NPC_DesertWatchman_NoEntry_2, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, watchman, new Vector2(0.0f, -watchman.Sprite.Height), true);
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
                    PlayerManager.PlayerEnterCutscene(true);
                    yield return Coroutine.Wait(0.5f);
                    // The saved follow offset is restored before the camera heads back to the
                    // player.
                    cameraManager.Target.FollowOffset = storedOffset;
                    cameraManager.ChangeTarget(PlayerManager.Player, PlayerManager.Player.Stats.CameraFollowSpeed);

                    while (!cameraManager.AtTarget(25.0f))
                    {
                        if (level != SceneManager.CurrentScene)
                            yield break;

                        yield return null;
                    }

                    PlayerManager.PlayerExitCutscene();
                }
                // Outside the watchman check, so a level without him still closes the scenes;
                // leaving the level mid-scene ends the timeline before this line runs.
                Flags.SetBool(FlagType.EnteredDesertComplete, true);
            }
        }
    }
}
