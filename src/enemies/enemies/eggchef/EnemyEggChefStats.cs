/*
 * Plain record of EggChef movement and attack tuning, read through the static
 * EnemyEggChef.MoveStats by the chef's states and its egg.
 */
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggchef
{
	public class EnemyEggChefStats
	{
		public Vector2 FallGravity; 
		public Vector2 FlySpeed;
		public Vector2 FlyAccel;
		public float FollowRangeX;
		public float AttackRangeX;
		public Vector2 PatrolRange;
		public float ShootSpeed;
		public float ShootNum;
		public float EggDuration;
		public float AttackDelay;
	}
}
