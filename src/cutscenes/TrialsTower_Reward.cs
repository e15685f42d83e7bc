/*
 * Trials tower reward cutscene. It locks the player, waits until the player has landed and rains
 * confetti across the top of the view. It then walks the TowerMan NPC toward the player and plays
 * a fullscreen portrait conversation. The player is released when that conversation completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class TrialsTower_Reward : Sequence
    {
        protected override System.Collections.IEnumerator Timeline()
        {
            System.Console.WriteLine("Reward sequence started");
            DadQuest.src.player.PlayerManager.PlayerEnterCutscene();
            LevelScene currentLevel = SceneManager.CurrentScene as LevelScene;
            // The direct cast throws if the tagged object is not a TowerManNPC.
            TowerManNPC towerMan = (TowerManNPC)currentLevel.FindGameObjectWithTag("TowerMan");

            towerMan.CanWander = false;

            while(!PlayerManager.Player.OnGround)
            {
                yield return null;
            }
            yield return Dad.Coroutine.Wait(1.0f);

            ConfettiEmitter confetti = new ConfettiEmitter();
            Rectangle view = SceneManager.CurrentScene.MainCamera.Viewport;
            // A zero-height rectangle along the viewport's top edge, so confetti spawns across the
            // full width.
            confetti.SpawnRect = new Rectangle(view.Left, view.Top, view.Width, 0);
            SceneManager.CurrentScene.AddGameObject(confetti);

            // This is the horizontal gap minus 150, floored at zero. For example, TowerMan at
            // x=500 and the player at x=100 give 400-150=250, which is passed as -250.
            float distanceToPlayer = Math.Max(0.0f, Math.Abs(towerMan.Position.X - PlayerManager.Player.Position.X) - 150);

            yield return towerMan.WanderBy(150, -150, -distanceToPlayer);
            towerMan.CanWander = false;

            towerMan.TurnTowardsPlayer();
            yield return Coroutine.Wait(0.5f);

            AnchoredTextSequence conversation = new AnchoredTextSequence(new ConversationInfo(ConversationTextEnum.NPC_TowerMan_FakeReward, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, true), towerMan, Vector2.Zero, true);
            conversation.PlayerHasInput = true;
            conversation.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_TowerMan, 0.2f, true, PortraitSide.Right);

            // Cleared before the talk starts, so the NPC keeps no conversation info of its own
            // afterwards.
            towerMan.ConversationInfo = null;
            Sequence.Start(conversation);
            while (!conversation.Complete)
            {
                yield return null;
            }

            PlayerManager.PlayerExitCutscene();
            
            yield return null;
        }
    }
}
