/*
 * Sand pile that holds the player's child, built on Chest. Opening it by interaction, by attack or
 * through the "ChildEscapeSandPile" fire node spawns a PlayerChild instead of a pickup. While the
 * child is still inside, the pile shakes at random intervals. The PlayerHasChild flag decides the
 * sprite at load, blocks interaction and stops event handling. ChestData.Obtained ends the shaking
 * and is set only at the end of the release sequence.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Dad.components;

using DadQuest.src.cutscenes;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;
using Dad;
using DadQuest.src.inventory;
using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.player.child;

namespace DadQuest.src.objects
{
    internal class PlayerAttackEvent
    {
    }

    public class PlayerChildSandPile : Chest
    {
        #region Functions

        protected override void InitChestSprite()
        {
            if(Flags.GetBool(FlagType.PlayerHasChild))
            {
                m_animatedSprite.PlayAnimation("Open", false);

            }
            else
            {
               
                m_animatedSprite.PlayAnimation("Closed", false);
            }
        }

        public override void PostInit()
        {
            base.PostInit();
            if (this.ChestData != null)
            {
                // Chest.PostInit has already created its own item and request component. Here the
                // item is replaced with Heirloom_Child info, and RequestComponent is pointed at a
                // newly added component.
                ChestData.Item = Inventory.CreateItemInfo("Heirloom_Child");

                //Add Text
                RequestComponent = new ItemRequestComponent(SetHeirloomNeeded(Tag), GivenCorrectItem, GivenIncorrectItem);
                AddComponent(RequestComponent);

                //wiggle
                if(!Flags.GetBool(FlagType.PlayerHasChild))
                {
                    StartCoroutine("Wiggle", Wiggle());
                }
            }

            SubscribeToEvent(events.EventType.FireNodeEvent);
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            // Once the flag is set, fire node events are ignored, so the escape can start only
            // while the child is still inside.
            if(!Flags.GetBool(FlagType.PlayerHasChild))
            {
                switch(_gameEvent.Type)
                {
                    case events.EventType.FireNodeEvent:
                    if(((FireNodeEvent)_gameEvent).Tag == "ChildEscapeSandPile")
                    {
                        //have the child escape
                        if(!ChestData.Obtained)
                        {
                            // The Obtained check prevents a new escape after the release sequence
                            // has finished.
                            StartCoroutine("GetChild", ChildPopOut());
                        }
                    }
                    break;
                }
            }
        }

        protected override Sprite CreateSprite()
        {
            return base.CreateSprite();

        }

        public override void GivenCorrectItem()
        {
            // This value is overwritten on every call, so the GivenCorrectItem path always waits
            // 0.5 seconds after the open animation starts.
            m_spawnDelay = 0.5f;
            base.GivenCorrectItem();
        }

        public override bool SpawnPickup()
        {
            // The child sequence runs as a coroutine, so the returned Obtained value is read
            // before the sequence sets it to true at its end.
            StartCoroutine("SpawnPickup", SpawnPickupSequence());
            return ChestData.Obtained;
        }

        private System.Collections.IEnumerator SpawnPickupSequence()
        {
            Player player = PlayerManager.Player;

            //spawn child
            PlayerChild child = new PlayerChild(player);
            Vector2 childPos = Position;
            // The spawn point is raised by half the child sprite's height plus one so the child
            // starts above the pile's bottom-centre position; the impulse of -400 then launches it
            // upward.
            childPos.Y -= child.Sprite.Height * 0.5f + 1.0f;

            player.AddChild(child, childPos);
            child.Physics.ApplyImpulse(Axis2D.Vertical, -400.0f);

            //update flags
            Flags.SetBool(FlagType.PlayerHasChild, true);
            m_tempObtained = true;

            // Control returns to the player 0.5 seconds after the child appears; from an
            // interaction, that is about 1 second after the open animation starts.
            yield return Coroutine.Wait(0.5f);

            //return player to more sensible state
            player.GoToState(PlayerStateName.Idle);
            PlayerInput.ForceUpdateLookDirection(true);

            //move camera back to the player
            Scene.CameraControl.Target.FollowTarget = LevelManager.CurrentLevelScene.Player;
            Scene.CameraControl.Target.FollowSpeed = LevelManager.CurrentLevelScene.Player.Stats.CameraFollowSpeed;

            // Obtained is set last, which also ends the Wiggle loop at its next check.
            ChestData.Obtained = true;
        }

        #region Wiggle

        private System.Collections.IEnumerator Wiggle()
        {
            while(!ChestData.Obtained)
            {
                // Each cycle waits a random 0.5 to 1.25 seconds, then shakes the sprite for 0.5
                // seconds with a shake vector of (4, 1).
                yield return Coroutine.Wait(DadMath.RandomRange(0.5f, 1.25f));

                yield return Sprite.ShakeFor(0.5f, new Vector2(4.0f, 1.0f));
            }
        }
        #endregion

        #region Child Pop Out

        /// <summary>
        /// Timing from the fire node: 1 second of camera focus, then the 0.5 second spawn delay
        /// from GivenCorrectItem, then 0.5 seconds until the player is released.
        /// </summary>
        private System.Collections.IEnumerator ChildPopOut()
        {
            //stop wiggling
            StopCoroutine("Wiggle");

            //Goto a state where the player cant move
            PlayerManager.PlayerGotoState(PlayerStateName.CutsceneControlled);
            
            //focus the camera on the sand pile
            Scene.CameraControl.ChangeTarget(this, 4.0f);

            //wait a sec
            yield return Coroutine.Wait(1.0f);

            //spawn the child

            GivenCorrectItem();
        }
        #endregion
        #endregion

        #region ChestFunctions

        protected override bool CanInteract()
        {
            // Interaction also closes once the flag is set, which happens at the start of the
            // release sequence, before Obtained.
            return base.CanInteract() && !Flags.GetBool(FlagType.PlayerHasChild);
        }
        #endregion
    }
}
