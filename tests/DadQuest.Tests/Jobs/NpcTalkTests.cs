// Job 7: E by an NPC starts its conversation; its card shows on the screen, a choice is picked
// with S and Space, and the chosen branch's actions give a toy and set a flag, or take the toy.
using System;
using System.Linq;
using DadQuest.src;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class NpcTalkTests : IDisposable
    {
        public void Dispose()
        {
            ItemRoom.Leave();
        }

        /// <summary>Talks to the room's talker and picks the choice _downs rows below the first.</summary>
        private static void Choose(LevelScene _level, int _downs)
        {
            ItemRoom.StandAt(_level, "Talker");
            ItemRoom.Press(Keys.E, 90);
            MessageBox card = TextSequence.CurrentTargetTextBox;
            Assert.StartsWith("Hello, dad.", card.Text);
            // The fullscreen card is placed in screen pixels, not in the level.
            Assert.False(card.RenderSetting.IsWorld);

            // Space turns the card's pages; the press that closes the last one only shows the
            // choices, which wait for a press of their own.
            for (int i = 0; i < 60 && !_level.GameObjects.OfType<ChoiceBox>().Any(); i++)
                ItemRoom.Press(Keys.Space, 10);
            ItemRoom.Run(30);
            Assert.True(_level.GameObjects.OfType<ChoiceBox>().Any());
            for (int i = 0; i < _downs; i++)
                ItemRoom.Press(Keys.S, 5);
            ItemRoom.Press(Keys.Space, 90);
        }

        [Fact]
        public void TheTalkersChoicesGiveMatchesAndSetAFlagThenTakeTheMatchesBack()
        {
            LevelScene level = ItemRoom.Enter();

            Choose(level, 0);
            Assert.True(Flags.GetBool(FlagType.HasDadGear));
            // The gift comes as a pickup card after the talk; closing it puts the matches in the
            // toy bag.
            Assert.False(Inventory.HasToyInBag(ToyEnum.Toy_Matches));
            for (int i = 0; i < 60 && !Inventory.HasToyInBag(ToyEnum.Toy_Matches); i++)
                ItemRoom.Press(Keys.E, 10);
            Assert.True(Inventory.HasToyInBag(ToyEnum.Toy_Matches));

            Choose(level, 1);
            for (int i = 0; i < 60 && Inventory.HasToy(ToyEnum.Toy_Matches) != null; i++)
                ItemRoom.Press(Keys.E, 10);
            Assert.Null(Inventory.HasToy(ToyEnum.Toy_Matches));
        }
    }
}
