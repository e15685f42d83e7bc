/*
 * The Object Permanence heirloom pickup. wasSpawned is true from construction until PostInit runs.
 * PostInit removes the pickup unless DadgeShrineRobberComplete is set and its string is not
 * "GotItem". Picking up an object that went through PostInit fires ItemReceived and destroys it
 * directly; otherwise the base pickup logic runs. Either way the flag string becomes "GotItem", so
 * the item cannot reappear.
 */
using Dad;
using DadQuest.src.events;
using DadQuest.src.inventory;

namespace DadQuest.src.objects.pickups
{
	public class PickUpObjectPermanence : PickUp
	{
		bool wasSpawned;

		public PickUpObjectPermanence()
		{
			Init(Inventory.CreateHeirloomInfo(HeirloomEnum.Heirloom_Object_Permanence), false);
			wasSpawned = true;
		}

		public override void PostInit()
		{
			base.PostInit();

			if (Flags.GetString(FlagType.DadgeShrineRobberComplete) == "GotItem" || !Flags.GetBool(FlagType.DadgeShrineRobberComplete))
            {
				Dad.PoolManager.Destroy(this);
            }
			wasSpawned = false;
		}

		public override void PickUpItem()
		{
			if (!wasSpawned) {
				EventManager.FireEvent(new ItemEvent(EventType.ItemReceived, m_itemData));

				Dad.PoolManager.Destroy(this);

				m_pickedUp = true;
			}
			else
            {
				base.PickUpItem();
			}
			Flags.SetString(FlagType.DadgeShrineRobberComplete, "GotItem");

		}

	}
}
