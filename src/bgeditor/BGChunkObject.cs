/*
 * Game object that draws one background chunk as a white rectangle inside a black border, and owns
 * one sprite object per sprite in its data. Load builds both boxes and the sprite list from a
 * BGChunkData. Sprite objects go into the scene right away if the chunk is already in one;
 * otherwise they are added when Added runs. Removed and Clear take them back out of the scene.
 */
using System.Collections.Generic;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.bgeditor
{
    public class BGChunkObject : DQGameObject
    {
        public const int DEFAULTWIDTH = 800;
        public const int DEFAULTHEIGHT = 450;
        private BGChunkData m_data;
        public BGChunkData Data { get { return m_data; } }

        private List<BGSpriteObject> m_spriteObjects;

        private Box m_backBox;
        private Box m_outlineBox;

        /// <summary>
        /// Leaves the sprite list null, so Load must run before any other method is called.
        /// </summary>
        public BGChunkObject() : base(null, null)
        {

        }

        public BGChunkObject(BGChunkData _data) : base(null, null)
        {
            Load(_data);
        }

        public void Resize(int _width, int _height)
        {
            // Zero or negative sizes are rejected before the data is touched.
            if (_width <= 0 || _height <= 0)
            {
                throw new System.ArgumentException("BGChunk dimensions must be positive");
            }
            m_data.Width = _width;
            m_data.Height = _height;
        }

        public void Load(BGChunkData _data)
        {
            m_data = _data;

            // The outline is eight pixels larger and shifted by four, so an 800x450 chunk gets an
            // 808x458 outline starting at (-4,-4), which leaves a four-pixel border on every side.
            m_outlineBox = new Box(new Point(_data.Width + 8, _data.Height + 8), Color.Black);
            m_outlineBox.Offset = new Vector2(-4, -4);
            AddComponent(m_outlineBox);

            m_backBox = new Box(new Point(_data.Width, _data.Height), Color.White);
            AddComponent(m_backBox);

            m_spriteObjects = new List<BGSpriteObject>();
            if (m_data.Sprites != null)
            {
                for (int i = 0; i < m_data.Sprites.Count; ++i)
                {
                    AddNewSpriteObject(m_data.Sprites[i]);
                }
            }
        }

        public void AddNewSpriteObject(BGSpriteData _data)
        {
            BGSpriteObject spriteObject = new BGSpriteObject(_data);
            m_spriteObjects.Add(spriteObject);
            if (Scene != null)
            {
                Scene.AddGameObject(spriteObject);
            }
        }

        public override void Added()
        {
            base.Added();
            for (int i = 0; i < m_spriteObjects.Count; ++i)
            {
                Scene.AddGameObject(m_spriteObjects[i]);
            }
        }

        public override void Removed()
        {
            base.Removed();
            for (int i = 0; i < m_spriteObjects.Count; ++i)
            {
                Scene.RemoveGameObject(m_spriteObjects[i]);
            }
        }

        public void Clear()
        {
            for (int i = 0; i < m_spriteObjects.Count; ++i)
            {
                Scene.RemoveGameObject(m_spriteObjects[i]);
            }
            // Drops the objects but leaves Data.Sprites as it is.
            m_spriteObjects.Clear();
        }
    }
}
