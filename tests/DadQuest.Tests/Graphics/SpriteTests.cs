/*
 * Tests AnimatedSprite and BorderBox by drawing or stepping them for real. Each AnimatedSprite
 * step advances the global Time before calling Update. The sprite's callback writes the name of
 * each animation that ends into a list, so the tests can count the reports. BorderBox is drawn on
 * an owner at (3, 4) and checked pixel by pixel.
 */
using System.Collections.Generic;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace DadQuest.Tests.Graphics
{
    public class SpriteTests
    {
        private static AnimatedSprite MakeSprite(List<string> _ended)
        {
            // A 4x4 sheet of 2x2 frames: two columns, two rows.
            Texture2D sheet = TestGraphics.Texture(4, 4, (_x, _y) => Color.White);
            // Frames are numbered row by row across the sheet, so frame 3 is the lower-right 2x2
            // cell at (2, 2).
            return new AnimatedSprite(sheet, 2, 2, _name => _ended.Add(_name));
        }

        private static void Step(AnimatedSprite _sprite, float _seconds)
        {
            Time.Step(_seconds);
            _sprite.Update();
        }

        [Fact]
        public void LoopingAnimationStepsAtItsRateAndStartsOver()
        {
            List<string> ended = new List<string>();
            AnimatedSprite sprite = MakeSprite(ended);
            // At 10 frames a second each entry lasts 0.1 s. Frame reports the sheet frame number,
            // not the position in the list, which is why it reads 3 for the third entry.
            sprite.AddAnimation("run", new[] { 0, 1, 3 }, 10f, true);
            sprite.PlayAnimation("run");

            // Trace of the steps: after 0.05 s the sprite is still on the first entry; at 0.11 s
            // it is on the second; at 0.21 s on the third; at 0.31 s it wraps back to 0, and that
            // wrap is the one "run" report.
            Step(sprite, 0.05f);
            Assert.Equal(0u, sprite.Frame);
            Step(sprite, 0.06f);
            Assert.Equal(1u, sprite.Frame);
            Step(sprite, 0.1f);
            Assert.Equal(3u, sprite.Frame);
            Assert.Equal(new Rectangle(2, 2, 2, 2), sprite.SourceRect);
            Assert.Empty(ended);

            Step(sprite, 0.1f);
            Assert.Equal(0u, sprite.Frame);
            Assert.Equal(new[] { "run" }, ended);
        }

        [Fact]
        public void NonLoopingAnimationStopsOnItsLastFrameAndReportsOnce()
        {
            List<string> ended = new List<string>();
            AnimatedSprite sprite = MakeSprite(ended);
            sprite.AddAnimation("shoot", new[] { 2, 1 }, 10f, false);
            sprite.PlayAnimation("shoot");

            // The first 0.1 s moves from frame 2 to frame 1. The second 0.1 s ends the animation.
            // The extra 0.5 s shows that it holds on its last frame and does not report again.
            Step(sprite, 0.1f);
            Step(sprite, 0.1f);
            Step(sprite, 0.5f);
            Assert.Equal(1u, sprite.Frame);
            Assert.Equal(new[] { "shoot" }, ended);

            // Playing the same name again without the second argument does not start it over, so a
            // further 0.1 s adds no report.
            sprite.PlayAnimation("shoot");
            Step(sprite, 0.1f);
            Assert.Equal(new[] { "shoot" }, ended);
            // Passing true forces a restart, which puts the sprite back on the first entry, frame
            // 2.
            sprite.PlayAnimation("shoot", true);
            Assert.Equal(2u, sprite.Frame);
        }

        [Fact]
        public void NineSliceKeepsItsCornersAtAnySize()
        {
            // 6x6 texture, 2x2 corners: red, green, blue, yellow; grey edges; white middle.
            Texture2D texture = TestGraphics.Texture(6, 6, (_x, _y) =>
            {
                bool left = _x < 2, right = _x >= 4, top = _y < 2, bottom = _y >= 4;
                if (top && left) return Color.Red;
                if (top && right) return Color.Lime;
                if (bottom && left) return Color.Blue;
                if (bottom && right) return Color.Yellow;
                return left || right || top || bottom ? Color.Gray : Color.White;
            });
            GameObject owner = new GameObject(new Vector2(3, 4));

            foreach (Point size in new[] { new Point(20, 12), new Point(5, 25) })
            {
                // The 2x2 corner size matches the texture's coloured corners. Corners are drawn
                // unscaled whatever the box size, and only the edges and the middle stretch.
                BorderBox box = owner.AddComponent(new BorderBox(size, texture, new Point(2, 2)));
                Color[,] pixels = TestGraphics.Draw(32, 32, box.Render);
                // The box is removed before the next size adds its own box to the same owner.
                owner.RemoveComponent(box);

                // These are the box's last pixel column and row. For 20x12 they are 3 + 19 = 22
                // and 4 + 11 = 15. For 5x25 they are 7 and 28, which leaves a middle only one
                // pixel wide.
                int right = 3 + size.X - 1, bottom = 4 + size.Y - 1;
                Assert.Equal(Color.Red, pixels[3, 4]);
                Assert.Equal(Color.Red, pixels[4, 5]);
                Assert.Equal(Color.Lime, pixels[right, 4]);
                Assert.Equal(Color.Lime, pixels[right - 1, 5]);
                Assert.Equal(Color.Blue, pixels[3, bottom]);
                Assert.Equal(Color.Yellow, pixels[right - 1, bottom - 1]);
                // Pixel (5, 4) is the first top-edge pixel past the 2-pixel red corner. In the
                // 5-wide box it is the single middle column.
                Assert.Equal(Color.Gray, pixels[5, 4]);
                // Nothing is drawn past the box's right edge.
                Assert.Equal(Color.Transparent, pixels[right + 1, bottom]);
            }
        }
    }
}
