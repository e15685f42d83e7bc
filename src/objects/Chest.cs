/*
 * Implements an openable chest that hands out the item named by its state name. It opens when the
 * player interacts with it, when a player attack hits it, or through the item-request callbacks.
 * Init takes the ChestData and shows the closed or open frame. PostInit builds the item info, an
 * ItemRequestComponent and a wrong-key SpeakerComponent. Opening plays the animation and sound,
 * then spawns a ChestPickUp from the shared "PickUp" pool, either at once or after m_spawnDelay.
 * m_tempObtained blocks a second opening right away, and ChestData.Obtained is set by the pickup
 * when it is collected.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Dad;
using Dad.components;


using DadQuest.src.player;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.inventory;
using DadQuest.src.components;
using System.Xml.Serialization;
using DadQuest.src.cutscenes;
using DadQuest.Data;

namespace DadQuest.src.objects
{
    public class Chest : InteractableObject
    {
        #region Attributes

        private ChestData m_chestData;
        /// <summary>
        /// Set as soon as a pickup has been spawned, so CanInteract turns false before the player
        /// collects it and ChestData.Obtained becomes true.
        /// </summary>
        protected bool m_tempObtained;

        private SpeakerComponent SpeakerComponent;
        public ItemRequestComponent RequestComponent;

        /// <summary>
        /// Seconds to wait between the start of the open animation and the spawning of the pickup;
        /// zero spawns it in the same call.
        /// </summary>
        protected float m_spawnDelay;

        //sprite
        protected AnimatedSprite m_animatedSprite;
        #endregion

        #region Properties

        public ChestData ChestData
        {
            get
            {
                return m_chestData;
            }
            set
            {
                m_chestData = value;
            }
        }
        #endregion


        #region Init

        public Chest() : base(null, null)
        {
            m_spawnDelay = 1.0f;
        }

        public void Init(ChestData _data)
        {
            m_chestData = _data;
            // A chest without data is not marked as temporarily obtained, but CanInteract still
            // stays false for it because it requires data.
            m_tempObtained = m_chestData != null && m_chestData.Obtained;

            if(m_chestData != null)
            {
                InitChestSprite();
            }
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
        }

        #endregion

        #region PostInit

        public override void PostInit()
        {
            base.PostInit();
            if(this.ChestData != null)
            {
                // The item comes from the object's state name, not from Tag; Tag selects the
                // heirloom that the request component asks for.
                ChestData.Item = Inventory.CreateItemInfo(StateName);

                //Add Text
                RequestComponent = new ItemRequestComponent(  SetHeirloomNeeded(Tag), GivenCorrectItem, GivenIncorrectItem);
                AddComponent(RequestComponent);

                //wrong key speaker
                SpeakerComponent = new SpeakerComponent(new ConversationInfo(ConversationTextEnum.Chest_Generic_IncorrectKey, TextSequenceType.Regular, TextSequencePriorityType.Passive, false));
                AddComponent(SpeakerComponent);

                //subscribe to events
                SubscribeToEvent(events.EventType.PlayerAttackEvent);
            }
        }

        protected virtual HeirloomEnum SetHeirloomNeeded(string _tags)
        {
            // An empty or null tag falls back to Heirloom_Dad_Hand. Any other tag must parse as an
            // HeirloomEnum member name, or initialisation throws; Enum.TryParse also accepts a
            // numeric string.
            HeirloomEnum heirloom = HeirloomEnum.Heirloom_Dad_Hand;

            if(!string.IsNullOrEmpty(_tags))
            {
                if (!Enum.TryParse(_tags, out heirloom))
                {
                    throw new Exception(_tags + "not recognized as an Heirloom. Check your spelling or something");
                }
            }

            return heirloom;
        }
        #endregion

        #region Create / Align

        protected override Sprite CreateSprite()
        {
            m_animatedSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_Chest), 32, 32);

            //Align the sprite just above the ground
            m_animatedSprite.Origin = new Vector2(m_animatedSprite.Width * 0.5f, m_animatedSprite.Height);

            //Create Animation
            m_animatedSprite.AddAnimation("Closed", new int[] { 0 }, 0.0f, false);
            // Frames 1 to 8 play once and stop. The Open animation holds frame 8, so a chest
            // loaded as obtained shows the same final frame.
            m_animatedSprite.AddAnimation("OpenAnimation", new int[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 16.0f, false);
            m_animatedSprite.AddAnimation("Open", new int[] { 8 }, 0.0f, false);

            return m_animatedSprite;
        }

        protected virtual void InitChestSprite()
        {
            if(m_chestData.Obtained)
            {
                m_animatedSprite.PlayAnimation("Open", false);
            }
            else
            {
                m_animatedSprite.PlayAnimation("Closed", false);
            }
         
        }

        protected override void CreateHitBox()
        {
            //align to sprite
            AlignHitboxToSprite();

            AddComponent(m_hitbox);
        }

        protected override void CreateInteraction()
        {
            m_interact = new PlayerInteractBox(  m_hitbox, new Interaction ( this,HandleInteraction), CanInteract);
            AddComponent(m_interact);
        }

        protected override void HandleInteraction()
        {
            // Interacting opens the chest directly through GivenCorrectItem without requesting an
            // item; the wrong-key conversation is then stopped in case it is showing.
            if(CanInteract())
            {
                GivenCorrectItem();
                SpeakerComponent.StopConversation(false);
            }
        }

        protected void AlignHitboxToSprite()
        {
            // The box runs from half the sprite width left of the position up to the sprite height
            // above it, matching the bottom-centre origin set in CreateSprite. It reads
            // m_animatedSprite, so CreateSprite must already have run.
            m_hitbox = new HitBox(-m_animatedSprite.Width * 0.5f, -m_animatedSprite.Height, m_animatedSprite.Width, m_animatedSprite.Height);
        }
        #endregion

        #region Functions
        protected override bool CanInteract()
        {
            // Both flags are checked. Obtained is stored in ChestData once the pickup is
            // collected, while m_tempObtained covers the time between spawning and collection.
            return m_chestData != null && !m_chestData.Obtained && !m_tempObtained;
        }

        private void PlayOpenSound()
        {
             Audio.PlaySound(SfxEnum.ENV_ChestOpen, 0.5f);
        }
  
        public virtual void GivenCorrectItem()
        {
            // The player is put under cutscene control and hopped into place before the sound and
            // animation start.
            PositionPlayerForPickUp();
            PlayOpenSound();
            m_animatedSprite.PlayAnimation("OpenAnimation", false);

            // With the default delay of 1.0, the SpawnDelay coroutine spawns the pickup after that
            // wait.
            if(m_spawnDelay != 0)
            {
                StartCoroutine("SpawnDelay", SpawnDelay());
            }
            else
            {
                SpawnPickup();
            }
        }

        public virtual void GivenIncorrectItem()
        {
           SpeakerComponent.StartAnchoredConversation( new Vector2(0.0f, -32.0f), true, true);
        }

        protected virtual System.Collections.IEnumerator SpawnDelay()
        {
            yield return Coroutine.Wait(m_spawnDelay);
            SpawnPickup();
        }

        public virtual bool SpawnPickup()
        {
            // With no item, nothing spawns, but the chest is still marked as temporarily obtained
            // and the player is still returned to Idle.
            if(ChestData.Item != null)
            {
                if(!PoolManager.CheckIfPoolExists("PickUp"))
                {
                    PoolManager.CreatePool("PickUp");
                }

                // The pickup starts at the chest's horizontal position and the top of its hitbox,
                // and the vertical impulse of -300 throws it upward.
                ChestPickUp pickUp = PoolManager.Spawn<ChestPickUp>("PickUp", new Vector2(Position.X, m_hitbox.Bounds.Top));
                pickUp.Init(m_chestData, new Vector2(0.0f, -300.0f));
            }

            m_tempObtained = true;

            //place the player into a more sensible state
            PlayerManager.Player.GoToState(PlayerStateName.Idle);
            PlayerInput.ForceUpdateLookDirection(true);

            // Returns the stored Obtained flag, which this method does not change; ChestPickUp
            // sets it only when the player collects the item.
            return m_chestData.Obtained;
        }

        protected override void CreateInteractionIndicator()
        {
            CreateDefaultInteractionIndicator();
        }

        public void PositionPlayerForPickUp()
        {
            //bring the player into place to talk
            Player player = PlayerManager.Player;

            //Update State
            player.GoToState(PlayerStateName.CutsceneControlled);

            // dir points from the chest toward the player, so the player is pushed away from the
            // chest. percent falls from 1 when the positions match to 0 once the gap reaches half
            // the summed widths. With both scaled widths at 32, widthSum is 32. A gap of 16 gives
            // percent 0.5, a velocity of 162.5 away from the chest and 100 upward. A gap of 32 or
            // more zeroes the velocity.
            float xDif = Position.X - player.Position.X;
            float dir = -Math.Sign(xDif);


            //determine how big the gap is between the player and the item
            float widthSum = (m_animatedSprite.ScaledWidth + player.Sprite.ScaledWidth) * 0.5f;

            //determine how much jump
            float percent = MathHelper.Clamp(1.0f - Math.Abs(xDif / widthSum), 0.0f, 1.0f);

            //set velocity
            player.Physics.Velocity = new Vector2(325.0f * percent * dir, -200.0f * percent);

            //Make the player look at the chest
            player.Sprite.Flippage = (-dir == 1.0f) ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
        }
        #endregion

        #region Events

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch(_gameEvent.Type)
            {
                case events.EventType.PlayerAttackEvent:
                    HandlePlayerAttack((AttackEvent)_gameEvent);
                break;
            }
        }
        
        private void HandlePlayerAttack(AttackEvent _event)
        {
            // A hit opens the chest at once: unlike GivenCorrectItem, the player is not
            // repositioned and m_spawnDelay is not used.
            if(_event.Attack.Collider.CollideHitBox(m_hitbox) != null)
            {
                if(CanInteract())
                {
                    PlayOpenSound();
                    m_animatedSprite.PlayAnimation("OpenAnimation", false);
                    SpawnPickup();
                }
            }
        }
        #endregion
    }
}
