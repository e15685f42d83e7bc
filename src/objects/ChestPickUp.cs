/*
 * Pickup spawned by a chest: it is thrown with an initial impulse, shows the chest's item, and
 * marks the chest's data as obtained when collected.
 */
using Microsoft.Xna.Framework;

using Dad;

using DadQuest.src.components;
using DadQuest.src.events;
namespace DadQuest.src.objects
{
    public class ChestPickUp : PickUp
    {
      #region Attributes

      private ChestData m_chestData;
      #endregion

      #region Init

      public void Init(ChestData _chestData, Vector2 _initForce)
      {
          m_chestData = _chestData;

          m_physics.ApplyImpulse(Axis2D.Horizontal, _initForce.X);
          m_physics.ApplyImpulse(Axis2D.Vertical, _initForce.Y);

          Init(m_chestData.Item, true);
      }
      #endregion

      #region Functions

      public override void PickUpItem()
      {
        base.PickUpItem();

        // Setting Obtained is what stops Chest.CanInteract for this data; until then only the
        // chest's temporary flag blocks it.
        m_chestData.Obtained = true;
      }
      #endregion
    }
}
