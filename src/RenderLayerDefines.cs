/*
 * Maps each RenderLayerEnum name to the integer layer read from RenderLayerDefines.JSON; Init must
 * run before GetRenderLayer.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using Dad;
using DadQuest.src.levelgeneration;

namespace DadQuest.src {
    public class RenderLayerDefines {
        #region Members
        private static Dictionary<RenderLayerEnum, int> m_renderLayerDefines;
        #endregion

        #region Methods
        public static void Init() {
            m_renderLayerDefines = new Dictionary<RenderLayerEnum, int>();
            string path = "Content\\Assets\\json\\renderlayer\\RenderLayerDefines.JSON";
            List<RenderLayerData> renderLayers = DadGame.LoadFromJSON<List<RenderLayerData>>(path);

            // A null load result stops start-up with an exception instead of leaving the map
            // empty.
            if (renderLayers == null) {
                throw new Exception("Failed to load RenderLayerDefines");
            }

            for (int i = 0; i < renderLayers.Count; ++i) {
                // Indexer assignment lets a later entry with the same name overwrite an earlier
                // one rather than throw.
                m_renderLayerDefines[renderLayers[i].Name] = renderLayers[i].RenderLayer;
            }
        }

        public static int GetRenderLayer(RenderLayerEnum _name) {
            // Names absent from the JSON throw KeyNotFoundException.
            return m_renderLayerDefines[_name];
        }
        #endregion
    } // class RenderLayerDefines

}
