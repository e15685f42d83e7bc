/*
 * Draws a bordered slot centred on its position that holds at most one ItemIcon. ItemChanged is
 * raised on every Item assignment, and Visible and Active settings are passed on to the held icon.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
    public class ItemIconBox : GameObject
    {
        public delegate void ItemIconHandler(ItemIconBox _box, ItemIcon _itemIcon);
        public event ItemIconHandler ItemChanged;

        private BorderBox m_box;
        private HitBox m_hitBox;
        private ItemIcon m_heldItem;

        public ItemType ItemType;

        public Point Size { get { return m_box.Size; } }

        public ItemIcon Item 
        {
            get { return m_heldItem; }
            // Fires on every assignment, including null and setting the same icon again; handlers
            // receive the new value.
            set { m_heldItem = value; ItemChanged?.Invoke(this, m_heldItem); }
        }

        public override bool Active
        {
            get
            {
                return base.Active;
            }
            set
            {
                base.Active = value;

                if (m_heldItem != null)
                {
                    // Keeps the held icon switched on or off together with its slot.
                    m_heldItem.Active = Active;
                }
            }
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;

                if (m_heldItem != null)
                {
                    m_heldItem.Visible = Visible;
                }
            }
        }

        public ItemIconBox(Point _size, ItemType _itemtype = ItemType.Toy) : base(null, "itemIconBox")
        {
            ItemType = _itemtype;

            // Every slot uses the heirloom border, whatever its ItemType.
            TextureEnum boxType = TextureEnum.Border_HeirloomBox;

            m_box = new BorderBox(_size, Assets.GetTexture2D(boxType), new Point(8, 8));
            // The negative half-size offset centres the box, so the slot's Position is its centre.
            m_box.Offset = -_size.ToVector2() / 2;
            AddComponent(m_box);

            m_hitBox = new HitBox(m_box.Offset, m_box.Size.ToVector2());
            AddComponent(m_hitBox);
        }

        public bool MouseHover()
        {
            // Tests the border box bounds, not the hit box, against the mouse position converted
            // for this object.
            return m_box.Bounds.Contains(Input.Mouse.GetWorldPosition(this));
        }
    }
}
