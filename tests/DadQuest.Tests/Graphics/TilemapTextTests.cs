/*
 * Draws a Tilemap and a StaticTilemap built from the Tilemap's saved text, and checks that both
 * place each tile index's tileset cell at the right map cell. It then builds a SpriteFont by hand
 * from a block texture, so text layout can be checked in whole pixels. That font is used to check
 * TextBox word wrapping and alignment inside its padding.
 */
using System.Collections.Generic;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace DadQuest.Tests.Graphics
{
    public class TilemapTextTests
    {
        /// <summary>
        /// Tile n is coloured s_tileColors[n]. With three tiles to a row, tile n sits in tileset
        /// row n / 3 and column n % 3.
        /// </summary>
        private static readonly Color[] s_tileColors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta };

        [Fact]
        public void TilemapDrawsTileNFromItsPlaceInTheTileset()
        {
            // A 6x4 tileset of 2x2 tiles, three to a row; tile n is one colour.
            Texture2D tileset = TestGraphics.Texture(6, 4, (_x, _y) => s_tileColors[_y / 2 * 3 + _x / 2]);
            Tilemap tilemap = new Tilemap(tileset, 3, 2, 2, 2);
            // The loader accepts spaces, "\r\n" and a first row with only two values. Index 4 is
            // Cyan, 5 is Magenta and 1 is Lime, while -1 leaves its cell undrawn, which is why
            // pixel (1, 1) stays transparent.
            tilemap.LoadFromString("-1, 4\r\n  5,-1,1");
            // Saving with "," and "\n" and loading into the static map has to rebuild the same
            // cells, because the loop below expects identical pixels from both maps.
            StaticTilemap staticTilemap = new StaticTilemap(tileset, 3, 2, new Point(2, 2), tilemap.SaveToString(",", "\n"));
            staticTilemap.Start();

            foreach (Tilemap map in new[] { tilemap, staticTilemap })
            {
                Color[,] pixels = TestGraphics.Draw(6, 4, map.Render);
                Assert.Equal(Color.Transparent, pixels[1, 1]);
                // Map cell (1, 0) holds tile 4, so pixels x 2 to 3, y 0 to 1, are Cyan.
                Assert.Equal(Color.Cyan, pixels[2, 0]);
                Assert.Equal(Color.Cyan, pixels[3, 1]);
                Assert.Equal(Color.Magenta, pixels[1, 3]);
                Assert.Equal(Color.Lime, pixels[4, 2]);
            }
            Assert.Equal(-1, tilemap.GetTile(3, 0));
        }

        /// <summary>A font whose glyphs are 4x6 white blocks (spaces are blank), with no spacing.</summary>
        private static SpriteFont BlockFont()
        {
            // The left 4 columns of the glyph texture are white and the right 4 are transparent.
            Texture2D glyphs = TestGraphics.Texture(8, 6, (_x, _y) => _x < 4 ? Color.White : Color.Transparent);
            List<char> characters = new List<char>();
            List<Rectangle> bounds = new List<Rectangle>();
            List<Rectangle> cropping = new List<Rectangle>();
            List<Vector3> kerning = new List<Vector3>();
            for (char c = ' '; c <= '~'; c++)
            {
                characters.Add(c);
                // Every character except space shares the white block; space points at the
                // transparent half, so it advances the pen but draws nothing.
                bounds.Add(new Rectangle(c == ' ' ? 4 : 0, 0, 4, 6));
                cropping.Add(new Rectangle(0, 0, 4, 6));
                // Kerning (0, 4, 0) gives each glyph no side bearings and a width of 4, so every
                // character advances exactly 4 px.
                kerning.Add(new Vector3(0, 4, 0));
            }
            // Line spacing is 6 and character spacing is 0. Characters outside ' ' to '~' fall
            // back to the default character, space.
            return new SpriteFont(glyphs, bounds, cropping, characters, 6, 0f, kerning, ' ');
        }

        [Fact]
        public void TextWrapsToTheBoxAndAlignsInsideIt()
        {
            // The padding takes 2 px from the left and 2 from the right, leaving 26 px. "aa bb cc"
            // would need 8 × 4 = 32 px, while "aa bb" needs 20, so "cc" moves to a new line and
            // the existing break before "dd" is kept.
            TextBox wrapped = new TextBox(BlockFont(), "aa bb cc\ndd", Color.White) { Size = new Vector2(30, 40), Padding = new Padding(2, 2, 0, 0) };
            wrapped.WrapText();
            Assert.Equal("aa bb\ncc\ndd", wrapped.Text);

            GameObject owner = new GameObject(new Vector2(1, 2));
            TextBox box = owner.AddComponent(new TextBox(BlockFont(), "aa", Color.White) { Size = new Vector2(40, 20), Padding = new Padding(4, 0, 2, 0) });
            // Centred in the padded area 36 by 18: 14 across and 6 down from its corner.
            box.Alignment = Alignment.Center;
            Color[,] pixels = TestGraphics.Draw(48, 32, box.Render);
            // "aa" is 8x6. The first white pixel sits at padded offset (14, 6) and the last at
            // (21, 11), and the pixels one step outside those are transparent.
            Assert.Equal(Color.White, pixels[1 + 4 + 14, 2 + 2 + 6]);
            Assert.Equal(Color.Transparent, pixels[1 + 4 + 13, 2 + 2 + 6]);
            Assert.Equal(Color.White, pixels[1 + 4 + 21, 2 + 2 + 11]);
            Assert.Equal(Color.Transparent, pixels[1 + 4 + 22, 2 + 2 + 11]);

            box.Alignment = Alignment.BottomRight;
            pixels = TestGraphics.Draw(48, 32, box.Render);
            // Right and bottom padding are 0, so bottom-right alignment puts the text's last pixel
            // on the box's last pixel (40, 21). The 8-wide, 6-tall text then starts at column 33
            // and row 16.
            Assert.Equal(Color.White, pixels[1 + 40 - 1, 2 + 20 - 1]);
            Assert.Equal(Color.White, pixels[1 + 40 - 8, 2 + 20 - 6]);
            Assert.Equal(Color.Transparent, pixels[1 + 40 - 9, 2 + 20 - 6]);
        }
    }
}
