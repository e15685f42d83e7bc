// Job 10: full exp levels the child up: the level-up menu pauses the game and, for an ability
// level, shows the ability tree, where D and Space pick one; a transform level changes the
// child's looks and return behaviour; either way the menu closes and the game goes on.
using System;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.hud;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class ChildLevelUpTests : IDisposable
    {
        public void Dispose()
        {
            ItemRoom.Leave();
        }

        private static void FillExp()
        {
            ChildStats.Child.AddExp(ChildStats.Child.MaxExp - ChildStats.Child.Exp);
        }

        [Fact]
        public void AnAbilityLevelLetsThePlayerPickFromTheTreeAndATransformLevelClosesByItself()
        {
            LevelScene level = ItemRoom.Enter(true);
            ChildStatInstance child = ChildStats.Child;
            // As in a new game, whose tutorial opens with a talk: the transform places its title
            // by the latest message box.
            Sequence.Start(new BasicTextSequence(ConversationTextEnum.BOOK_TestBook, TextSequenceType.Regular, TextSequencePriorityType.Passive, false));
            ItemRoom.Run(200);

            FillExp();
            ChildAbilityTree tree = null;
            for (int i = 0; i < 600 && (tree == null || !tree.Active); i++)
            {
                ItemRoom.Run(1);
                tree = level.GameObjects.OfType<ChildAbilityTree>().SingleOrDefault();
            }
            Assert.True(Pause.Paused);
            Assert.Equal(2, child.Level);
            Assert.NotNull(tree);
            Assert.True(tree.Visible && tree.Active);

            int abilities = child.AllAbilities.Count;
            ItemRoom.Press(Keys.D, 5);
            ItemRoom.Press(Keys.Space, 120);
            Assert.Equal(abilities + 1, child.AllAbilities.Count);
            Assert.False(Pause.Paused);
            Assert.DoesNotContain(tree, level.GameObjects);

            int transform = child.TransformLevel;
            FillExp();
            for (int i = 0; i < 300 && !Pause.Paused; i++)
                ItemRoom.Run(1);
            Assert.True(Pause.Paused);
            for (int i = 0; i < 600 && Pause.Paused; i++)
                ItemRoom.Run(1);
            Assert.False(Pause.Paused);
            Assert.Equal(3, child.Level);
            Assert.Equal(transform + 1, child.TransformLevel);
            Assert.Equal(ChildReturnBehavior.Walk, child.ReturnBehavior);
            Assert.Equal(1f, level.Player.Child.TransformScale);
        }
    }
}
