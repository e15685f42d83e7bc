// Job 25, the town's people and doors: the shopkeeper sells from his stand only to a dad he has
// seen carry a toy bag, and then each toy for its price; the guarded house opens to a dad with a
// child and leads inside; the pilot flies a dad with the plane ticket to the bridge, and back.
using System;
using DadQuest.src;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.objects;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class SuburbsTests : IDisposable
    {
        public void Dispose()
        {
            JobWorld.End();
        }

        [Fact]
        public void TheShopkeeperVerifiesTheToyBagThenSellsAToyFromHisStand()
        {
            JobWorld.NewGame(30);
            LevelScene street = JobWorld.Goto(RegionEnum.Suburbs, "ShopStand");
            ShopkeeperNPC shopkeeper = (ShopkeeperNPC)street.FindGameObjectWithID("Shopkeeper");
            ToyShopPedestal cookie = (ToyShopPedestal)street.FindGameObjectWithID("ShopToy0");
            Assert.Equal(15, cookie.Cost);

            // Without a toy bag, E at the stand brings his refusal and nothing is sold.
            ItemRoom.StandAt(street, "ShopToy0");
            JobWorld.Press(Keys.E, 40);
            JobWorld.PageToEnd();
            Assert.False(Flags.GetBool(FlagType.ShopkeeperVerified));
            Assert.False(cookie.Data.Obtained);

            // With the bag (picked up in the desert) he checks it, and greets the dad from then on.
            Flags.SetBool(FlagType.ToyBagUnlocked, true);
            ItemRoom.StandAt(street, "Shopkeeper");
            JobWorld.Press(Keys.E, 40);
            JobWorld.PageToEnd();
            Assert.True(Flags.GetBool(FlagType.ShopkeeperVerified));
            Assert.Equal(ConversationTextEnum.NPC_Shopkeeper_0, shopkeeper.ConversationInfo.Conversation);

            // E at the stand, Yes: the price is paid, the stand shows it sold, and the toy's card
            // closes into the dad's toys.
            ItemRoom.StandAt(street, "ShopToy0");
            JobWorld.Press(Keys.E, 40);
            JobWorld.PageToChoices();
            JobWorld.Press(Keys.Space, 40);
            JobWorld.PageToEnd();
            Assert.Equal(15, DadStats.Dad.Gravel);
            Assert.True(cookie.Data.Obtained);
            Assert.Equal("Purchased", cookie.AnimatedSprite.CurrentAnimation);
            for (int i = 0; i < 60 && Inventory.HasToy(ToyEnum.Toy_Cookie) == null; i++)
                JobWorld.Press(Keys.E, 10);
            Assert.NotNull(Inventory.HasToy(ToyEnum.Toy_Cookie));
        }

        [Fact]
        public void TheGuardedHouseOpensOnceTheDadHasAChild()
        {
            JobWorld.NewGame(0);
            Flags.SetBool(FlagType.PlayerHasChild, false);
            LevelScene street = JobWorld.Goto(RegionEnum.Suburbs, "GuardedHouse");

            ItemRoom.StandAt(street, "HouseDoor");
            JobWorld.Press(Keys.E, 300);
            Assert.Same(street, LevelManager.CurrentLevelScene);

            Flags.SetBool(FlagType.PlayerHasChild, true);
            JobWorld.Press(Keys.E);
            LevelScene house = JobWorld.RunUntil<LevelScene>();
            Assert.Equal("Scene_Suburbs_GuardedHouse", house.SceneData.SceneName);
        }

        [Fact]
        public void ThePilotFliesADadWithATicketToTheBridgeAndBack()
        {
            JobWorld.NewGame(0);
            LevelScene street = JobWorld.Goto(RegionEnum.Suburbs, "PilotPlane");
            // The chest by him holds the ticket, which the dad wears once its card is closed.
            ItemRoom.StandAt(street, "TicketChest");
            JobWorld.Press(Keys.E, 60);
            for (int i = 0; i < 20 && !Inventory.HasHeirloomEquipped(HeirloomEnum.Heirloom_Plane_Ticket); i++)
                JobWorld.Press(Keys.Space, 30);
            Assert.True(Inventory.HasHeirloomEquipped(HeirloomEnum.Heirloom_Plane_Ticket));

            foreach (RegionEnum landing in new[] { RegionEnum.Bridge, RegionEnum.Suburbs })
            {
                ItemRoom.StandAt(street, "BridgePilot");
                JobWorld.Press(Keys.E, 40);
                JobWorld.PageToChoices();
                JobWorld.Press(Keys.Space, 40);
                JobWorld.PageToEnd();
                JobWorld.RunUntil<src.scenes.BridgePlaneScene>();
                street = JobWorld.RunUntil<LevelScene>();
                Assert.Equal(landing, LevelManager.CurrentRegion.Region);
            }
            Assert.Equal(street.FindGameObjectWithTag("PilotPlane").Position.X, street.Player.Position.X, 1f);
        }
    }
}
