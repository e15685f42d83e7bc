/*
 * Tag door that, when a HeirloomCheckNode is connected, opens by being handed that heirloom rather
 * than through button events. InitLocks then replaces button handling with an
 * ItemRequestComponent, and OnLockedDoor routes to it, which calls back GivenCorrectItem or
 * GivenIncorrectItem. The correct item starts a short cutscene that removes the heirloom, unlocks
 * the door, transfers the player and returns control. Without such a node every step falls back to
 * the base door.
 */
using Dad;
using DadQuest.src.components;
using Dad.components;
using System.Collections;
using Microsoft.Xna.Framework;
using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.src.player;

namespace DadQuest.src.objects
{
    public class KeyDoor : TagDoor
    {

        /// <summary>
        /// Non-null only after InitLocks found a HeirloomCheckNode; OnLockedDoor uses this to
        /// choose item request or base behaviour.
        /// </summary>
        protected ItemRequestComponent m_itemRequest = null;

        protected override Sprite CreateSprite()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_Desert_Gate), 160, 96);
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);

            AnimatedSprite.AddAnimation("OpenIdle", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("CloseIdle", new int[1], 0f, false);
            AnimatedSprite.PlayAnimation("OpenIdle");
            
            return m_sprite;
        }

        protected override void InitLocks()
        {
            // The as-cast yields null when no HeirloomCheckNode is among the connections,
            // selecting the base lock setup.
            HeirloomCheckNode heirloomCheckNode = (ConnectionsContainsType(typeof(HeirloomCheckNode))) as HeirloomCheckNode;
            if (heirloomCheckNode != null)
            {
                // After this, button presses no longer reach this door, so only the item request
                // can open it.
                UnsubscribeFromEvent(EventType.ButtonEvent);

                // The node's Tag must name a HeirloomEnum, or Heirloom.Value throws
                // InvalidOperationException.
                m_itemRequest = new ItemRequestComponent(heirloomCheckNode.Heirloom.Value, GivenCorrectItem, GivenIncorrectItem);
                AddComponent(m_itemRequest);

                // The persisted lock state sets the starting look with no animation, so a door
                // unlocked earlier stays open.
                if (LockData.LockState == LockState.Locked)
                {
                    LockImmediate();
                }
                else
                {
                    UnlockImmediate();
                }
            }
            else
            {
                base.InitLocks();
            }
        }

        protected override void OnLockedDoor()
        {
            if (m_itemRequest != null)
            {
                m_itemRequest.HandleInteraction();
            }
            else
            {
                base.OnLockedDoor();
            }
        }

        protected virtual void GivenCorrectItem()
        {
            StartCoroutine("UnlockDelay", DelayedTriggerDoor());
        }

        /// <summary>
        /// Timeline: the cutscene starts, then the unlock at 0.4 s, the transfer at 0.7 s, and the
        /// player regains control at 1.0 s.
        /// </summary>
        protected virtual IEnumerator DelayedTriggerDoor()
        {
            // Remove the item
            HeirloomData heirloom = Inventory.HasHeirloom(m_itemRequest.HeirloomNeeded);
            // HasHeirloom returns null when the heirloom is not held, and removal is then skipped.
            if (heirloom != null)
            {
                Inventory.RemoveItemDelayed(heirloom);
            }
            PlayerManager.PlayerEnterCutscene(true);
            yield return Coroutine.Wait(0.4f);

            // Unlock the door
            Unlock();

            // Delay
            yield return Coroutine.Wait(0.3f);
            HandleDoorTransfer();

            yield return Coroutine.Wait(0.3f);
            PlayerManager.PlayerExitCutscene();
            
        }

        protected virtual void GivenIncorrectItem()
        {
            // Anchors the conversation one sprite height above the bottom-centre origin, at the
            // door's top (96 units for 160-by-96 frames).
            m_speakerComponent.StartAnchoredConversation(new Vector2(0, -m_sprite.Height), true, true);
        }
        
    }
}
