// The Bad Egg as the test region's boss room places it, fought with the dad's own swings and
// throws: it keeps to where it was placed and makes three children, which circle it and dive at the
// dad; swung at, they die, and once all three lie dead it tends them and takes the dad's throws; at
// a third of its health it transforms. While it flies, a child thrown at it is taken in and shot
// back out, and it is not hurt.
using System;
using System.Collections.Generic;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.enemies;
using DadQuest.src.enemies.bosses.badegg;
using DadQuest.src.enemies.enemies.badeggchild;
using DadQuest.src.player;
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
            PlayAsDadTests.ThrowHeld = PlayAsDadTests.MeleeHeld = false;
            PlayAsDadTests.MousePosition = Point.Zero;
            Sequence.StopAll();
            Coroutine.StopAll();
        }

        internal static int StateOf(Enemy _enemy)
        {
            return ((EnemyState)_enemy.StateMachine.CurrentState).StateName;
        }

        /// <summary>The dad's mouse on the object.</summary>
        private static void AimAt(LevelScene _level, GameObject _object)
        {
            PlayAsDadTests.MousePosition = (_level.MainCamera.WorldToScreen(_object.Position) * Screen.Scale).ToPoint();
        }

        /// <summary>
        /// Plays the fight until the boss transforms (a minute at most), as a player does: the dad
        /// keeps a step left of the boss, summons the child when he has let it go (a press held a
        /// while), swings at a child egg within his reach (held, then let go), and, while the boss
        /// tends its dead children, throws the child at it (a click). Returns the boss's state at
        /// each fall of its health.
        /// </summary>
        internal static List<int> FightToTransform(LevelScene _level, EnemyBadEgg _boss)
        {
            DadQuest.src.player.Player dad = _level.Player;
            List<int> hurtIn = new List<int>();
            float health = _boss.Health;
            int swinging = 0, throwing = 0;
            for (int frame = 0; frame < 3600 && StateOf(_boss) != (int)EnemyStates.STATE_TRANSFORM; frame++)
            {
                int state = StateOf(_boss);
                EnemyBadEggChild egg = _boss.Children.Where(_c => _c.Alive).OrderBy(_c => Vector2.Distance(_c.Position, dad.Position)).FirstOrDefault();
                GameObject target = egg ?? (GameObject)_boss;
                Vector2 to = target.Position - dad.Position;
                AimAt(_level, target);
                if (throwing > 0)
                    PlayAsDadTests.ThrowHeld = --throwing > 2;
                else if (!dad.HoldingChild)
                    PlayAsDadTests.ThrowHeld = frame % 45 > 2;
                else if (egg == null && state == (int)EnemyStates.STATE_HELP && to.Length() < 230)
                    PlayAsDadTests.ThrowHeld = (throwing = 4) > 0;
                else
                    PlayAsDadTests.ThrowHeld = false;
                if (swinging > 0)
                    PlayAsDadTests.MeleeHeld = --swinging > 0;
                else if (egg != null && dad.HoldingChild && Math.Abs(to.X) < 110 && Math.Abs(to.Y) < 70)
                    PlayAsDadTests.MeleeHeld = (swinging = 8) > 0;
                float standX = _boss.Position.X - 60;
                PlayAsDadTests.Run(1, dad.Position.X < standX - 40 ? new[] { Keys.D } : dad.Position.X > standX + 40 ? new[] { Keys.A } : new Keys[0]);
                if (_boss.Health < health)
                {
                    hurtIn.Add(state);
                    health = _boss.Health;
                }
            }
            PlayAsDadTests.ThrowHeld = PlayAsDadTests.MeleeHeld = false;
            return hurtIn;
        }

        /// <summary>The boss room entered with the child; zoomed out, the camera sees the room as a player's screen does (the tests' is 64 px), and enemies in view are the ones that act.</summary>
        private static LevelScene EnterBossRoom(out EnemyBadEgg _boss)
        {
            LevelScene level = PlayAsDadTests.EnterTestRegionScene("Scene_TestRegion_Boss", () =>
            {
                Flags.SetBool(FlagType.PlayerHasChild, true);
                DadStats.Init();
            });
            _boss = level.GameObjects.OfType<EnemyBadEgg>().Single();
            level.MainCamera.Zoom = 0.05f;
            return level;
        }

        [Fact]
        public void TheDadSwingsDownTheThreeChildrenThenThrowsAtTheTendingBossUntilItTransforms()
        {
            LevelScene level = EnterBossRoom(out EnemyBadEgg boss);
            List<int> hurtIn = FightToTransform(level, boss);

            Assert.Equal((int)EnemyStates.STATE_TRANSFORM, StateOf(boss));
            Assert.True(DadStats.Dad.Health > 0);
            Assert.NotEmpty(hurtIn);
            Assert.All(hurtIn, _state => Assert.Equal((int)EnemyStates.STATE_HELP, _state));
        }

        [Fact]
        public void WhileItFliesAThrownChildIsTakenInAndShotBackOutUnhurt()
        {
            LevelScene level = EnterBossRoom(out EnemyBadEgg boss);
            Vector2 placed = boss.Position;
            for (int i = 0; i < 600 && boss.Children.Count < EnemyBadEgg.MoveStats.MaxChildren; i++)
                PlayAsDadTests.Run(1);
            Assert.Equal(EnemyBadEgg.MoveStats.MaxChildren, boss.Children.Count);
            Assert.InRange(Math.Abs(boss.Position.X - placed.X), 0, EnemyBadEgg.MoveStats.PatrolRange.X + 32);

            float health = boss.Health;
            PlayerChild child = level.Player.Child;
            for (int i = 0; i < 300 && level.Player.Position.X < boss.Position.X - 150; i++)
                PlayAsDadTests.Run(1, Keys.D);
            PlayAsDadTests.Run(20);
            AimAt(level, boss);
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
        }
    }
}
