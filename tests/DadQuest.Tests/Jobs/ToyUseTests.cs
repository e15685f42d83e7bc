// Job 9: with the toy bag's slot, matches are equipped; a child thrown into an enemy sets it
// burning, which spends one of the matches' uses and goes on hurting the enemy.
using System;
using DadQuest.src;
using DadQuest.src.enemies;
using DadQuest.src.inventory;
using DadQuest.src.player.child;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class ToyUseTests : IDisposable
    {
        public void Dispose()
        {
            ItemRoom.Leave();
        }

        [Fact]
        public void EquippedMatchesSetTheEnemyTheChildHitsBurningAndSpendAUse()
        {
            LevelScene level = ItemRoom.Enter(true);
            ChildStats.Child.ReturnBehavior = ChildReturnBehavior.Walk;
            // What picking up the toy bag gives: one equip slot.
            Flags.SetInt(FlagType.NumToyEquipSlots, 1);
            Inventory.ResizeEquipSlots(1);
            ToyData matches = Inventory.CreateToyInfo(ToyEnum.Toy_Matches);
            Assert.True(Inventory.TryEquipToy(matches));
            Assert.True(ToyManager.Get(ToyEnum.Toy_Matches).Active);

            Enemy egg = (Enemy)level.FindGameObjectWithID("Egg");
            float fullHealth = egg.Health;
            ItemRoom.ThrowAt(level, "Egg");
            Assert.Equal(matches.MaxUses - 1, matches.RemainingUses);
            float afterHit = egg.Health;
            Assert.True(afterHit < fullHealth);
            ItemRoom.Run(60);
            Assert.True(egg.Health < afterHit);
        }
    }
}
