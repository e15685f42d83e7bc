/*
 * A base class for menus drawn relative to the camera. Their state machine runs Closed, Opening,
 * Open, Closing. Subclasses fill m_menuElements with child objects and their offsets from the
 * menu, call SetOpenPosition while the menu is still at its closed spot, and add the children with
 * AddMenuElementsToScene. Each frame that the menu is not Open, Update keeps the children inactive
 * and pinned to Position plus their offset, so they follow the menu as it moves. It moves Opening
 * to Open, and Closing to Closed, once the state machine's tween for the menu itself completes.
 */
using System;
using System.Collections.Generic;
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
    public class HudMenu : DQGameObject
    {
        /// <summary>
        /// Each key is a child object and its value is that child's offset from the menu's
        /// Position; every placement computes Position + offset.
        /// </summary>
        protected Dictionary<GameObject, Vector2> m_menuElements;
        protected MenuStateMachine m_menuControl;


        public HudMenu(string _name = null, string _tag = null) : base(_name, _tag)
        {
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HudMenu);
            RenderSetting.Type = RenderSettingType.RelativeToCamera;

            // The menu always starts Closed, so Open() is needed before anything shows.
            m_menuControl = new MenuStateMachine((int)MenuState.Closed);
            AddComponent(m_menuControl);

            m_menuElements = new Dictionary<GameObject, Vector2>();
        }

        protected void AddMenuElement(GameObject _menuElement)
        {
            //Instantiate with a lower layer
            _menuElement.RenderLayer = RenderLayer - 1;
            _menuElement.RenderSetting.Type = RenderSettingType.RelativeToCamera;

            // The element must already be a key in m_menuElements, because its offset is read
            // here; otherwise the dictionary lookup throws.
            Scene.AddGameObject(_menuElement, Position + m_menuElements[_menuElement]);
        }

        protected virtual void AddMenuElementsToScene()
        {
            foreach(GameObject gameObject in m_menuElements.Keys)
            {
                AddMenuElement(gameObject);

                // Gives each element one update on the same frame it enters the scene.
                gameObject.Update();
            }
        }

        /// <summary>
        /// Sets where the menu slides to while opening; while closing it slides back to where it
        /// stands now, its closed position. Call it while the menu is closed.
        /// </summary>
        protected void SetOpenPosition(Vector2 _position)
        {
            m_menuControl.AddElement(this, (int)MenuState.Opening, _position);
            m_menuControl.AddElement(this, (int)MenuState.Closing, Position);
        }

        public MenuState GetMenuState()
        {
            return (MenuState)m_menuControl.CurrentState;
        }
        public virtual void GoToState(MenuState _state)
        {
            m_menuControl.GoToState((int)_state);

            // Reaching Open is the only point where the base class turns the children back on,
            // placing each one at its offset from the menu's final position.
            if (_state == MenuState.Open)
            {
                foreach(GameObject gameObject in m_menuElements.Keys)
                {
                    gameObject.Active = true;
                    gameObject.Position = Position + m_menuElements[gameObject];
                }
            }
        }

        public virtual void Open()
        {
            GoToState(MenuState.Opening);
        }

        public virtual void Close()
        {
            GoToState(MenuState.Closing);
        }

        public override void Update()
        {
            base.Update();
            
            // Before Open, the children stay inactive but still track the moving menu, so they
            // already sit in place when they are switched on.
            if(GetMenuState() != MenuState.Open)
            {
                foreach (GameObject gameObject in m_menuElements.Keys)
                {
                    gameObject.Active = false;
                    gameObject.Position = Position + m_menuElements[gameObject];
                }
            }

            // These checks run after base.Update, so they see the tween after this frame's step.
            // Only one of the two can match in a frame, because Closing and Opening are distinct
            // states.
            if (GetMenuState() == MenuState.Closing && m_menuControl.GetCurrentTween(this).Complete)
            {
                GoToState(MenuState.Closed);
            }
            if (GetMenuState() == MenuState.Opening && m_menuControl.GetCurrentTween(this).Complete)
            {
                GoToState(MenuState.Open);
            }
        }
    }
}
