// Job 11: Tab (once the dad has his gear) pauses the game on the pause menu; a click on the child's
// tab shows the child's page, where Space picks a toy up in the bag and drops it in the equip
// slot; Tab closes the menu, which equips the toy, and the game goes on.
using System;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.components;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class PauseMenuTests : IDisposable
    {
        public void Dispose()
        {
            ItemRoom.Leave();
        }

        [Fact]
        public void TheChildTabMovesAToyFromTheBagToTheEquipSlot()
        {
            ItemRoom.Enter(true);
            Flags.SetBool(FlagType.HasDadGear, true);
            // Opened once before the child's gear is had, the menu shows the child's tab after.
            ItemRoom.Press(Keys.Tab, 60);
            ItemRoom.Press(Keys.Tab, 60);
            Flags.SetBool(FlagType.HasChildGear, true);
            Flags.SetInt(FlagType.NumToyEquipSlots, 1);
            Inventory.ResizeEquipSlots(1);
            ToyData matches = Inventory.CreateToyInfo(ToyEnum.Toy_Matches);
            Assert.True(Inventory.TryAddToyToBag(matches));

            ItemRoom.Press(Keys.Tab, 60);
            Assert.True(Pause.Paused);
            Assert.Equal(0, Flags.GetInt(FlagType.PauseMenuState));
            Assert.True(SceneManager.CurrentScene.GameObjects.Single(_g => _g.Position == new Vector2(100, 250) && _g.GetComponent<MouseClickListener>() != null).Visible);

            // The child's tab sits under the dad's, down the menu's left side.
            ItemRoom.Click(100, 250, 60);
            Assert.Equal(1, Flags.GetInt(FlagType.PauseMenuState));

            // From the equip slot, D goes to the bag's first slot; Space picks up and drops.
            ItemRoom.Press(Keys.D, 30);
            ItemRoom.Press(Keys.Space, 5);
            ItemRoom.Press(Keys.A, 30);
            ItemRoom.Press(Keys.Space, 30);

            // Closing the menu puts the slots' toys where the menu shows them.
            ItemRoom.Press(Keys.Tab, 60);
            Assert.False(Pause.Paused);
            Assert.Same(matches, Inventory.MyEquippedToys[0]);
            Assert.False(Inventory.HasToyInBag(ToyEnum.Toy_Matches));
        }
    }
}
