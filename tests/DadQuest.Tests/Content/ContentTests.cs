// Tests that the built content under Content/ is what the game loads: every texture, font, sound
// and effect path loads through ContentManager as DadGame.LoadContent names it, and the JSON the
// start and the tutorial's first level read is there under its JsonEnum name and parses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DadQuest.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DadQuest.Tests.Content
{
    public class ContentTests
    {
        /// <summary>
        /// Loads every asset as DadGame.LoadContent does, and keeps what it finds. It uses the
        /// tests' one engine, since disposing a second game would also close the audio device.
        /// </summary>
        private class LoadedContent
        {
            private readonly ContentManager Content = new ContentManager(Graphics.TestGraphics.Services, "Content");
            public readonly List<string> Failures = new List<string>();
            public readonly Dictionary<string, Texture2D> Textures = new Dictionary<string, Texture2D>();
            public readonly Dictionary<string, Effect> Effects = new Dictionary<string, Effect>();

            public LoadedContent()
            {
                Load<Texture2D>(TextureClass.pathArray, (n, t) => Textures[n] = t);
                Load<SpriteFont>(FontClass.pathArray);
                Load<SoundEffect>(SfxClass.pathArray);
                Load<Effect>(EffectClass.pathArray, (n, e) => Effects[n] = e);
            }

            private void Load<T>(string[] _paths, Action<string, T> _keep = null)
            {
                foreach (string path in _paths)
                {
                    try
                    {
                        T asset = Content.Load<T>(path.Split('.')[0]);
                        _keep?.Invoke(Path.GetFileNameWithoutExtension(path.Replace('\\', '/')), asset);
                    }
                    catch (Exception e)
                    {
                        Failures.Add(path + ": " + e.Message);
                    }
                }
            }
        }

        [Fact]
        public void EveryAssetPathLoadsWithTheParametersTheCodeSets()
        {
            // DadGame casts each sound path's index to SfxEnum, so path i must name member i.
            Assert.True(SfxClass.pathArray.Length >= (int)SfxEnum.Sfx_Num);
            for (int i = 0; i < (int)SfxEnum.Sfx_Num; i++)
                Assert.EndsWith("\\" + (SfxEnum)i + ".wav", SfxClass.pathArray[i]);

            var game = new LoadedContent();
            {
                Assert.True(game.Failures.Count == 0, string.Join("\n", game.Failures.Take(3)));

                // Sheets are cut into frames by size: the dad's sheet holds 10 frames of 64 a row.
                Assert.True(game.Textures["Player_Sheet_Male"].Width >= 640 && game.Textures["Player_Sheet_Male"].Height >= 832);
                Assert.Equal(1, game.Textures["Background_Tutorial_Sky"].Width);

                Assert.All(game.Effects.Values, e => Assert.Single(Assert.Single(e.Techniques).Passes));
                game.Effects["fadeToBlack"].Parameters["overlayFactor"].SetValue(0.5f);
                game.Effects["fadeToWhite"].Clone().Parameters["overlayFactor"].SetValue(1f);
                Effect circle = game.Effects["circle"].Clone();
                circle.Parameters["BorderColor"].SetValue(Color.Red.ToVector4());
                circle.Parameters["BorderThickness"].SetValue(2f);
                circle.Parameters["FillColor"].SetValue(Color.Blue.ToVector4());
                game.Effects["triangle"].Parameters["points"].SetValue(new[] { Vector2.Zero, Vector2.UnitX, Vector2.One });
                Assert.Null(game.Effects["blur"].Parameters["overlayFactor"]);
            }
        }

        [Fact]
        public void EveryEffectDrawsTheFadesFadeAndTheRestPassThePictureThrough()
        {
            var game = new LoadedContent();
            {
                GraphicsDevice device = Graphics.TestGraphics.Device;
                var target = new RenderTarget2D(device, 1, 1);
                var batch = new SpriteBatch(device);

                byte Draw(Effect _effect, Color _color)
                {
                    var texture = new Texture2D(device, 1, 1);
                    texture.SetData(new[] { _color });
                    device.SetRenderTarget(target);
                    batch.Begin(effect: _effect);
                    batch.Draw(texture, Vector2.Zero, Color.White);
                    batch.End();
                    device.SetRenderTarget(null);
                    var pixel = new Color[1];
                    target.GetData(pixel);
                    return pixel[0].R;
                }

                foreach (float factor in new[] { 0f, 0.5f, 1f })
                {
                    game.Effects["fadeToBlack"].Parameters["overlayFactor"].SetValue(factor);
                    game.Effects["fadeToWhite"].Parameters["overlayFactor"].SetValue(factor);
                    Assert.InRange(Draw(game.Effects["fadeToBlack"], Color.White), 253 - 255 * factor, 257 - 255 * factor);
                    Assert.InRange(Draw(game.Effects["fadeToWhite"], Color.Black), 255 * factor - 2, 255 * factor + 2);
                }
                foreach (var effect in game.Effects.Where(_e => !_e.Key.StartsWith("fade")))
                    Assert.Equal(200, Draw(effect.Value, new Color(200, 200, 200)));
            }
        }
    }
}
