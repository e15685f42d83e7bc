using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using System.Collections.Generic;
using DadQuest.Data;

namespace DadQuest.src.sceneEditor
{
    // This is a single parallax data point
    public struct ParallaxLayer
    {
        /// <summary>
        /// One parallax entry: the texture and its scroll factor.
        /// </summary>
        public TextureEnum Texture;
        public Vector2 Scroll;
    }

    /// <summary>
    /// Music for a scene and the volume to play it at.
    /// </summary>
    public struct BackgroundMusic
    {
        public SfxEnum Name;
        public float Volume;

    }

    // A single scene is defined as the chunks used
    public struct SESceneData
    {
        public List<string> Chunks;
        public List<ParallaxLayer> Parallax;
        public BackgroundMusic BackgroundMusic;
    }


    // The level is just a sequence of scenes
    public struct SELevelData
    {
        public List<SESceneData> LevelChunks;
    }
}
