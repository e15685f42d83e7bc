/*
 * Pickup for the blackened access card heirloom, initialised with that item and the drop sound as
 * it is constructed. Collecting it sets the flag that stops debris from dropping the card again.
 */
using System;
using Microsoft.Xna.Framework;
using DadQuest.src.inventory;

namespace DadQuest.src.objects.pickups
{
    public class PickUpBlackenedKeyCard : PickUp
    {

        #region Init

        public PickUpBlackenedKeyCard()
        {
            Init(Inventory.CreateHeirloomInfo(HeirloomEnum.Heirloom_Blackened_Access_Card), true);
        }
        #endregion

        #region Functions

        public override void PickUpItem()
        {
            base.PickUpItem();
            Flags.SetBool(FlagType.ObtainedBlackenedAccessCard, true);
        }
        #endregion
    }
}
