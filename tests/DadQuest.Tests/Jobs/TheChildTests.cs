// The child in a level: the mouse aims the throw; a swing held past the smash ability's charge
// time swings with power. With a familiar ability, a throw charged long enough becomes that
// ability's throw, a familiar comes out where the flight ends and follows the child; holding throw
// summons the child back to the dad's hands; when its time is up the familiar goes, sending its
// orb back to the child.
using System;
using System.Linq;
using System.Reflection;
using Dad;
using DadQuest.src;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.src.player.child.familiars;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class TheChildTests : IDisposable
    {
        public void Dispose()
        {
            PlayAsDadTests.ThrowHeld = PlayAsDadTests.MeleeHeld = false;
            PlayAsDadTests.MousePosition = Point.Zero;
            ChildStats.Reset(PlayerManager.GetChildClass(ChildClassEnum.Child_Male));
            Sequence.StopAll();
            Coroutine.StopAll();
        }

        [Fact]
        public void TheMouseAimsTheThrow()
        {
            LevelScene level = PlayAsDadTests.EnterTestRegionScene("Scene_TestRegion_Moves", () => Flags.SetBool(FlagType.PlayerHasChild, true));
            var player = level.Player;
            PlayAsDadTests.Run(30);
            Assert.True(player.HoldingChild);

            // The mouse moved to a point in the window up and to the left of the dad.
            Vector2 target = Vector2.Transform(player.Position + new Vector2(-100, -100), level.MainCamera.GetTransform(Vector2.One)) * Screen.Scale;
            Dad.input.Input.Mouse.SetState(new MouseState((int)target.X, (int)target.Y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            DadEngine.RunFrame(1 / 60f, false);
            Assert.True(player.PlayerInput.LookDirection.X < -0.6f && player.PlayerInput.LookDirection.Y < -0.6f);
        }

        /// <summary>The moves scene, the dad holding a child that has the ability (as the ability tree's choice gives it).</summary>
        private static LevelScene EnterWithAbility(ChildAbilityEnum _ability)
        {
            LevelScene level = PlayAsDadTests.EnterTestRegionScene("Scene_TestRegion_Moves", () =>
            {
                Flags.SetBool(FlagType.PlayerHasChild, true);
                ChildStats.Reset(PlayerManager.GetChildClass(ChildClassEnum.Child_Male));
                typeof(ChildStatInstance).GetMethod("AddAbility", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(ChildStats.Child, new object[] { _ability });
            });
            PlayAsDadTests.Run(30);
            Assert.True(level.Player.HoldingChild);
            return level;
        }

        [Fact]
        public void ASwingHeldPastTheSmashAbilitysTimeSwellsTheChildAndSwingsWithPower()
        {
            var player = EnterWithAbility(ChildAbilityEnum.ChildAbility_SmashMelee).Player;
            PlayAsDadTests.MeleeHeld = true;
            PlayAsDadTests.Run((int)(ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_SmashMelee).ChargeTime * 60) + 20);
            Assert.Equal(PlayerStateName.ChildSwingPowerCharge, player.CurrentState.Name);
            Assert.True(player.Child.Sprite.Scale.X > 1);
            PlayAsDadTests.MeleeHeld = false;
            PlayAsDadTests.Run(1);
            Assert.Equal(PlayerStateName.ChildSwingPower, player.CurrentState.Name);
        }

        [Fact]
        public void AFamiliarThrowLeavesAFamiliarThatFollowsUntilItIsRecalledWhileTheChildIsSummonedBack()
        {
            LevelScene level = EnterWithAbility(ChildAbilityEnum.ChildAbility_Bird);
            var player = level.Player;

            // Charged past the ability's charge time, the throw is the bird's.
            PlayAsDadTests.ThrowHeld = true;
            PlayAsDadTests.Run((int)(ChildStats.GetAbility(ChildAbilityEnum.ChildAbility_Bird).ChargeTime * 60) + 5);
            Assert.Equal(PlayerChildStateName.BirdThrowCharge, player.Child.CurrentState.Name);
            PlayAsDadTests.ThrowHeld = false;
            PlayAsDadTests.Run(1);
            Assert.Equal(PlayerChildStateName.BirdThrow, player.Child.CurrentState.Name);
            Assert.Empty(level.GameObjects.OfType<PlayerFamiliarBird>());

            for (int i = 0; i < 300 && player.Child.CurrentState.Name == PlayerChildStateName.BirdThrow; i++)
                PlayAsDadTests.Run(1);
            PlayAsDadTests.Run(1);
            PlayerFamiliarBird bird = level.GameObjects.OfType<PlayerFamiliarBird>().Single();
            Assert.Same(player.Child, bird.Child);

            // Holding throw with the child away summons it back into his hands.
            PlayAsDadTests.ThrowHeld = true;
            for (int i = 0; i < 180 && !player.HoldingChild; i++)
                PlayAsDadTests.Run(1);
            PlayAsDadTests.ThrowHeld = false;
            Assert.True(player.HoldingChild);
            Assert.Same(level, bird.Scene);

            // Its time up, the familiar leaves and its orb flies back to the child.
            PlayAsDadTests.Run(10 * 60);
            Assert.Null(bird.Scene);
            Assert.Empty(level.GameObjects.OfType<PlayerFamiliarReturn>());
        }
    }
}
