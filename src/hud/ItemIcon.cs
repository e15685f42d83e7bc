/*
 * Shows one inventory item as a sprite with a uses counter and a hit area, optionally bound to an
 * ItemIconBox slot. Init rebuilds the components and, when given a slot, registers the icon as
 * that slot's Item. That runs the slot's ItemChanged handlers before the sprite is made, so the
 * ScaleIdle they set becomes the starting scale. The SetItemIcon methods move the icon to another
 * slot, decide where that slot's previous occupant goes, then set both slots' Item. Update eases
 * the sprite scale toward the selected or idle size and moves the icon along any running return
 * tween.
 */
using Dad;
using Dad.components;
using Dad.input;
using Dad.tween;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace DadQuest.src.hud
{
    public partial class ItemIcon : GameObject
    {
        public ItemIcon()
        {

        }
        
        public ItemIcon(ItemData _itemData, ItemIconBox _box = null)
        {
            Init(_itemData, _box);
        }

        protected ItemIconBox m_box;
        protected Sprite m_sprite;
        protected TextBox m_textBox;
        protected HitBox m_hitBox;

        protected TweenInstance<Vector2> m_returnTween;

        protected ItemData m_itemData;
        protected ItemType m_itemType;

        protected bool m_selected;

        public ItemData ItemData
        {
            get { return m_itemData; }
        }

        public ItemIconBox ItemBox
        {
            get { return m_box; }
        }

        protected float m_scaleSelected = 1.5f;
        public float ScaleSelected { get { return m_scaleSelected; } set { m_scaleSelected = value; } }

        protected float m_scaleIdle = 1f ;
        public float ScaleIdle { get { return m_scaleIdle; } set { m_scaleIdle = value; } }

        public bool Selected { 
            get { return m_selected; }
            set { m_selected = value; }
        }

        public Rectangle Bounds
        {
            get { return m_hitBox.Bounds; }
        }

        /// <summary>
        /// Calling it again replaces every component, so it can rebind an existing icon to new
        /// data.
        /// </summary>
        public virtual void Init(ItemData _itemData, ItemIconBox _box = null)
        {
            RemoveAllComponents();

            m_itemData = _itemData;

            m_box = _box;
            if (m_box != null)
            {
                m_box.Item = this;
            }

            if (_itemData is HeirloomData)
            {
                m_itemType = ItemType.Heirloom;
            }
            else if (_itemData is ToyData)
            {
                m_itemType = ItemType.Toy;
            }

            // ItemData is the property, which already holds _itemData here.
            m_sprite = new Sprite(ItemData.GetTexture2D(), new Rectangle());
            m_sprite.Scale = Vector2.One * ScaleIdle;
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            string text = "";

            if (m_itemData is ToyData)
            {
                // Only toys show a number (their remaining uses); other items get an empty label.
                text = ((ToyData)m_itemData).RemainingUses.ToString();
            }

            m_textBox = new TextBox(Assets.GetSpriteFont(FontEnum.Default), text, Color.White);

            m_textBox.BackColor = Color.Gray;
            // Places the label at the sprite's top-right corner, measured from the centred origin.
            m_textBox.Offset = new Vector2(m_sprite.ScaledWidth / 2, -m_sprite.ScaledHeight / 2);
            AddComponent(m_textBox);

            m_hitBox = new HitBox(new Vector2(-m_sprite.ScaledWidth / 2, -m_sprite.ScaledHeight / 2), new Vector2(m_sprite.ScaledWidth, m_sprite.ScaledHeight));
            AddComponent(m_hitBox);
        }

        /// <summary>
        /// Swaps contents: this icon goes to _newBox and the icon already there, if any, goes to
        /// this icon's old box. The old box ends up empty when _newBox was empty.
        /// </summary>
        public void SetItemIcon(ItemIconBox _newBox)
        {
            ItemIconBox b1 = ItemBox;
            ItemIconBox b2 = _newBox;

            ItemIcon i1 = this;
            ItemIcon i2 = _newBox.Item;

            i1.SetBox(b2);

            if (i2 != null)
            {
                //Snap other icon to current box
                i2.SetBox(b1);
            }

            b1.Item = i2;
            b2.Item = i1;
        }

        /// <summary>
        /// Moves this icon into _newBox and sends the displaced occupant to the first open toy bag
        /// slot, else the first open toy equip slot, else home. Either way this icon's old box is
        /// left empty. It needs an InventoryMenu registered in the scene as "inventoryMenu".
        /// </summary>
        public void SetItemIconHeirloomToToy(ItemIconBox _newBox)
        {
            InventoryMenu inventoryMenu = (InventoryMenu)Scene.GetInstance("inventoryMenu");

            ItemIconBox b1 = ItemBox;
            ItemIconBox b2 = _newBox;

            ItemIcon i1 = this;
            ItemIcon i2 = _newBox.Item;

            i1.SetBox(b2);

            if (i2 != null)
            {
                if (inventoryMenu.OpenToyBagSlots.Count > 0)
                {
                    i2.SetBox(inventoryMenu.OpenToyBagSlots[0]);
                }
                else if (inventoryMenu.OpenToyEquipSlots.Count > 0)
                {
                    i2.SetBox(inventoryMenu.OpenToyEquipSlots[0]);
                }
                else
                {
                    inventoryMenu.SendItemHome(i2);
                }
                // Cleared so the old box is emptied rather than given the displaced icon.
                i2 = null;
            }

            b1.Item = i2;
            b2.Item = i1;
        }

        /// <summary>
        /// Like the heirloom-to-toy move, but a displaced occupant only goes to the first open
        /// heirloom equip slot, otherwise home.
        /// </summary>
        public void SetItemIconToyToHeirloom(ItemIconBox _newBox)
        {
            InventoryMenu inventoryMenu = (InventoryMenu)Scene.GetInstance("inventoryMenu");
            
            ItemIconBox b1 = ItemBox;
            ItemIconBox b2 = _newBox;

            ItemIcon i1 = this;
            ItemIcon i2 = _newBox.Item;

            i1.SetBox(b2);

            if (i2 != null)
            {
                if (inventoryMenu.OpenHeirloomEquipSlots.Count > 0)
                {
                    i2.SetBox(inventoryMenu.OpenHeirloomEquipSlots[0]);
                }
                else
                {
                    inventoryMenu.SendItemHome(i2);
                }
                i2 = null;
            }

            b1.Item = i2;
            b2.Item = i1;
        }

        protected void ChangeItem(ItemData _itemData, ItemIconBox _iconBox = null)
        {
            Init(_itemData, _iconBox);
            // Added runs again so the components Init just rebuilt are set up like the originals.
            Added();
        }

        public override void Update()
        {
            base.Update();
            // The hit area uses the idle scale, not the animated one, so it stays the same size
            // while the selected enlargement plays.
            m_hitBox.Reset(new Vector2(-m_sprite.Width / 2, -m_sprite.Height / 2) * m_scaleIdle, new Vector2(m_sprite.Width, m_sprite.Height) * m_scaleIdle);

            if (m_selected)
            {
                // Exponential easing. At a frame time of 1/60 s the factor is 0.5 when selected
                // and about 0.33 when idle, so growing is faster than shrinking back.
                m_sprite.Scale = Vector2.Lerp(m_sprite.Scale, Vector2.One * ScaleSelected, Time.DeltaTime * 30);
            }
            else
            {
                m_sprite.Scale = Vector2.Lerp(m_sprite.Scale, Vector2.One * ScaleIdle, Time.DeltaTime * 20);
            }

            m_textBox.Offset = new Vector2(m_sprite.ScaledWidth / 2, -m_sprite.ScaledHeight / 2);

            // While a return tween runs, its value drives the position each frame. The tween is
            // dropped once complete, which gives control of the position back.
            if (m_box != null && m_returnTween != null)
            {
                Position = m_returnTween.Value;

                if (m_returnTween.Complete)
                {
                    m_returnTween = null;
                }
            }
        }
    }
}
