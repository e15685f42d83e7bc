/*
 * Tutorial intro in which a secretary NPC and a robber talk while the player watches. It locks the
 * player, turns the secretary and pans the camera to her. It then plays a fullscreen dialogue
 * anchored on the robber. Afterwards it clears the robber's stored ID and sets the robber walking
 * without waiting. It then turns the secretary back and returns the camera at the player's own
 * follow speed before releasing control.
 */
using System.Linq;
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.src.scenes;
using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.player;

namespace DadQuest.src.cutscenes
{
    public class Tutorial_SecretaryIntro : Sequence
    {
        protected override System.Collections.IEnumerator Timeline()
        {
            LevelScene scene = LevelManager.CurrentLevelScene;
            CameraController cameraManager = scene.CameraControl;

            m_secretary = scene.FindGameObjectWithID("Talk") as TalkingNPC;
            m_robber = scene.FindGameObjectWithID("Robber") as TMRobberNPC;

            PlayerManager.PlayerEnterCutscene();

            yield return Coroutine.Wait(0.75f);

            m_secretary.DirectionDef = -1;
            m_secretary.UpdateFacingDirection();

            // The turn toward the secretary and its extra 0.75 second wait happen only when the
            // player's sprite is flipped horizontally.
            if (PlayerManager.Player.Sprite.Flippage == Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally)
            {
                PlayerManager.TurnPlayerTowardsObject(m_secretary);
                yield return Coroutine.Wait(0.75f);
            }

            cameraManager.ChangeTarget(m_secretary, 4.0f);
            yield return Coroutine.Wait(0.75f);

            AnchoredTextSequence sequence = new AnchoredTextSequence(new ConversationInfo(ConversationTextEnum.NPC_IntroSecretarySequence_Robber_0, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false), m_robber, new Vector2(0, 0), true);
            sequence.InitCharacterPortraits(NPCEnum.NPC_TMRobber, NPCEnum.NPC_TMSecretary, 0.2f, true, PortraitSide.Left);
            Sequence.Start(sequence);
            sequence.PlayerHasInput = true;

            while (!sequence.Complete)
            {
                yield return null;
            }

            //Remove robber from the scene
            m_robber.Data.StoredID = "";

            yield return Coroutine.Wait(0.35f);

            //Let the robber wander 
            Dad.Coroutine.Start(m_robber.WanderBy(75.0f, -150.0f, -470.0f));

            // The robber's walk runs as a separate coroutine, so the timeline goes on while the
            // robber is still moving.
            yield return Coroutine.Wait(0.5f);

            m_secretary.DirectionDef = 1;
            m_secretary.UpdateFacingDirection();
            cameraManager.ChangeTarget(PlayerManager.Player, PlayerManager.Player.Stats.CameraFollowSpeed);
            yield return Coroutine.Wait(0.6f);

            PlayerManager.PlayerExitCutscene();
        }

        /// <summary>
        /// Assigned at the start of Timeline and valid only after it has run.
        /// </summary>
        private TalkingNPC m_secretary;
        private TMRobberNPC m_robber;
    }
}
