/*
 * The Pet Rock heirloom pickup. After the base pickup logic runs, it records ObtainedPetRock and
 * marks Quest_PetRock with the CompletedQuest state name.
 */
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.inventory;

namespace DadQuest.src.objects.pickups
{
	public class PickUpPetRock : PickUp
	{
		public PickUpPetRock()
		{
			Init(Inventory.CreateHeirloomInfo(HeirloomEnum.Heirloom_Pet_Rock), true);
		}

		public override void PickUpItem()
		{
			base.PickUpItem();

			Flags.SetBool(FlagType.ObtainedPetRock, true);
			Flags.SetString(FlagType.Quest_PetRock, QuestState.CompletedQuest.ToString());
		}
	}
}
