// Tests that a chunk's decoration layer, read from chunk JSON, is drawn by StaticDecoratorLayer
// where the layer data places each decoration (its Position is the decoration's centre).
using DadQuest.src.leveleditor;
using DadQuest.src.levelgeneration;
using DadQuest.Tests.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace DadQuest.Tests.Levels
{
    /// <summary>
    /// A 4x2 sheet with two 2x2 decorations is drawn, and each decoration must land as a 2x2 square
    /// whose centre is its Position: the blue one at (1,1) covers x and y 0 to 1, and the red one
    /// at (6,4) covers x 5 to 6 and y 3 to 4.
    /// </summary>
    public class ChunkDecorationTests
    {
        [Fact]
        public void DecorationsFromChunkJsonAreDrawnCentredOnTheirPositionsInsideTheChunk()
        {
            // A 4x2 sheet: the left 2x2 red, the right 2x2 blue.
            Texture2D sheet = TestGraphics.Texture(4, 2, (_x, _y) => _x < 2 ? Color.Red : Color.Blue);
            // The sheet is stored under the CustomCursor name, which is the SourceTex the JSON
            // gives, so both decorators read from this texture.
            Dad.Assets.AddTexture2D(TextureEnum.CustomCursor.ToString(), sheet);
            string json = "{ \"Properties\": { \"Name\": \"Decorated\", \"Width\": 8, \"Height\": 6 }," +
                " \"TileLayers\": [], \"ObjectLayers\": [], \"DecoratorLayers\": [ { \"Name\": \"Deco\", \"Type\": \"Decoration\", \"RenderLayer\": 5," +
                " \"Decorators\": [" +
                "  { \"SourceTex\": \"CustomCursor\", \"SourceRect\": { \"X\": 2, \"Y\": 0, \"Width\": 2, \"Height\": 2 }, \"Position\": \"1, 1\" }," +
                "  { \"SourceTex\": \"CustomCursor\", \"SourceRect\": { \"X\": 0, \"Y\": 0, \"Width\": 2, \"Height\": 2 }, \"Position\": \"6, 4\" } ] } ] }";

            LevelChunkData chunk = LevelChunkData.Create(json);
            DecoratorLayerData layer = Assert.Single(chunk.DecoratorLayers);
            Assert.Equal(5, layer.RenderLayer);

            // The layer's bounds start at (0,0) and take the chunk's 8x6 size, so each Position is
            // drawn unshifted in the 8x6 image.
            StaticDecoratorLayer decorations = new StaticDecoratorLayer(layer, new Rectangle(0, 0, chunk.Properties.Width, chunk.Properties.Height));
            decorations.Start();
            Color[,] pixels = TestGraphics.Draw(8, 6, decorations.Render);

            // The blue source rectangle starts at X 2, which is the right half of the sheet.
            // Centred on (1,1), it covers (0,0) to (1,1), so (2,2) stays empty.
            Assert.Equal(Color.Blue, pixels[0, 0]);
            Assert.Equal(Color.Blue, pixels[1, 1]);
            Assert.Equal(Color.Transparent, pixels[2, 2]);
            // The red square is the sheet's left half. Centre (6,4) less half its 2x2 size puts
            // its top-left at (5,3), so (7,5) falls outside it.
            Assert.Equal(Color.Red, pixels[5, 3]);
            Assert.Equal(Color.Red, pixels[6, 4]);
            Assert.Equal(Color.Transparent, pixels[7, 5]);
        }
    }
}
