// A graphic whose Visible is false is not drawn by its object, whether or not its own Render
// checks Visible (the editors' buttons and windows do not).
using Dad;
using DadQuest.Tests.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace DadQuest.Tests.Engine
{
    public class HiddenGraphicTests
    {
        private class CountingGraphic : Graphic
        {
            public int Renders;
            public override void Render(SpriteBatch _spriteBatch) { Renders++; }
        }

        [Fact]
        public void HiddenGraphicIsNotRendered()
        {
            GameObject gameObject = new GameObject();
            CountingGraphic shown = gameObject.AddComponent(new CountingGraphic());
            CountingGraphic hidden = gameObject.AddComponent(new CountingGraphic { Visible = false });

            using (SpriteBatch spriteBatch = new SpriteBatch(TestGraphics.Device))
                gameObject.Render(spriteBatch);

            Assert.Equal(1, shown.Renders);
            Assert.Equal(0, hidden.Renders);
        }
    }
}
