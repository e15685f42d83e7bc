/*
 * A tower door that never opens by itself, since HandleCheckOpen is empty. Before the usual
 * transfer, it saves the current child's stats under TowerChildSave and then resets ChildStats
 * with the same class data.
 */
using DadQuest.src.player;

namespace DadQuest.src.objects.tower
{
	public class TowerEntranceDoor : TowerDoor
	{
		protected override void HandleCheckOpen()
		{
			// Do nothing.
		}

		public override void HandleDoorTransfer()
		{
			DadQuest.src.player.child.ChildStats.Child.SaveToFlags(FlagType.TowerChildSave);
			DadQuest.src.player.child.ChildStats.Reset(DadQuest.src.player.child.ChildStats.Child.ClassData);
			
			base.HandleDoorTransfer();
		}
	}
}
