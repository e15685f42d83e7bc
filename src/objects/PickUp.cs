/*
 * Collectible item object that falls under gravity and shows a texture chosen from its item. When
 * it touches the player, it fires an ItemReceived event and returns itself to the "PickUp" pool.
 * The constructor builds a placeholder sprite, a zero-sized hitbox and a solid physics body around
 * that hitbox. Init then assigns the item, replaces the sprite and resizes the hitbox. m_pickedUp
 * is cleared in Init, so a pooled instance can be collected again after it is re-initialised.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Dad;
using Dad.components;

using DadQuest.src.inventory;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;
using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.Data;

namespace DadQuest.src.objects
{
    public class PickUp : DQGameObject
    {
        #region attributes

        protected Sprite m_sprite;
        protected HitBox m_hitbox;
        protected PhysicsBody m_physics;
        protected ItemData m_itemData;
        protected PickUpType m_pickUpType;

        protected bool m_pickedUp;
        #endregion

        #region Properties

        public PhysicsBody Physics
        {
            get
            {
                return m_physics;
            }
            set
            {
                m_physics = value;
            }
        }
        #endregion

        #region Init

        public PickUp() : base(null, "pickup")
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Toy_Bobby_Pin));
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            m_hitbox = new HitBox(Vector2.Zero, Vector2.Zero);
            AddComponent(m_hitbox);

            InitPhysics();

        }

        public void Init(ItemData _item, bool _playSE)
        {
            m_itemData = _item;

            //determine the pick up type
            m_pickUpType = _item.GetPickUpType();

            //Select Sprite Based on item type
            SelectSprite();

            //Align the hitbox to the sprite
            AlignHitboxToSprite();

            m_pickedUp = false;

            if(_playSE)
            {
                Audio.PlaySound(SfxEnum.ENV_ItemDrop, 0.4f);
            }
        }
        
        protected void InitPhysics()
        {
            AlignHitboxToSprite();

            // The physics body wraps the same HitBox instance that AlignHitboxToSprite later
            // resets, so the collider takes the sprite's size.
            m_physics = new PhysicsBody(m_hitbox, "solid");
            m_physics.Gravity = PhysicsBody.DefaultGravity;
            AddComponent(m_physics);
        }

        protected void AlignHitboxToSprite()
        {
            // Scaled sizes are used, so after SelectSprite's 0.5 scale a 64 by 64 texture, for
            // example, gives a 32 by 32 box centred on the position.
            m_hitbox.Reset(-m_sprite.ScaledWidth * 0.5f, -m_sprite.ScaledHeight * 0.5f, m_sprite.ScaledWidth, m_sprite.ScaledHeight);

        }

        protected void SelectSprite()
        {
            TextureEnum texture = TextureEnum.Heirloom_Pet_Rock;//default

            bool result = false;

            // The name of the item's enum value is looked up as a TextureEnum member of the same
            // name. For example, HeirloomType Heirloom_Child would map to a TextureEnum member
            // named Heirloom_Child if one exists. Other pickup types and missing names fall back
            // to Heirloom_Pet_Rock.
            switch (m_pickUpType)
            {
                case PickUpType.Heirloom:
                    result = Enum.TryParse(((HeirloomData)m_itemData).HeirloomType.ToString(), out texture);
                break;

                case PickUpType.Toy:
                    result = Enum.TryParse(((ToyData)m_itemData).ToyType.ToString(), out texture);
                break;

                case PickUpType.Badge:
                    result = Enum.TryParse(((BadgeData)m_itemData).BadgeType.ToString(), out texture);
                break;
            }

            if(result == false)
            {
                texture = TextureEnum.Heirloom_Pet_Rock;    
            }

            // The old sprite is removed before the new one is added, so the object does not keep
            // both sprite components.
            RemoveComponent(m_sprite);

            m_sprite = new Sprite(Assets.GetTexture2D(texture));
            m_sprite.CenterOrigin();
            m_sprite.Scale = new Vector2(0.5f, 0.5f);
            AddComponent(m_sprite);
        }
        #endregion

        #region Update

        public override void Update()
        {
            base.Update();

            if(!m_pickedUp)
            {
                // Each Update checks the hitbox against "player" until the item is collected.
                if(m_hitbox.Collide("player") != null)
                {
                    PickUpItem();
                }
            }
        }
        #endregion

        #region Functions

        public virtual void PickUpItem()
        {
            // The item is not added to the inventory here; the ItemReceived event carries the item
            // data, and the helpers below are left to subclasses.
            EventManager.FireEvent(new ItemEvent(events.EventType.ItemReceived, m_itemData));

            PoolManager.Despawn("PickUp", this);
            m_pickedUp = true;
        }

        protected void AddHeirloom(HeirloomData _heirloom)
        {
            Inventory.AddHeirloom(_heirloom);
            Inventory.TryEquipHeirloom(_heirloom);
        }

        protected void AddToy(ToyData _toy)
        {
            // A toy goes into the bag when TryAddToyToBag succeeds and otherwise through
            // Inventory.AddToy; either way it is then offered for equipping.
            if(!Inventory.TryAddToyToBag(_toy))
            {
                Inventory.AddToy(_toy);
            }

            Inventory.TryEquipToy(_toy, true);
        }

        protected void AddBadge(BadgeData _badge)
        {
            Inventory.AddBadge(_badge);
        }
        #endregion
    }
}
