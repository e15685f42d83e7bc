/*
 * An editor layer that owns the decoration tokens placed on it. Tokens are spawned from the
 * "LevelEditor" object pool and tracked in m_decorations. They follow the layer's scene
 * membership, selection, visibility and offset changes. LoadLayer rebuilds the tokens from saved
 * DecoratorLayerData, and Serialize writes them back out with the layer's render layer.
 */
using Dad;
using Dad.input;
using DadQuest.src.components;
using DadQuest.src.leveleditor.objects;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace DadQuest.src.leveleditor
{
    public class LEDecoratorLayer : LELayer
    {
        private List<LEDecoratorToken> m_decorations;
        /// <summary>
        /// The snap sizes turn the cell counts passed to OffsetLayer into position offsets. The
        /// constructor replaces these defaults.
        /// </summary>
        private int m_snapX = 32;
        private int m_snapY = 32;

        public LEDecoratorLayer(string _name, int _width, int _height, int _snapX, int _snapY) :
            base(_name, LEMapLayerType.Decoration, _width, _height)
        {
            m_snapX = _snapX;
            m_snapY = _snapY;

            m_decorations = new List<LEDecoratorToken>();

            // Prepares the pool that AddNewDecoratorToken spawns from.
            PoolManager.GetPool("LevelEditor").CreateObjectPool<LEDecoratorToken>(8);
        }

        public LEDecoratorToken AddNewDecoratorToken(DecoratorData _data)
        {
            // The token spawns at the mouse position, but Init then sets Position from the data,
            // so the data's position is where the token ends up.
            LEDecoratorToken newDecorator = PoolManager.Spawn<LEDecoratorToken>("LevelEditor", Input.Mouse.Position);
            newDecorator.Init(_data);
            m_decorations.Add(newDecorator);
            // Linking the token to this layer lets it return to the layer's render layer after
            // drags and deselection.
            newDecorator.MapLayer = this;

            // This requires the layer to be attached to a game object already.
            newDecorator.RenderLayer = GameObject.RenderLayer;

            return newDecorator;
        }
        
        public override void Removed()
        {
            base.Removed();

            for (int i = 0; i < m_decorations.Count; i++)
            {
                // Tokens are separate game objects, so removing the layer takes them out of the
                // scene too. They stay in m_decorations, and Start adds them back.
                GameObject.Scene.RemoveGameObject(m_decorations[i]);
            }
        }

        public override void Start()
        {
            base.Start();

            for (int i = 0; i < m_decorations.Count; i++)
            {
                GameObject.Scene.AddGameObject(m_decorations[i]);
            }
        }

        public override void SetSelected(bool _selected)
        {
            base.SetSelected(_selected);

            for (int i = 0; i < m_decorations.Count; i++)
            {
                // Tokens are active only while their layer is selected.
                m_decorations[i].Active = this.Selected;
            }
        }

        public override void OffsetLayer(int _offsetX, int _offsetY)
        {
            base.OffsetLayer(_offsetX, _offsetY);

            for (int i = 0; i < m_decorations.Count; i++)
            {
                // Example: an offset of (1, -2) with a 32 snap moves every token by (32, -64).
                m_decorations[i].Position += new Vector2(_offsetX * m_snapX, _offsetY * m_snapY);
            }
        }

        public override void SetLayerVisible(bool _visible)
        {
            base.SetLayerVisible(_visible);

            for (int i = 0; i < m_decorations.Count; i++)
            {
                m_decorations[i].Visible = _visible;
                // Hiding the layer also deactivates its tokens. Showing it reactivates them even
                // if the layer is not selected.
                m_decorations[i].Active = _visible;
            }
        }

        public LEDecoratorToken RemoveToken(LEDecoratorToken _token)
        {
            // The token leaves the list before it goes back to the pool, and the same token is
            // returned to the caller.
            m_decorations.Remove(_token);
            PoolManager.Despawn("LevelEditor", _token);

            return _token;
        }

        public void RemoveAllTokens()
        {
            // Walks the list backwards because each RemoveToken shrinks it.
            for (int i = m_decorations.Count - 1; i >= 0; i--)
            {
                RemoveToken(m_decorations[i]);
            }
        }

        public List<LEDecoratorToken> GetAllDraggedTokens()
        {
            List<LEDecoratorToken> ret = new List<LEDecoratorToken>();
            for (int i = 0; i < m_decorations.Count; i++)
            {
                if (m_decorations[i].DragBox.Dragging)
                {
                    ret.Add(m_decorations[i]);
                }
            }

            return ret;
        }

        public void LoadLayer(DecoratorLayerData _layerData)
        {
            // Loading replaces any existing tokens instead of adding to them.
            RemoveAllTokens();

            this.LayerName = _layerData.Name;
            // Init decorators
            for (int i = 0; i < _layerData.Decorators.Count; i++)
            {
                AddNewDecoratorToken(_layerData.Decorators[i]);
            }
        }

        public DecoratorLayerData Serialize()
        {
            // The render layer saved is the layer game object's, not the tokens' own, which change
            // temporarily during drags.
            DecoratorLayerData _layerData = new DecoratorLayerData(LayerName, GameObject.RenderLayer);
            for (int i = 0; i < m_decorations.Count; i++)
            {
                _layerData.Decorators.Add(m_decorations[i].GetData());
            }

            return _layerData;
        }
    }
}
