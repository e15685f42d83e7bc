// The child in the dad's hands: thrown with the throw button, it flies off and comes back to him.
using Dad;
using DadQuest.src;
using DadQuest.src.hud;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Xunit;

namespace DadQuest.Tests.Player
{
    /// <summary>
    /// Drives a real Player in a PlayerWorld scene frame by frame, with the mouse's left button
    /// standing for the throw button.
    /// </summary>
    public class PlayerChildTests
    {
        [Fact]
        public void AThrownChildFliesAwayAlongTheAimAndWalksBackIntoTheDadsHands()
        {
            Scene scene = PlayerWorld.NewScene();
            scene.AddGameObject(new Hud());
            Flags.SetBool(FlagType.PlayerHasChild, true);
            // The flag puts the child in the dad's hands, and Walk sets how it comes back. The 30
            // frames let it settle there.
            ChildStats.Child.ReturnBehavior = ChildReturnBehavior.Walk;
            var player = PlayerWorld.NewPlayer(scene);
            PlayerWorld.Run(30);
            Assert.True(player.HoldingChild);

            // Holding throw charges, letting go throws along the look direction (right).
            PlayerWorld.ThrowHeld = true;
            PlayerWorld.Run(10);
            Assert.Equal(PlayerChildStateName.DefaultThrowCharge, player.Child.CurrentState.Name);
            PlayerWorld.ThrowHeld = false;
            // One frame with the button released ends the charge and throws.
            PlayerWorld.Run(1);
            Assert.Equal(PlayerStateName.Throw, player.CurrentState.Name);
            Assert.False(player.HoldingChild);
            Assert.Equal(PlayerChildStateName.DefaultThrow, player.Child.CurrentState.Name);

            float farthest = 0;
            int frames = 0;
            // Tracks the child's greatest horizontal distance to the right of the dad. The
            // 600-frame cap (10 s at 1/60 s a frame) fails the test if the child never returns.
            while (!player.HoldingChild)
            {
                PlayerWorld.Run(1);
                farthest = System.Math.Max(farthest, player.Child.Position.X - player.Position.X);
                Assert.True(++frames < 600, "the child never came back");
            }
            // Over 150 means it flew out to the right, the dad's look direction, before walking
            // back.
            Assert.True(farthest > 150);
            Assert.Equal(PlayerStateName.Idle, player.CurrentState.Name);
        }
    }
}
