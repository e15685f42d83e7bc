/*
 * Checks three screen-level pieces against the shared test device and the global clock. It checks
 * that the camera maps world points to screen points and back at a zoom. It checks that particles
 * age and move with each Time.Step plus Update, and that a full pool hands out its oldest particle
 * again. It checks that an effect added to the screen through EffectManager tints what Apply
 * draws, and that it stops once removed.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace DadQuest.Tests.Graphics
{
    public class ScreenTests
    {
        [Fact]
        public void CameraWorldAndScreenPositionsRoundTripAtAZoom()
        {
            // The camera's Position maps onto its Origin, so a world point's screen offset is its
            // distance from Position times Zoom: (310 - 300, -36 + 40) = (10, 4), times 2.5, gives
            // (25, 10).
            Camera camera = new Camera { Origin = new Vector2(160, 90), Zoom = 2.5f };
            camera.Position = new Vector2(300, -40);

            Assert.Equal(camera.Origin, camera.WorldToScreen(camera.Position));
            Vector2 world = new Vector2(310, -36);
            Vector2 screen = camera.WorldToScreen(world);
            // The third argument compares to three decimal places, which allows for float rounding
            // in the zoom arithmetic.
            Assert.Equal(camera.Origin.X + 25f, screen.X, 3);
            Assert.Equal(camera.Origin.Y + 10f, screen.Y, 3);
            // ScreenToWorld has to undo WorldToScreen exactly, so (Origin + (25, 10)) comes back
            // to (310, -36).
            Vector2 back = camera.ScreenToWorld(screen);
            Assert.Equal(world.X, back.X, 3);
            Assert.Equal(world.Y, back.Y, 3);
        }

        [Fact]
        public void ParticleEndsAfterItsLifetimeAndACappedPoolEndsItsOldest()
        {
            ParticleEmitter emitter = new ParticleEmitter();
            Texture2D texture = TestGraphics.Texture(2, 2, (_x, _y) => Color.White);
            // The pool holds only two particles, so the third Emit below has to reuse one.
            emitter.CreatePool("dust", new ParticleDefinition(texture), 2);
            // The 0.5 is the lifetime the test runs out; the physics gives a speed of 10 px/s
            // along X and no acceleration.
            ParticleInitInfo info = new ParticleInitInfo(0.5f);
            info.SetPhysics(new Vector2(10, 0), Vector2.Zero);

            Particle first = emitter.Emit("dust", new Vector2(5, 5), info);
            Time.Step(0.25f);
            emitter.Update();
            Assert.True(first.Alive);
            // At 10 px/s, 0.25 s moves the particle from 5 to 7.5.
            Assert.Equal(7.5f, first.Position.X, 3);
            // This brings the total age to 0.55 s, which is past the 0.5 s lifetime, so this
            // update ends the particle.
            Time.Step(0.3f);
            emitter.Update();
            Assert.False(first.Alive);

            Particle a = emitter.Emit("dust", Vector2.Zero, info);
            Particle b = emitter.Emit("dust", Vector2.Zero, info);
            // Both slots are now taken, so c reuses the oldest, a, and is moved to its new emit
            // position.
            Particle c = emitter.Emit("dust", new Vector2(9, 9), info);
            Assert.Same(a, c);
            Assert.Equal(new Vector2(9, 9), c.Position);
            Assert.NotSame(b, c);
        }

        [Fact]
        public void ScreenEffectIsDrawnWhileOnTheScreenOnly()
        {
            GraphicsDevice device = TestGraphics.Device;
            using (SpriteBatch spriteBatch = new SpriteBatch(device))
            using (RenderTarget2D screen = new RenderTarget2D(device, 4, 4))
            {
                device.SetRenderTarget(screen);
                device.Clear(Color.White);
                // The target is unbound before Apply reads it as a texture, because a bound render
                // target cannot be sampled.
                device.SetRenderTarget(null);
                // Tints what it draws red.
                BasicEffect tint = new BasicEffect(device)
                {
                    TextureEnabled = true,
                    VertexColorEnabled = true,
                    DiffuseColor = new Vector3(1, 0, 0),
                    Projection = Matrix.CreateOrthographicOffCenter(0, 4, 4, 0, 0, -1),
                };
                EffectInstance effect = new EffectInstance(tint);

                EffectManager.AddEffectToScreen(effect);
                // Pixel [1, 2] is column 1, row 2 in the order Read produces. Drawing white
                // through the red diffuse colour gives red.
                Color added = TestGraphics.Read(EffectManager.Apply(spriteBatch, screen))[1, 2];
                EffectManager.RemoveEffectFromScreen(effect);
                Color removed = TestGraphics.Read(EffectManager.Apply(spriteBatch, screen))[1, 2];
                device.SetRenderTarget(null);

                Assert.Equal(Color.Red, added);
                // With the effect removed, Apply gives back the white that was cleared in.
                Assert.Equal(Color.White, removed);
            }
        }
    }
}
