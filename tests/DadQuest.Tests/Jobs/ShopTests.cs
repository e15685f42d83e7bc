// Job 12, the town's shops: the heirloom shop is entered by its door, the toy shop by throwing the
// child through its window; each sells its stock for the item's price in gravel, never on credit.
using System;
using DadQuest.src;
using DadQuest.src.building;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class ShopTests : IDisposable
    {
        public void Dispose()
        {
            JobWorld.End();
        }

        /// <summary>The kept state of the first shop of the type in the town.</summary>
        private static T ShopData<T>(Type _building) where T : PersistentData
        {
            foreach (LevelSceneData scene in LevelManager.GetLevelData(RegionEnum.Suburbs).LevelScenes)
                foreach (PersistentSpawnData spawnData in scene.SpawnData)
                    if (spawnData.Info[_building].Count > 0)
                        return (T)spawnData.Info[_building][0];
            throw new Xunit.Sdk.XunitException("no " + _building.Name + " in the town");
        }

        [Fact]
        public void TheHeirloomShopSellsAnHeirloomOnlyForItsPriceInGravel()
        {
            JobWorld.NewGame(0);
            JobWorld.Goto(RegionEnum.Suburbs, "HeirloomShop");
            HeirloomShopData shop = ShopData<HeirloomShopData>(typeof(BuildingHeirloomShop));
            HeirloomData heirloom = shop.Heirlooms[0];
            Assert.NotNull(heirloom);
            int price = (int)heirloom.PriceRange.Y;
            Assert.True(price > 0);

            // E at the door; the first item sits right of the Exit.
            JobWorld.Press(Keys.E);
            JobWorld.RunUntil<HeirloomShopScene>();
            JobWorld.Press(Keys.D);

            DadStats.Dad.Gravel = price - 1;
            JobWorld.Press(Keys.Space);
            Assert.Null(Inventory.HasHeirloom(heirloom.HeirloomType));
            Assert.Same(heirloom, shop.Heirlooms[0]);

            DadStats.Dad.Gravel = price + 5;
            JobWorld.Press(Keys.Space);
            Assert.NotNull(Inventory.HasHeirloom(heirloom.HeirloomType));
            Assert.Equal(5, DadStats.Dad.Gravel);
            Assert.Null(shop.Heirlooms[0]);

            // Enter leaves, back at the shop's door.
            JobWorld.Press(Keys.Enter);
            LevelScene town = JobWorld.RunUntil<LevelScene>();
            Assert.Equal(RegionEnum.Suburbs, LevelManager.CurrentRegion.Region);
        }

        [Fact]
        public void TheChildThrownThroughTheToyShopsWindowBuysAToyForGravel()
        {
            JobWorld.NewGame(100);
            LevelScene town = JobWorld.Goto(RegionEnum.Suburbs, "ToyShop");
            ToyShopData shop = ShopData<ToyShopData>(typeof(BuildingToyShop));
            ToyData toy = shop.Toys[0];
            int price = (int)toy.PriceRange.Y;

            // The dad stands left of the shop's left window, the child in his hands, facing it.
            town.Player.Position -= new Vector2(200, 0);
            JobWorld.Run(30);
            Assert.True(town.Player.HoldingChild);
            JobWorld.MouseLeft = true;
            JobWorld.Run(10);
            JobWorld.MouseLeft = false;
            JobWorld.RunUntil<ToyShopScene>(300);

            JobWorld.Press(Keys.Space, 1);
            Assert.Equal(100 - price, DadStats.Dad.Gravel);
            Assert.NotNull(Inventory.HasToyEquipped(toy.ToyType));
            Assert.Null(shop.Toys[0]);

            // The child flies on out of the shop and the dad is back in the town.
            JobWorld.RunUntil<LevelScene>();
            Assert.Equal(RegionEnum.Suburbs, LevelManager.CurrentRegion.Region);
        }
    }
}
