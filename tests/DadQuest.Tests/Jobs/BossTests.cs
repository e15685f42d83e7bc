// The Bad Egg as the test region's boss room places it: it keeps to where it was placed and makes
// its children; blows do nothing while it flies, and a child thrown at it is taken in and shot back
// out; once its children are dead it tends them and takes hits, and at a third of its health it
// transforms.
using System;
using System.Linq;
using Dad;
using Dad.components;
using DadQuest.src;
using DadQuest.src.enemies;
using DadQuest.src.enemies.bosses.badegg;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class BossTests : IDisposable
    {
        public void Dispose()
        {
            PlayAsDadTests.ThrowHeld = false;
            PlayAsDadTests.MousePosition = Point.Zero;
            Sequence.StopAll();
            Coroutine.StopAll();
        }

        /// <summary>A player blow from a 16x16 box over the enemy.</summary>
        private static void Attack(Scene _scene, Enemy _enemy, int _damage)
        {
            GameObject attacker = new GameObject(_enemy.Position);
            HitBox box = attacker.AddComponent(new HitBox(-8, -8, 16, 16));
            box.CollisionLayer = "PlayerAttack";
            _scene.AddGameObject(attacker);
            EventManager.FireEvent(new AttackEvent(EventType.PlayerAttackEvent,
                new PlayerAttackInstance(PlayerAttackName.MeleeDefault, PlayerAttackType.Melee, box, _damage, 0, null, null)));
            _scene.RemoveGameObject(attacker);
        }

        private static int StateOf(Enemy _enemy)
        {
            return ((EnemyState)_enemy.StateMachine.CurrentState).StateName;
        }

        [Fact]
        public void TheBossTakesHitsOnlyWhileTendingItsDeadChildrenAndTransformsAtAThirdOfItsHealth()
        {
            LevelScene level = PlayAsDadTests.EnterTestRegionScene("Scene_TestRegion_Boss", () => Flags.SetBool(FlagType.PlayerHasChild, true));
            EnemyBadEgg boss = level.GameObjects.OfType<EnemyBadEgg>().Single();
            Vector2 placed = boss.Position;
            // The tests' screen is 64 px square; zoomed out, the camera sees the room as a
            // player's screen does, and enemies in view are the ones that act.
            level.MainCamera.Zoom = 0.05f;

            for (int i = 0; i < 600 && boss.Children.Count < EnemyBadEgg.MoveStats.MaxChildren; i++)
                PlayAsDadTests.Run(1);
            Assert.Equal(EnemyBadEgg.MoveStats.MaxChildren, boss.Children.Count);
            Assert.InRange(Math.Abs(boss.Position.X - placed.X), 0, EnemyBadEgg.MoveStats.PatrolRange.X + 32);
            // Its children fly out to circle it.
            PlayAsDadTests.Run(60);

            float health = boss.Health;
            Attack(level, boss, 1);
            Assert.Equal(health, boss.Health);

            // A child thrown at it (the mouse aims at it) is taken in and, after a while, shot
            // back out below it, unhurt.
            PlayerChild child = level.Player.Child;
            for (int i = 0; i < 300 && level.Player.Position.X < boss.Position.X - 150; i++)
                PlayAsDadTests.Run(1, Keys.D);
            PlayAsDadTests.Run(20);
            PlayAsDadTests.MousePosition = (Vector2.Transform(boss.Position, level.MainCamera.GetTransform(Vector2.One)) * Screen.Scale).ToPoint();
            PlayAsDadTests.ThrowHeld = true;
            PlayAsDadTests.Run(10);
            PlayAsDadTests.ThrowHeld = false;
            for (int i = 0; i < 90 && StateOf(boss) != (int)EnemyStates.STATE_ABSORBCHILD; i++)
                PlayAsDadTests.Run(1);
            Assert.Equal((int)EnemyStates.STATE_ABSORBCHILD, StateOf(boss));
            Assert.Equal(PlayerChildStateName.HeldOther, child.CurrentState.Name);
            for (int i = 0; i < 300 && StateOf(boss) == (int)EnemyStates.STATE_ABSORBCHILD; i++)
                PlayAsDadTests.Run(1);
            Assert.Equal((int)EnemyStates.STATE_FLY, StateOf(boss));
            Assert.NotEqual(PlayerChildStateName.HeldOther, child.CurrentState.Name);
            Assert.Equal(health, boss.Health);

            for (int i = 0; i < 60 && boss.Children.Any(_c => _c.Alive); i++)
            {
                foreach (Enemy eggChild in boss.Children.Where(_c => _c.Alive).ToList())
                    Attack(level, eggChild, 100);
                PlayAsDadTests.Run(1);
            }
            for (int i = 0; i < 240 && !(StateOf(boss) == (int)EnemyStates.STATE_HELP); i++)
                PlayAsDadTests.Run(1);
            Assert.Equal((int)EnemyStates.STATE_HELP, StateOf(boss));

            Attack(level, boss, 1);
            Assert.Equal(health - 1, boss.Health);
            PlayAsDadTests.Run(30);
            Attack(level, boss, (int)(health - health / 3));
            PlayAsDadTests.Run(2);
            Assert.Equal((int)EnemyStates.STATE_TRANSFORM, StateOf(boss));
        }
    }
}
