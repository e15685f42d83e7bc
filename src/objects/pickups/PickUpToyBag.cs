/*
 * The toy bag heirloom pickup, removed in PostInit once ToyBagUnlocked is set. Picking it up fires
 * ItemReceived with StartToyBagTutorial as the callback and destroys the object. It also unlocks
 * the bag and gives one toy equip slot. The callback is what starts the Chapter1_ToyBagTeach
 * cutscene.
 */
using Dad;
using DadQuest.src.cutscenes;
using DadQuest.src.events;
using DadQuest.src.inventory;

namespace DadQuest.src.objects.pickups
{
	public class PickUpToyBag : PickUp
	{
		public PickUpToyBag()
		{
			Init(Inventory.CreateHeirloomInfo(HeirloomEnum.Heirloom_Toy_Bag), false);
		}

		public override void PostInit()
		{
			base.PostInit();

			if(Flags.GetBool(FlagType.ToyBagUnlocked))
				Dad.PoolManager.Destroy(this);
		}

		public override void PickUpItem()
		{
			EventManager.FireEvent(new ItemEvent(EventType.ItemReceived, m_itemData, StartToyBagTutorial));

			Dad.PoolManager.Destroy(this);

			m_pickedUp = true;

			Flags.SetBool(FlagType.ToyBagUnlocked, true);
			Flags.SetInt(FlagType.NumToyEquipSlots, 1);
			// The resize reads back the flag just written, so the equip slots become 1.
			Inventory.ResizeEquipSlots(Flags.GetInt(FlagType.NumToyEquipSlots));
		}

		public void StartToyBagTutorial()
		{
			Dad.Sequence.Start(new Chapter1_ToyBagTeach());
		}
	}
}
