// Job 8: E opens a chest, whose item flies out and is picked up by touch; E takes a pedestal's toy;
// a crate the child breaks drops gravel that flies to the dad; a health box the child breaks lets
// out a heart that heals him.
using System;
using DadQuest.src;
using DadQuest.src.inventory;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class PickupTests : IDisposable
    {
        public void Dispose()
        {
            ItemRoom.Leave();
        }

        [Fact]
        public void ChestPedestalCrateAndHealthBoxEachGiveWhatTheyHold()
        {
            LevelScene level = ItemRoom.Enter(true);
            ChildStats.Child.ReturnBehavior = ChildReturnBehavior.Walk;

            // Each item shows its card once the dad has it; E closes the card and keeps the item.
            ItemRoom.StandAt(level, "Chest");
            for (int i = 0; i < 60 && Inventory.HasHeirloom(HeirloomEnum.Heirloom_Pet_Rock) == null; i++)
                ItemRoom.Press(Keys.E, 10);
            Assert.NotNull(Inventory.HasHeirloom(HeirloomEnum.Heirloom_Pet_Rock));

            ItemRoom.StandAt(level, "ToyPedestal");
            for (int i = 0; i < 60 && !Inventory.HasToyInBag(ToyEnum.Toy_Matches); i++)
                ItemRoom.Press(Keys.E, 10);
            Assert.True(Inventory.HasToyInBag(ToyEnum.Toy_Matches));

            int gravel = DadStats.Dad.Gravel;
            ItemRoom.ThrowAt(level, "Crate");
            Assert.Null(level.FindGameObjectWithID("Crate").Scene);
            ItemRoom.Run(240);
            Assert.True(DadStats.Dad.Gravel >= gravel + 5);

            DadStats.Dad.Health = DadStats.Dad.MaxHealth - 1;
            for (int i = 0; i < 6 && level.FindGameObjectWithID("HealthBox").Scene != null; i++)
                ItemRoom.ThrowAt(level, "HealthBox");
            Assert.Null(level.FindGameObjectWithID("HealthBox").Scene);
            ItemRoom.StandAt(level, "Heart");
            ItemRoom.Run(60);
            Assert.Equal(DadStats.Dad.MaxHealth, DadStats.Dad.Health);
        }
    }
}
