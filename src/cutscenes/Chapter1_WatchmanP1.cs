/*
 * Plays the watchman's first refusal at the desert entrance. EnteredDesertComplete serves both as
 * a bool marking the watchman scenes finished and as an int counting which refusal has played.
 * This part runs while the bool is false and the int is below 1, and stores 1. The camera pans to
 * the watchman, the conversation plays, then the camera returns and control comes back.
 * HandleEvent sets the bool when his conversation ends on the dialogue titled "Save".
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
    public class Chapter1_WatchmanP1 : Sequence
    {
        // Listener
        private EventListener m_eventListener;
        private DesertWatchmanNPC m_watchman;

        public Chapter1_WatchmanP1()
        {
            m_eventListener = new EventListener(HandleEvent);
            m_eventListener.SubscribeToEvent(EventType.ConversationOverEvent);
        }

        private void HandleEvent(Event _event)
        {
            switch ((_event as GameEvent).Type)
            {
                case EventType.ConversationOverEvent:
                    var gameobject = (_event as ConversationOverEvent).GameObject;
                    var convo = (_event as ConversationOverEvent).LastDialogue;
                    // Setting the bool here also stops parts two and three, which need it false.
                    if (gameobject == m_watchman && convo.Title == "Save")
                    {
                        Flags.SetBool(FlagType.EnteredDesertComplete, true);
                    }
                    break;
            }
        }
        protected override IEnumerator Timeline()
        {
            if (!Flags.GetBool(FlagType.EnteredDesertComplete) && Flags.GetInt(FlagType.EnteredDesertComplete) < 1)
            {
                PlayerManager.PlayerEnterCutscene(true);
                var level = LevelManager.CurrentLevelScene;
                var cameraManager = level.CameraControl;
                var watchman = level.FindGameObjectWithID("WatchmanNPC") as DesertWatchmanNPC;
                // Kept for the conversation-over check, which only counts his conversation.
                m_watchman = watchman;

                if (watchman != null)
                {
                    // Anchored to the watchman and raised by his sprite height.
                    var conversation = new AnchoredTextSequence(ConversationTextEnum.NPC_DesertWatchman_NoEntry_0, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, watchman, new Vector2(0.0f, -watchman.Sprite.Height), true);
                    conversation.PlayerHasInput = true;

                    // The follow offset is saved and zeroed so the camera targets him directly; it
                    // is restored before the camera goes back to the player.
                    cameraManager.ChangeTarget(watchman, 5.0f);
                    var storedOffset = cameraManager.Target.FollowOffset;
                    cameraManager.Target.FollowOffset = Vector2.Zero;

              
                    // The conversation waits until the camera is within 100 units of him.
                    while (!cameraManager.AtTarget(100.0f))
                        yield return null;
                    conversation.InitCharacterPortraits(NPCEnum.NPC_Loyal_6, null, 0.2f, true, PortraitSide.Left);
                    Sequence.Start(conversation);

                    while (!conversation.Complete)
                    {
                        // Leaving the level stops the text and ends the timeline before the int is
                        // stored, so the part can play again.
                        if (level != SceneManager.CurrentScene)
                        {
                            conversation.StopTextSequence();
                            yield break;
                        }

                        yield return null;
                    }
                    // The same check runs once more after the conversation completes, before the
                    // 0.5-second pause.
                    if (level != SceneManager.CurrentScene)
                    {
                        conversation.StopTextSequence();
                        yield break;
                    }

                    yield return Coroutine.Wait(0.5f);
                    cameraManager.Target.FollowOffset = storedOffset;
                    cameraManager.ChangeTarget(PlayerManager.Player, PlayerManager.Player.Stats.CameraFollowSpeed);

                    // The return uses the player's own follow speed and needs a tighter 25-unit
                    // margin; leaving the level here just ends the timeline.
                    while (!cameraManager.AtTarget(25.0f))
                    {
                        if (level != SceneManager.CurrentScene)                            
                            yield break;

                        yield return null;
                    }

                    PlayerManager.PlayerExitCutscene();
                    // Stage 1 keeps this part from replaying and still passes part two's int
                    // check.
                    Flags.SetInt(FlagType.EnteredDesertComplete, 1);
                }
            }
        }
    }
}
