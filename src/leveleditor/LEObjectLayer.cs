/*
 * Keeps the level editor's placed object tokens for one map layer. Tokens spawned from the pool
 * first go into a pending add list and move into the live list on the next Update, where the last
 * one queued becomes the selection and starts dragging, and the object instance window is pointed
 * at it. Layer-wide changes (offset, visibility, render layer, selection, scene add and remove)
 * are applied to every token in the live list. Serialize and LoadLayer convert the live list to
 * ObjectLayerData and back; loading despawns the old tokens first and rebuilds them through
 * AddNewObject.
 */
using Dad;
using Dad.input;
using DadQuest.src.leveleditor.commands;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.leveleditor.windows;
using DadQuest.src.events;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor
{
    public class LEObjectLayer : LELayer
    {
        /// <summary>
        /// Live tokens; only these are offset, shown, hidden, serialized or added to the scene.
        /// </summary>
        private List<LEObjectToken> m_objects;
        private LEObjectToken m_selectedObject;
        /// <summary>
        /// Tokens added since the last Update; they reach m_objects only when Update drains this
        /// list, so an offset or Serialize in the same frame skips them.
        /// </summary>
        private List<LEObjectToken> m_addList;

        /// <summary>
        /// Pixel step per offset unit; OffsetLayer multiplies the offset by these values.
        /// </summary>
        private int m_snapX;
        private int m_snapY;

        public LEObjectLayer(string _name, int _width, int _height, int _snapX, int _snapY) :
            base(_name, LEMapLayerType.Object, _width, _height)
        {
            m_snapX = _snapX;
            m_snapY = _snapY;

            m_objects = new List<LEObjectToken>();
            m_addList = new List<LEObjectToken>();

            // Registers the LEObjectToken pool in the LevelEditor group, which
            // AddNewPrefabInstance spawns from and RemoveObject despawns back into.
            PoolManager.GetPool("LevelEditor").CreateObjectPool<LEObjectToken>(8);
        }

        /// <summary>
        /// Only queues the token; visibility is copied from the layer as it is at this moment, and
        /// selection and dragging start on the next Update.
        /// </summary>
        public LEObjectToken AddObjectToken(LEObjectToken _object)
        {
            m_addList.Add(_object);
            _object.Visible = LayerVisible;
            _object.ObjectLayer = this;
            return _object;
        }

        public LEObjectToken AddNewPrefabInstance(ObjectInstanceData _instanceData, Vector2 _position)
        {
            LEObjectToken token = PoolManager.Spawn<LEObjectToken>("LevelEditor", _position);
            // Tokens draw on the same render layer as the layer's game object; RenderLayerChanged
            // keeps them in step.
            token.RenderLayer = GameObject.RenderLayer;
            token.Init(_instanceData);

            AddObjectToken(token);
            return token;
        }

        /// <summary>
        /// A token is built only when the prefab name resolves; otherwise null is returned and
        /// LoadLayer skips that entry without error.
        /// </summary>
        public LEObjectToken AddNewObject(ObjectInstanceData _objectData)
        {
            //prefab
            if(LevelEditor.GetPrefabData(_objectData.PrefabName) != null)
            {
                return AddNewPrefabInstance(_objectData, new Vector2(_objectData.X, _objectData.Y));
            }

            return null;
        }

        public override void OffsetLayer(int _offsetX, int _offsetY)
        {
            base.OffsetLayer(_offsetX, _offsetY);

            // For example, an offset of 2 with m_snapX 16 moves each token 32 pixels right; the
            // move event is fired before the position changes, with both the old and new
            // positions.
            for (int i = 0; i < m_objects.Count; i++)
            {
                //notify scene object has moved
                GameObjectMovedEvent moveEvent = new GameObjectMovedEvent(EventType.GameObjectMoved,
                    m_objects[i], m_objects[i].Position, m_objects[i].Position + new Vector2(_offsetX * m_snapX, _offsetY * m_snapY));
                EventManager.FireEvent(moveEvent);

                m_objects[i].Position += new Vector2(_offsetX * m_snapX, _offsetY * m_snapY);
            }
        }

        /// <summary>
        /// The returned token has already gone back to the pool. Clearing m_selectedObject here
        /// makes the next Update close the instance window.
        /// </summary>
        public LEObjectToken RemoveObject(LEObjectToken _object)
        {
            m_objects.Remove(_object);
            PoolManager.Despawn("LevelEditor", _object);
            if(m_selectedObject == _object)
            {
                m_selectedObject = null;
            }

            return _object;
        }

        public void RemoveAllObjects()
        {
            if (m_objects.Count > 0)
            {
                // Walks backwards because RemoveObject shrinks m_objects on each pass.
                for(int i = m_objects.Count - 1; i >= 0; i--)
                {
                    RemoveObject(m_objects[i]);
                }
            }
        }

        public override void Removed()
        {
            base.Removed();
            for (int i = 0; i < m_objects.Count; i++)
            {
                GameObject.Scene.RemoveGameObject(m_objects[i]);
            }
        }

        public override void Start()
        {
            base.Start();

            for (int i = 0; i < m_objects.Count; i++)
            {
                GameObject.Scene.AddGameObject(m_objects[i]);
            }
        }

        public override void FocusChanged(bool _inFocus)
        {
            base.FocusChanged(_inFocus);
        }

        public override void SetLayerVisible(bool _visible)
        {
            base.SetLayerVisible(_visible);
            for (int i = 0; i < m_objects.Count; i++)
            {
                // Hidden tokens are also deactivated; SetSelected later sets Active from the
                // layer's selection, so whichever call runs last decides.
                m_objects[i].Visible = _visible;
                m_objects[i].Active = _visible;
            }
        }

        public override void RenderLayerChanged(int _renderLayer)
        {
            base.RenderLayerChanged(_renderLayer);
            for (int i = 0; i < m_objects.Count; i++)
            {
                m_objects[i].RenderLayer = GameObject.RenderLayer;
            }
        }

        public List<LEObjectToken> GetDraggedTokens()
        {
            List<LEObjectToken> tokens = new List<LEObjectToken>();
            for (int i = 0; i < m_objects.Count; i++)
            {
                // Counts only tokens that are both selected and mid-drag.
                if(m_objects[i].Selected && m_objects[i].DragBox.Dragging)
                {
                    tokens.Add(m_objects[i]);
                }
            }
            return tokens;
        }

        public override void Update()
        {
            base.Update();

            //deselect if it doesnt exist anymore
            if(m_selectedObject == null)
            {
                // Runs on every frame with no selection, so the window closes as soon as the
                // selected token is removed.
                LEObjectInstanceWindow window = ((LevelEditorScene)GameObject.Scene).ObjectInstanceWindow;
                if (window != null && window.Open == true)
                {
                    window.SetOpen(false);
                }
            }
            else if (m_selected && Input.Keyboard.Pressed(Keys.Delete))
            {
                // Delete acts only while this layer is the selected one.
                RemoveObject(m_selectedObject);
            }

            if (m_addList.Count > 0)
            {
                //select last object added
                for (int i = 0; i < m_addList.Count; i++)
                {
                    LEObjectToken token = m_addList[i];
                    // SelectObject runs for each queued token in order, so the last one queued is
                    // the one left in m_selectedObject and in the window.
                    SelectObject(token);
                    token.Select();
                    token.StartDrag();
                    m_objects.Add(token);
                }

                //unselect all other objects
                for (int i = 0; i < m_objects.Count; i++)
                {
                    // Every token, including the other queued ones that were just selected, is
                    // unselected except the last queued one.
                    if (m_objects[i] != m_addList[m_addList.Count - 1])
                    {
                        m_objects[i].Unselect();
                    }
                }

                m_addList.Clear();
            }
        }

        public void SelectObject(LEObjectToken _object)
        {
            if(_object == null)
            {
                throw new ArgumentNullException();
            }
            // A null argument throws; otherwise the window is opened if needed and shows this
            // token.
            m_selectedObject = _object;
            LEObjectInstanceWindow window = ((LevelEditorScene)GameObject.Scene).ObjectInstanceWindow;
            if (!window.Open)
            {
                window.SetOpen(true);
            }
            window.SetObjectInstance(m_selectedObject);
        }

        public void SelectObjects(List<LEObjectToken> _objects)
        {

        }

        public override void SetSelected(bool _selected)
        {
            base.SetSelected(_selected);

            for (int i = 0; i < m_objects.Count; i++)
            {
                // Tokens can be clicked or dragged only while their layer is selected; deselecting
                // the layer also unselects each token.
                m_objects[i].Active = Selected;

                if(!Selected)
                {
                    m_objects[i].Unselect();
                }
            }

            // The scene can still be null if selection changes before the layer is added to a
            // scene.
            if(GameObject.Scene != null)
            {
                LEObjectInstanceWindow window = ((LevelEditorScene)GameObject.Scene).ObjectInstanceWindow;
                if (window != null)
                {
                    window.SetOpen(false);
                }
            }
        }

        public ObjectLayerData Serialize()
        {
            // One entry per live token, in list order; pending tokens are not written.
            ObjectLayerData layerData = new ObjectLayerData(LayerName, GameObject.RenderLayer);
            for(int i = 0; i < m_objects.Count; i++)
            {
                layerData.ObjectData.Add(m_objects[i].GetData());
            }
            return layerData;
        }

        public void LoadLayer(ObjectLayerData _layerData)
        {
            // The loaded tokens are queued, so on the next Update the last loaded one becomes
            // selected and starts dragging, even though the selection is cleared here.
            RemoveAllObjects();

            LayerName = _layerData.Name;

            for (int i = 0; i < _layerData.ObjectData.Count; i++)
            {
                AddNewObject(_layerData.ObjectData[i]);
            }

            m_selectedObject = null;
        }
    }
}
