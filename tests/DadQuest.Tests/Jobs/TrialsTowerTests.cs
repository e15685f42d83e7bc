// Job 14, the trials tower: the tower man opens the entrance, the child is put aside for a fresh
// one, each floor's door opens once its eggs are dead, the reward room counts the tower and gives
// its toy, and the exit portal brings the dad back to the town with his own child.
using System.Linq;
using DadQuest.src;
using DadQuest.src.enemies;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.objects.tower;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class TrialsTowerTests : System.IDisposable
    {
        public void Dispose()
        {
            JobWorld.End();
        }

        /// <summary>The dad steps onto the object and presses E.</summary>
        private static void Use(LevelScene _level, DQGameObject _object)
        {
            JobWorld.StandAt(_level, _object);
            JobWorld.Press(Keys.E);
        }

        /// <summary>Runs until the tower's scene of the name is entered and its fade no longer pauses.</summary>
        private static LevelScene RunUntilScene(string _sceneName)
        {
            JobWorld.RunUntil(() => LevelManager.CurrentLevelScene != null && LevelManager.CurrentLevelScene.SceneData.SceneName == _sceneName
                && !Dad.Pause.Paused, _sceneName);
            return LevelManager.CurrentLevelScene;
        }

        [Fact]
        public void ClearedFloorsLeadToTheRewardAndTheExitGivesTheChildBack()
        {
            JobWorld.NewGame(0);
            ChildStats.Child.AddExp(3);
            LevelScene level = JobWorld.Goto(RegionEnum.TrialsTower, "TowerEntrance");

            // "Yes" to the tower man opens the entrance; through it the child starts afresh.
            Use(level, level.FindGameObjectOfType(typeof(TowerManNPC)));
            // One press turns one page (the tests' small screen breaks the talk into many); a
            // fresh one answers yes.
            JobWorld.PageToChoices();
            JobWorld.PageToEnd();
            JobWorld.Run(240);
            Use(level, level.FindGameObjectOfType(typeof(TowerEntranceDoor)));
            level = RunUntilScene("Scene_Trials_0_Challenge_0");
            Assert.Equal(0, ChildStats.Child.Exp);

            foreach (string next in new[] { "Scene_Trials_0_Challenge_1", "Scene_Trials_0_Reward_0" })
            {
                // The door stays shut while an egg lives.
                TowerEnemySpawner spawner = (TowerEnemySpawner)level.FindGameObjectOfType(typeof(TowerEnemySpawner));
                JobWorld.Run(60);
                Assert.NotEmpty(spawner.SpawnedEnemies);
                TowerDoor door = level.FindGameObjectsOfType(typeof(TowerDoor)).OfType<TowerDoor>().Single();
                Use(level, door);
                Assert.Same(level, LevelManager.CurrentLevelScene);

                foreach (Enemy egg in spawner.SpawnedEnemies)
                    egg.Hurt(100, null);
                JobWorld.Run(300);
                Use(level, door);
                level = RunUntilScene(next);
            }

            // Confetti, the tower man walks over and talks, and his toy is shown.
            Assert.Equal(0, Flags.GetInt(FlagType.TowersCompleted));
            JobWorld.Run(240);
            for (int i = 0; i < 60 && Inventory.HasToy(ToyEnum.Toy_Cookie) == null; i++)
                JobWorld.Press(Keys.Space, 40);
            Assert.Equal(1, Flags.GetInt(FlagType.TowersCompleted));
            Assert.NotNull(Inventory.HasToy(ToyEnum.Toy_Cookie));

            Use(level, level.FindGameObjectOfType(typeof(TowerExitPortal)));
            JobWorld.RunUntil(() => LevelManager.CurrentRegion?.Region == RegionEnum.Suburbs && LevelManager.CurrentLevelScene != null && !Dad.Pause.Paused, "back in the town");
            Assert.Equal(3, ChildStats.Child.Exp);
        }
    }
}
