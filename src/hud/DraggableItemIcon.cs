/*
 * An inventory icon that the mouse can drag between item boxes. Init attaches a drag box centred
 * on the scaled sprite, and its start and end callbacks call PickUp and Drop. Drop snaps the icon
 * into the nearest overlapping item box of the same item type, or back to its own box otherwise.
 * Update keeps the drag box sized to the sprite.
 */
using DadQuest.src.inventory;
using DadQuest.src.components;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
    public class DraggableItemIcon : ItemIcon
    {
        private MouseDragBox m_mouseDragBox;
        private bool m_moving;

        private int m_prevRenderLayer;

        public MouseDragBox DragBox { get { return m_mouseDragBox; } }

        public bool CanMove { set { m_mouseDragBox.CanDrag = value; } }
        public bool Moving { get { return m_moving; } }

        public DraggableItemIcon(ItemData _itemData, ItemIconBox _box = null) : base(_itemData, _box)
        {
        }

        public override void Init(ItemData _itemData, ItemIconBox _box = null)
        {
            base.Init(_itemData, _box);

            // The offset is minus half the scaled sprite size, so the drag area is centred on the
            // icon's position; for example, a 32x32 sprite at idle scale 2 gives offset (-32,-32)
            // and size (64,64).
            m_mouseDragBox = new MouseDragBox((new Vector2(-m_sprite.Width / 2f, -m_sprite.Height / 2f) * m_scaleIdle).ToPoint(), (new Vector2(m_sprite.Width, m_sprite.Height) * m_scaleIdle).ToPoint());
            m_mouseDragBox.SnapEnabled = false;
            m_mouseDragBox.Enabled = true;
            m_mouseDragBox.MouseAnchorRelative = false;
            m_mouseDragBox.DragStarted = DragStart;
            m_mouseDragBox.DragEnded = DragEnd;
            AddComponent(m_mouseDragBox);
        }

        public void DragStart(Vector2 _posOld, Vector2 _posNew)
        {
            PickUp();
        }

        private void DragEnd(Vector2 _posOld, Vector2 _posNew)
        {
            Drop();
        }

        public void PickUp()
        {
            m_moving = true;
            // This is saved so that Drop can return the icon to its layer when the drag ends.
            m_prevRenderLayer = RenderLayer;
            RenderLayer -= 1;
            m_selected = true;
        }

        public void Drop()
        {
            m_selected = false;
            m_moving = false;
            RenderLayer = m_prevRenderLayer;
            List<Dad.Collision> collisions = m_hitBox.CollideAll("itemIconBox");

            float closestDistance = float.MaxValue;
            Dad.Collision closest = null;

            for (int i = 0; i < collisions.Count; i++)
            {
                // The squared distance between centres is enough to rank the candidates, so no
                // square root is taken.
                float dist = (collisions[i].Collider.Bounds.Center - m_hitBox.Bounds.Center).ToVector2().LengthSquared();
                if (dist < closestDistance)
                {
                    closest = collisions[i];
                    closestDistance = dist;
                }
            }

            if(closest != null)
            {
                ItemIconBox iconBox = (ItemIconBox)closest.Collider.GameObject;
                // The closest box is used only if it holds the same item type; otherwise the icon
                // falls through and returns to its own box.
                if (iconBox.ItemType == m_itemType)
                {
                    SetItemIcon(iconBox);
                    return;
                }
            }

            SetBox(m_box);
        }

        public override void Update()
        {
            base.Update();

            // This is recomputed every frame so the drag area keeps matching the sprite if its
            // size or idle scale changes.
            m_mouseDragBox.Offset = (new Vector2(-m_sprite.Width / 2f, -m_sprite.Height / 2f) * m_scaleIdle).ToPoint();
            m_mouseDragBox.Size = (new Vector2(m_sprite.Width, m_sprite.Height) * m_scaleIdle).ToPoint();
        }
    }
}
