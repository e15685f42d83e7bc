/*
 * Runs the child NPC who is rescued from a crate, keyed on the FlagType.SavedDesertChild flag,
 * which is read and written both as a bool and as an int progress value. InitState chooses the
 * rescue line or the passive thanks line, depending on whether the saved bool is set. When the
 * first conversation ends, a coroutine walks the child left to a tagged door and plays a short
 * cutscene. It then sets the saved bool and removes the NPC. Added also removes the NPC on the
 * beach scene once the child counts as saved.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.npc
{
    public class DesertChildNPC : TalkingNPC
    {
        /// <summary>
        /// The passed data is discarded, so every instance gets this fixed name and texture
        /// whatever the level data supplies.
        /// </summary>
        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Desert", "Child"), TextureEnum.NPC_DesertChild);
            base.Init(_data);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);

            // The saved thanks line triggers with no delay. The rescue line carries a 0.5 delay,
            // which only matters when it is started through a matching FireNodeEvent.
            if ( Flags.GetBool(FlagType.SavedDesertChild))
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_DesertChild_Thanks_Passive, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, null, 0);
            else
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_DesertChild_Saved, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, null, 0.5f);
        }


        public override void Added()
        {
            base.Added();
            if (LevelManager.CurrentLevelScene.SceneData.SceneName == JsonEnum.Scene_Beach_BurbsBeach.ToString())
            {
                // An int progress of 5 means the walk home had started. On this scene that counts
                // as saved, so the bool is set here even if the walk was interrupted.
                if (Flags.GetInt(FlagType.SavedDesertChild) >= 5)
                {
                    Flags.SetBool(FlagType.SavedDesertChild, true);
                }

                if (Flags.GetBool(FlagType.SavedDesertChild))
                {
                    Scene.RemoveGameObject(this);
                }
            }
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);

            // Only a conversation that ended before the rescue is complete starts the walk. After
            // that, the thanks conversation ends without side effects.
            if (_event.GameObject == this && !Flags.GetBool(FlagType.SavedDesertChild))
            {
                StartCoroutine("WalkHome", WalkHomeFromCrateHole());
            }
        }

        public IEnumerator WalkHomeFromCrateHole()
        {
            // Progress 5 is recorded before the first yield. If the player leaves mid-walk, Added
            // and DesertChildCrate.PostInit still treat the child as saved. Clearing
            // ConversationInfo makes CanInteract false during the walk.
            Flags.SetInt(FlagType.SavedDesertChild, 5);
            ConversationInfo = null;
            yield return Coroutine.Wait(0.15f);

            CanWander = false;
            DirectionDef = -1;
            WalkSpeed = 90;

            GameObject door = LevelManager.CurrentLevelScene.FindGameObjectWithTag("Library_BeachDoorEntrance");
            // The loop runs until the NPC's X reaches the door's X, so the NPC must travel toward
            // lower X. It also stops as soon as the NPC leaves or the scene changes.
            while (Position.X > door.Position.X && Scene != null && Scene == LevelManager.CurrentLevelScene)
            {
                HandleWander();

                // Probes 32 units to the left on the "solid" layer. If anything is there, the NPC
                // keeps its X velocity and gets an upward -400 Y velocity to hop over it.
                Collision collision = m_hitbox.Collide(new Vector2(-32, 0), "solid");

                if (collision != null)
                {
                    m_physics.SetVelocity(new Vector2(m_physics.Velocity.X, -400));
                }

                yield return null;
            }

            // If the scene changed, the cutscene is skipped and the flag stays at progress 5.
            if (Scene == null || Scene != LevelManager.CurrentLevelScene)
            {
                yield break;
            }

            TurnTowardsPlayer();
            PlayerManager.PlayerGotoState(PlayerStateName.CutsceneControlled);
            PlayerManager.PlayerEnterCutscene(true);

            Scene.CameraControl.ChangeTarget(this, 4f);

            yield return Coroutine.Wait(0.5f);

            AnchoredTextSequence sequence = new AnchoredTextSequence(ConversationTextEnum.NPC_DesertChild_GoingInside, TextSequenceType.Regular, TextSequencePriorityType.Active, this, new Microsoft.Xna.Framework.Vector2(0, -50), true);
            Sequence.Start(sequence);
            while (!sequence.Complete)
            {
                yield return null;
            }

            // The camera goes back to the player at their normal follow speed before the saved
            // bool is set and the NPC is removed.
            Scene.CameraControl.ChangeTarget(PlayerManager.Player, PlayerManager.Player.Stats.CameraFollowSpeed);

            Flags.SetBool(FlagType.SavedDesertChild, true);
            yield return Coroutine.Wait(0.2f);
            Scene.RemoveGameObject(this);

        }
    }
}
