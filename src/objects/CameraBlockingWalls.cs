// CameraBlockingWalls: two walls a screen apart, one just inside each edge of the view centred on
// where they stand. Chapter1_CorruptedEggBoss puts them up (SetActive) before it holds the camera
// on the bad egg, so the dad cannot leave the view, nor be knocked out of the scene, in the fight.
using Dad;
using Dad.components;

namespace DadQuest.src.objects
{
    public class CameraBlockingWalls : DQGameObject
    {
        public CameraBlockingWalls() : base(null, null)
        {
            foreach (int side in new[] { -1, 1 })
            {
                HitBox wall = new HitBox(side < 0 ? -Screen.Width / 2 : Screen.Width / 2 - 32, -2000, 32, 4000);
                wall.CollisionLayer = "solid";
                AddComponent(wall);
            }
        }

        public override void Added()
        {
            base.Added();
            // Down until the fight puts them up.
            SetActive(false, true);
        }
    }
}
