/*
 * Plays the robber scene near the Dadge shrine once, guarded by DadgeShrineRobberComplete. The
 * player runs left in the CutsceneRun state until close to the robber, who hops and talks. He then
 * wanders off while the player keeps turning to face him, and a pickup drops once at his position.
 * Afterwards his coroutines are stopped, he is returned through PoolManager and the flag is set,
 * so later runs do nothing. The constructor subscribes HandleEvent to conversation-over events.
 */
using Dad;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.objects.pickups;
using DadQuest.src.player;
using DadQuest.src.player.states;
using System.Collections;
using DadQuest.Data;

namespace DadQuest.src.cutscenes
{
    public class Chapter1_DadgeShrineRobber : Sequence
    {
        // Listener
        private EventListener m_eventListener;
        /// <summary>
        /// Found by the ID "Robber" when the timeline runs; the cast gives null for any other type,
        /// and the timeline uses it unchecked.
        /// </summary>
        private RobberNPC m_robber;

        public Chapter1_DadgeShrineRobber()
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
                    break;
            }
        }
        protected override IEnumerator Timeline()
        {           
            if (!Flags.GetBool(FlagType.DadgeShrineRobberComplete))
            {
                Player player = PlayerManager.Player;
                // Get the robber
                m_robber = LevelManager.CurrentLevelScene.FindGameObjectWithID("Robber") as RobberNPC;
                m_robber.TurnAwayFromPlayer();
                // The CutsceneRun state is configured before the player enters it: axis -1 and
                // look direction (-1, 0) drive the player left.
                PlayerStateCutsceneRun state = (PlayerStateCutsceneRun)player.GetState(PlayerStateName.CutsceneRun);
                state.HorizontalAxis = -1.0f;
                state.LookDir = new Microsoft.Xna.Framework.Vector2(-1.0f, 0.0f);
               

                player.GoToState(PlayerStateName.CutsceneRun);

                // Wait until player gets close to him
                while (player.DistanceTo(m_robber).X > 85)
                    yield return null;

                m_robber.Physics.ApplyImpulse(Axis2D.Y, -400.0f);
                m_robber.TurnTowardsPlayer();
                // Input is locked only now; during the run the CutsceneRun state moves the player.
                PlayerManager.PlayerEnterCutscene(true);

                AnchoredTextSequence sequence = m_robber.StartConversation(ConversationTextEnum.NPC_Robber_DadgeShrineEncounter_Full, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, true, true);
                sequence.PlayerHasInput = true;

                // Wait for conversation to end
                while (!sequence.Complete)
                    yield return null;

                // Make the robber run away
                m_robber.StartCoroutine("Walking", m_robber.WanderBy(150, -150, 1000));

                bool spawned = false;
                // Runs until the X offset reaches -500 or less; once it passes below -150, a
                // single pickup spawns where the robber stands.
                while(player.DistanceTo(m_robber).X > -500)
                {
                    if (!spawned && player.DistanceTo(m_robber).X < -150) {

                        // The "PickUp" pool is created on first use.
                        if (!PoolManager.CheckIfPoolExists("PickUp"))
                        {
                            PoolManager.CreatePool("PickUp");
                        }

                        var pickup = PoolManager.Spawn<PickUpObjectPermanence>("PickUp", m_robber.Position);
                        Audio.PlaySound(SfxEnum.ENV_ItemDrop, 0.4f);

                        System.Console.WriteLine(pickup.Position);
                        
                        spawned = true;
                    }

                    PlayerManager.TurnPlayerTowardsObject(m_robber);

                    yield return null;
                }

                PlayerManager.PlayerExitCutscene();

                // Ensure the NPC is destroyed when we finish the cutscene
                m_robber.StopAllCoroutines();
                // His coroutines are stopped first, ending the wander before he goes back to the
                // pool.
                PoolManager.Destroy(m_robber);

                // Set flag so this cutscene doesn't happen again
                Flags.SetBool(FlagType.DadgeShrineRobberComplete, true);
            }
        }
    }
}
