
/*
 * Removes the portal in PostInit unless TowersCompleted is at least its numeric ID plus one, so ID
 * "0" needs one completed tower; a non-numeric ID makes int.Parse throw.
 */
namespace DadQuest.src.objects.tower
{
	public class TowerEntrancePortal : Portal
	{
		public override void PostInit()
		{
			base.PostInit();
			
			if(int.Parse(ID)+1 > Flags.GetInt(FlagType.TowersCompleted))
				Dad.PoolManager.Destroy(this);
		}
	}
}
