/*
 * Restores the child saved under TowerChildSave, which the tower entrance door writes, before the
 * usual portal transfer.
 */
using DadQuest.src.player.child;

namespace DadQuest.src.objects.tower
{
	public class TowerExitPortal : Portal
	{
		public override void HandleDoorTransfer()
		{
			ChildStats.LoadSavedChild(FlagType.TowerChildSave);
			base.HandleDoorTransfer();
		}
	}
}
