/*
 * Routes level editor input. Commands that arrive as events run on a shared CommandStack, and
 * Ctrl+Z and Ctrl+Y undo and redo them. Each frame the manager finds which registered UIElement
 * lies under the mouse. Elements register through LEUIElementAdded events or direct RegisterUI
 * calls. On a click, the hit with the lowest RenderLayer becomes the single focused element and
 * receives the click. The hovered and focused elements also decide whether the LECameraInput added
 * in Start may pan and zoom.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.components;
using DadQuest.src.events;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor
{
    public class LEInputManager : DQComponent
    {
        /// <summary>
        /// Shared with whoever constructed this component and exposed through CommandStack, so
        /// other code can run commands on the same undo history.
        /// </summary>
        private CommandStack m_commandStack;
        /// <summary>
        /// Candidates for hit testing, kept in registration order; that order breaks ties between
        /// equal RenderLayers in GetMouseOverElement.
        /// </summary>
        private List<UIElement> m_uiElements;

        /// <summary>
        /// Last element chosen by DetermineFocus, or null after a click that hit nothing.
        /// </summary>
        private UIElement m_currentFocus;

        /// <summary>
        /// Stays null when Start finds no camera, even after the main-camera fallback.
        /// </summary>
        private LECameraInput m_cameraInput;

        public CommandStack CommandStack { get { return m_commandStack; } }

        public LEInputManager(CommandStack _commandStack)
        {
            m_commandStack = _commandStack;
            m_uiElements = new List<UIElement>();

            // Both subscriptions deliver their events through HandleEvent below.
            SubscribeToEvent(EventType.Command);
            SubscribeToEvent(EventType.LEUIElementAdded);
        }

        public override void Start()
        {
            base.Start();

            // In this engine a null camera means the scene's main camera.
            if (GameObject.RenderSetting.Camera == null)
            {
                GameObject.RenderSetting.Camera = GameObject.Scene.MainCamera;
            }

            if (GameObject.RenderSetting.Camera != null)
            {
                // The camera input is added as a sibling component on this GameObject and is given
                // the camera plus half the screen size.
                m_cameraInput = new LECameraInput(GameObject.RenderSetting.Camera, Screen.Dimensions * 0.5f);
                GameObject.AddComponent(m_cameraInput);
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            // Any CommandEvent runs through the stack, so commands fired from anywhere in the
            // editor join the undo history.
            if (_gameEvent is CommandEvent)
            {
                m_commandStack.Execute(((CommandEvent)_gameEvent).Command);
            }

            switch (_gameEvent.Type)
            {
                case EventType.LEUIElementAdded:
                    RegisterUI(((UIElementEvent)_gameEvent).UIElement);
                    break;
            }
        }

        public void RegisterUI(UIElement uiElement)
        {
            // Duplicate registrations are ignored, so an element announced twice is still tested
            // once.
            if (!m_uiElements.Contains(uiElement))
            {
                m_uiElements.Add(uiElement);
            }
        }


        public override void Update()
        {
            base.Update();

            // Either Control key works, with Z for undo and Y for redo.
            if (Input.Keyboard.Check(Keys.LeftControl) || Input.Keyboard.Check(Keys.RightControl))
            {
                if (Input.Keyboard.Pressed(Keys.Z))
                {
                    m_commandStack.Undo();
                }

                if (Input.Keyboard.Pressed(Keys.Y))
                {
                    m_commandStack.Redo();
                }
            }

            // Focus changes only on a click, so between clicks the focused element and PanEnabled
            // keep their last values.
            if (Input.Mouse.LeftClicked || Input.Mouse.RightClicked)
            {
                UIElement focus = DetermineFocus();
                if (focus != null)
                {
                    // If both buttons report a click in one frame, the focused element gets both
                    // calls, left first.
                    if (Input.Mouse.LeftClicked)
                        focus.LeftClicked();
                    if (Input.Mouse.RightClicked)
                        focus.RightClicked();

                    // Panning stays on only if the clicked element renders in world space through
                    // the camera this input drives; a null camera counts as the scene's main
                    // camera. Clicking a screen-space window therefore turns panning off until a
                    // click lands on world content or on empty space.
                    m_cameraInput.PanEnabled = (focus.GameObject.RenderSetting.Camera ?? focus.GameObject.Scene.MainCamera) == m_cameraInput.Camera && focus.GameObject.RenderSetting.IsWorld;
                }
                else
                {
                    m_cameraInput.PanEnabled = true;
                }
            }

            // Unlike focus, zoom is decided again every frame from whatever the mouse is over,
            // using the same camera and world-space test.
            UIElement uiChoice = GetMouseOverElement();

            if (uiChoice != null)
            {
                m_cameraInput.ZoomEnabled = (uiChoice.GameObject.RenderSetting.Camera ?? uiChoice.GameObject.Scene.MainCamera) == m_cameraInput.Camera && uiChoice.GameObject.RenderSetting.IsWorld;
            }
            else
            {
                m_cameraInput.ZoomEnabled = true;
            }
        }

        private UIElement GetMouseOverElement()
        {
            List<UIElement> overList = new List<UIElement>();

            // An element qualifies only if its GameObject is visible, active and in a scene, the
            // screen mouse lies inside its viewport bounds, the mouse in that object's world
            // coordinates passes PointInside, and CanReceiveInput is true.
            foreach (UIElement uiChoice in m_uiElements)
            {
                if (uiChoice.GameObject != null && uiChoice.GameObject.Visible && uiChoice.GameObject.Active && uiChoice.GameObject.Scene != null)
                {
                    Rectangle view = uiChoice.GameObject.RenderSetting.Viewport.Bounds;

                    if (view.Contains(Input.Mouse.Position.ToPoint()))
                    {
                        var mousePos = Input.Mouse.GetWorldPosition(uiChoice.GameObject).ToPoint();

                        if (uiChoice.PointInside(mousePos) && uiChoice.CanReceiveInput)
                        {
                            // Insertion sort by ascending RenderLayer: the new element goes before
                            // the first entry whose layer is equal or higher. With A (layer 5)
                            // listed, B (layer 5) is inserted at 0, giving [B, A], so among equal
                            // layers the element registered later wins.
                            int insertIndex = overList.Count;

                            for (int i = 0; i < overList.Count; i++)
                            {
                                if (overList[i].GameObject.RenderLayer >= uiChoice.GameObject.RenderLayer)
                                {
                                    insertIndex = i;
                                    break;
                                }
                            }

                            overList.Insert(insertIndex, uiChoice);
                        }
                    }
                }
            }

            if (overList.Count > 0)
            {
                // Index 0 holds the lowest RenderLayer among the hits.
                return overList[0];
            }

            return null;
        }

        private UIElement DetermineFocus()
        {
            UIElement checkFocus = GetMouseOverElement();

            if (checkFocus != null)
            {
                m_currentFocus = checkFocus;
                // Focus is exclusive: every registered element has InFocus set, and only the new
                // focus gets true.
                foreach (UIElement ui in m_uiElements)
                {
                    ui.InFocus = ui == m_currentFocus;
                }
            }
            else
            {
                // A click on empty space clears focus from every element.
                m_currentFocus = null;
                for (int i = 0; i < m_uiElements.Count; i++)
                {
                    m_uiElements[i].InFocus = false;
                }
            }

            return m_currentFocus;
        }
    }
}
