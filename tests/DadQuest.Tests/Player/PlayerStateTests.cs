// The dad's state machine run through a real Player in a scene: jumping and landing, being hit,
// climbing.
using Dad;
using Dad.components;
using DadQuest.src.player;
using DadQuest.src.player.attack;
using DadQuest.src.events;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Player
{
    /// <summary>
    /// Drives a real Player through a fresh PlayerWorld scene frame by frame and checks its state
    /// names, position and health. Each test builds its own scene and adds the player. It then
    /// feeds held keys through PlayerWorld.Run or RunUntil, which takes a frame limit as its third
    /// argument. The frame counts that RunUntil returns, multiplied by PlayerWorld.Frame, give
    /// elapsed seconds. Hits come from the private Hit helper, and damage is checked as a change in
    /// DadStats.Dad.Health read before the hit.
    /// </summary>
    public class PlayerStateTests
    {
        [Fact]
        public void AJumpFromTheGroundGoesUpThroughTheAirAndLandsBackOnTheGround()
        {
            Scene scene = PlayerWorld.NewScene();
            var player = PlayerWorld.NewPlayer(scene);
            Assert.Equal(PlayerStateName.Idle, player.CurrentState.Name);
            Assert.True(player.OnGround);
            float groundY = player.Position.Y;

            // Space stays held through the whole rise until the dad turns into FallingSlow, and by
            // then he must be more than 64 units above where he stood, since a smaller Y is
            // higher.
            PlayerWorld.RunUntil(player, PlayerStateName.Jumping, 10, Keys.Space);
            PlayerWorld.RunUntil(player, PlayerStateName.FallingSlow, 120, Keys.Space);
            Assert.True(player.Position.Y < groundY - 64);

            PlayerWorld.RunUntil(player, PlayerStateName.Idle, 120);
            Assert.True(player.OnGround);
            // The 0 is xUnit's decimal precision, so the landing height must equal the start
            // height once both are rounded to whole units.
            Assert.Equal(groundY, player.Position.Y, 0);
        }

        [Fact]
        public void AJumpJustAfterWalkingOffALedgeLeavesNoSecondJumpForTheFallAfterIt()
        {
            Scene scene = PlayerWorld.NewScene();
            // A solid ledge spans x -200 to 0, with its top 128 above the floor. The player starts
            // at x -40 above it and gets five frames to settle.
            scene.AddGameObject(PlayerWorld.Block(-200, PlayerWorld.FloorY - 128, 200, 128, "solid"));
            var player = new DadQuest.src.player.Player();
            scene.AddGameObject(player, new Vector2(-40, PlayerWorld.FloorY - 160));
            PlayerWorld.Run(5);

            // Space just after the dad walks off the ledge still jumps.
            PlayerWorld.RunUntil(player, PlayerStateName.FallingSlow, 120, Keys.D);
            // Only two frames are allowed for Space to turn the fall into a jump, so the jump must
            // be granted right after he leaves the ledge.
            PlayerWorld.RunUntil(player, PlayerStateName.Jumping, 2, Keys.Space);
            PlayerWorld.RunUntil(player, PlayerStateName.FallingSlow, 120, Keys.Space);

            // Falling from that jump, high above the floor, it does not jump again.
            PlayerWorld.Run(1);
            // The keyless frame before this one releases Space, so this is a fresh press.
            // FallingSlow must remain afterwards.
            PlayerWorld.Run(1, Keys.Space);
            Assert.Equal(PlayerStateName.FallingSlow, player.CurrentState.Name);
        }

        /// <summary>An enemy attack from a 16x16 box centred on an attacker at _from.</summary>
        private static void Hit(Scene _scene, Vector2 _from, KnockBack _knockBack, AttackEffect _effect = null)
        {
            // The attacker is a bare GameObject, and the hitbox is put on the EnemyAttack layer
            // before the object joins the scene.
            GameObject attacker = new GameObject(_from);
            HitBox box = attacker.AddComponent(new HitBox(-8, -8, 16, 16));
            box.CollisionLayer = "EnemyAttack";
            _scene.AddGameObject(attacker);
            AttackInstance attack = new EnemyAttackInstance(EnemyAttackName.PigFlip, EnemyAttackType.Contact,
                box, 1, 0, _knockBack, _effect);
            // The tests read the new state straight after Hit returns, with no frame run in
            // between, so the event must take effect at once.
            EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, attack));
        }

        [Theory]
        [InlineData(-1)]
        [InlineData(1)]
        public void AHitWithRelativeKnockBackPushesTheDadAwayFromTheAttacker(int _attackerSide)
        {
            Scene scene = PlayerWorld.NewScene();
            var player = PlayerWorld.NewPlayer(scene);
            int health = DadStats.Dad.Health;
            float startX = player.Position.X;

            // The attacker stands 12 units to the given side. With side -1 he is on the left, so
            // after ten frames X must have grown by more than 20.
            Hit(scene, player.Position + new Vector2(_attackerSide * 12, 0), new KnockBackRelative(300));
            Assert.Equal(PlayerStateName.SoftHit, player.CurrentState.Name);
            Assert.Equal(health - 1, DadStats.Dad.Health);
            PlayerWorld.Run(10);

            Assert.True((player.Position.X - startX) * -_attackerSide > 20);
        }

        [Fact]
        public void AKnockDownThrowsTheDadAwayAndKeepsHimDownForTheStunTimeAfterLanding()
        {
            Scene scene = PlayerWorld.NewScene();
            var player = PlayerWorld.NewPlayer(scene);
            float startX = player.Position.X;

            Hit(scene, player.Position + new Vector2(-12, 0), new KnockBackKnockDown(new Vector2(150, -300), 1f));
            Assert.Equal(PlayerStateName.HardHitFall, player.CurrentState.Name);

            int airborne = 0;
            // The loop ends only when the dad is grounded and no longer moving up, and it fails
            // after 120 frames.
            while (!player.OnGround || player.Physics.Velocity.Y < 0)
            {
                PlayerWorld.Run(1);
                Assert.True(++airborne < 120);
            }
            Assert.True(player.Position.X - startX > 20);

            // The frames he stays down after landing, times Frame, must come within 0.95 to 1.1
            // seconds of the 1 second passed to KnockBackKnockDown.
            int down = PlayerWorld.RunUntil(player, PlayerStateName.HardHitGetup, 120);
            Assert.InRange(down * PlayerWorld.Frame, 0.95f, 1.1f);
            PlayerWorld.RunUntil(player, PlayerStateName.Idle, 120);
        }

        [Fact]
        public void AStunEffectHoldsTheDadForItsTimeInsteadOfKnockingHimBack()
        {
            Scene scene = PlayerWorld.NewScene();
            var player = PlayerWorld.NewPlayer(scene);
            float startX = player.Position.X;

            // A relative knockback is passed as well, but the timed stun effect decides the
            // result, putting him in Stun rather than SoftHit.
            Hit(scene, player.Position + new Vector2(-12, 0), new KnockBackRelative(300), new AttackEffectTimed(AttackEffectType.Stun, 0.5f));
            Assert.Equal(PlayerStateName.Stun, player.CurrentState.Name);

            // D is held throughout, yet X must not change. The 0.5 second stun must last between
            // 0.45 and 0.55 seconds.
            int stunned = PlayerWorld.RunUntil(player, PlayerStateName.Idle, 120, Keys.D);
            Assert.InRange(stunned * PlayerWorld.Frame, 0.45f, 0.55f);
            Assert.Equal(startX, player.Position.X, 0);
        }

        [Fact]
        public void HoldingUpClimbsOnlyWhereThereIsSomethingToClimb()
        {
            Scene scene = PlayerWorld.NewScene();
            // A ladder 20 wide sits at x 90 to 110 and rises 300 above the floor. From his start,
            // holding W for 30 frames must neither begin a climb nor lift him.
            scene.AddGameObject(PlayerWorld.Block(90, PlayerWorld.FloorY - 300, 20, 300, "ladder"));
            var player = PlayerWorld.NewPlayer(scene);
            float groundY = player.Position.Y;

            PlayerWorld.Run(30, Keys.W);
            Assert.NotEqual(PlayerStateName.Climb, player.CurrentState.Name);
            Assert.Equal(groundY, player.Position.Y, 0);

            // Moving him to x 100 puts him inside the ladder's span.
            player.Position = new Vector2(100, groundY);
            PlayerWorld.RunUntil(player, PlayerStateName.Climb, 5, Keys.W);
            PlayerWorld.Run(30, Keys.W);
            float climbed = groundY - player.Position.Y;
            // After 30 frames of W he must have risen between 0.4 and 0.6 times ClimbSpeedY, which
            // is roughly half a second of climbing.
            Assert.InRange(climbed, 0.4f * player.Stats.ClimbSpeedY, 0.6f * player.Stats.ClimbSpeedY);

            // Letting go holds him on the ladder instead of dropping him (input reaches the body
            // a couple of frames late, so he stops a few pixels on).
            PlayerWorld.Run(5);
            float held = player.Position.Y;
            PlayerWorld.Run(30);
            Assert.Equal(PlayerStateName.Climb, player.CurrentState.Name);
            Assert.Equal(held, player.Position.Y, 0);
        }

        [Fact]
        public void UnderWaterTheDadDrownsLosesAHeartAndIsPutBackOnTheLastSafeGround()
        {
            Scene scene = PlayerWorld.NewScene();
            // A pool from x 100 on, deep enough to close over his head.
            scene.AddGameObject(PlayerWorld.Block(100, PlayerWorld.FloorY - 120, 400, 120, "water"));
            var player = PlayerWorld.NewPlayer(scene);
            Vector2 safe = player.Position;
            int health = DadStats.Dad.Health;

            // Holding D walks him into the pool. The frames from Drowning to Idle, times Frame,
            // must match Stats.DrownTime within 0.05 seconds.
            PlayerWorld.RunUntil(player, PlayerStateName.Drowning, 120, Keys.D);
            int drowning = PlayerWorld.RunUntil(player, PlayerStateName.Idle, 240, Keys.D);

            Assert.InRange(drowning * PlayerWorld.Frame, player.Stats.DrownTime - 0.05f, player.Stats.DrownTime + 0.05f);
            Assert.Equal(health - 1, DadStats.Dad.Health);
            // He must reappear left of the pool's edge at x 100, at his starting height, and
            // invincible.
            Assert.True(player.Position.X < 100);
            Assert.Equal(safe.Y, player.Position.Y, 0);
            Assert.True(player.Invincible);
        }
    }
}
