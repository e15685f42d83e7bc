/*
 * Drives the heads-up display: it builds the HUD elements, records a closed position for each and
 * an open position for the exp bar, health display and gravel display, and adds them all to the
 * scene when the HUD itself is added. Whether those three panels are open comes from either the
 * AlwaysOpen mode or, in Contextual mode, from game events and from registered context nodes that
 * a 0.2-second timer re-checks against the player. Each frame, Update copies any running position
 * tween onto its panel and places the child locator on the screen edge pointing toward an
 * off-screen child.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.player;
using DadQuest.src.player.states;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace DadQuest.src.hud
{
    public partial class Hud : DQGameObject
    {
        /// <summary>
        /// Contextual is the zero value, so a new Hud starts in Contextual mode.
        /// </summary>
        public enum DisplayMode
        {
            Contextual,
            AlwaysOpen
        }

        public enum HudElementType
        {
            Health,
            Exp,
            Gravel,
            /// <summary>
            /// Num_Types is a count sentinel used as the loop bound over the real element types; it
            /// must stay last.
            /// </summary>
            Num_Types,
        }

        public static Hud Instance { get; private set; }

        private Padding m_screenPadding = new Padding(32, 32, 24, 24);

        private DisplayMode m_displayMode;

        private ChildExpBar m_expBar;
        private PlayerHealthDisplay m_healthDisplay;
        private GravelDisplay m_gravelDisplay;
        private ToyHudDisplay m_toyDisplay;

        /// <summary>
        /// Filled by AddHudElement for every element; its keys are the full element set used by
        /// Added and Visible.
        /// </summary>
        private Dictionary<GameObject, Vector2> m_hudElementClosePositions;
        /// <summary>
        /// Only the exp bar, health display and gravel display have entries; GetOpenPosition throws
        /// KeyNotFoundException for the others.
        /// </summary>
        private Dictionary<GameObject, Vector2> m_hudElementOpenPositions;

        private bool m_healthOpen = false;
        private Timer m_healthTimer;
        private TweenInstance<Vector2> m_healthPosTween;

        private bool m_expOpen = false;
        private Timer m_expBarTimer;
        private TweenInstance<Vector2> m_expPosTween;

        private bool m_gravelOpen = false;
        private Timer m_gravelTimer;
        private TweenInstance<Vector2> m_gravelTween;

        private ChildLocator m_childLocator;

        private Dictionary<HudElementType, List<HudContextNode>> m_contextNodes;
        private Dictionary<HudElementType, bool> m_contextStates;

        public Hud() : base("Hud", null)
        {
            Instance = this;

            m_contextNodes = new Dictionary<HudElementType, List<HudContextNode>>();
            m_contextStates = new Dictionary<HudElementType, bool>();

            // Pre-filling a false state for every type lets UpdateContextStates and SetDisplayMode
            // index m_contextStates without checking for missing keys.
            for (int i = 0; i < (int)HudElementType.Num_Types; i++)
            {
                m_contextStates.Add((HudElementType)i, false);
            }

            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HUD);

            m_hudElementClosePositions = new Dictionary<GameObject, Vector2>();
            m_hudElementOpenPositions = new Dictionary<GameObject, Vector2>();

            m_expBar = new ChildExpBar();
            m_expBar.Active = false;
            m_healthDisplay = new PlayerHealthDisplay();

            // Closed at y = -64 so the bar sits above the top edge; the open position keeps the
            // same x and drops to the top padding.
            this.AddHudElement(m_expBar, new Vector2(Screen.Width - 137 - m_screenPadding.Right, -64));
            m_hudElementOpenPositions.Add(m_expBar, new Vector2(Screen.Width - 137 - m_screenPadding.Right, m_screenPadding.Top));

            // Closed at -Size.Y, which puts the display exactly one height above the screen.
            this.AddHudElement(m_healthDisplay, new Vector2(m_screenPadding.Left, -m_healthDisplay.Size.Y));
            m_hudElementOpenPositions.Add(m_healthDisplay, new Vector2(m_screenPadding.Left, m_screenPadding.Top));

            this.AddHudElement(new FrameRateDisplay(), new Vector2(m_screenPadding.Left, Screen.Height - m_screenPadding.Bottom - 36));

            m_gravelDisplay = new GravelDisplay();
            // The open position is computed first because the closed position on the next line
            // reuses its Y; it sits 32 pixels below the bottom of the open health display.
            m_hudElementOpenPositions.Add(m_gravelDisplay, new Vector2(m_screenPadding.Left + (m_gravelDisplay.Size.X / 4), m_hudElementOpenPositions[m_healthDisplay].Y + m_healthDisplay.Size.Y + 32));
            // Closed at -Size.X, just past the left edge, so the display slides in horizontally.
            this.AddHudElement(m_gravelDisplay, new Vector2(-m_gravelDisplay.Size.X, m_hudElementOpenPositions[m_gravelDisplay].Y));

            m_toyDisplay = new ToyHudDisplay();
            this.AddHudElement(m_toyDisplay, new Vector2(m_screenPadding.Right + 20, Screen.Height - m_screenPadding.Bottom - 20));

            this.SubscribeToEvent(EventType.PlayerDangerStatusChanged);
            this.SubscribeToEvent(EventType.ChildExpAdded);
            this.SubscribeToEvent(EventType.ChildClassReset);
            this.SubscribeToEvent(EventType.ChildLevelUpComplete);
            this.SubscribeToEvent(EventType.GravelAdded);
            this.SubscribeToEvent(EventType.HealthAdded);

            m_healthTimer = new Timer(1.1f, false, new TimeOutEvent(HideHealthBar), false);
            this.AddComponent(m_healthTimer);

            m_expBarTimer = new Timer(1.1f, false, new TimeOutEvent(HideExpBar), false);
            this.AddComponent(m_expBarTimer);

            m_gravelTimer = new Timer(1.1f, false, new TimeOutEvent(HideGravel), false);
            this.AddComponent(m_gravelTimer);

            m_childLocator = new ChildLocator();
            // Registered with a closed position only so that Added puts it in the scene; Update
            // moves it and sets its visibility.
            AddHudElement(m_childLocator, Vector2.Zero);

            // Re-evaluates the context nodes periodically rather than every frame.
            Timer contextCheckTimer = new Timer(.2f, true, new TimeOutEvent(this.UpdateContextStates), true);
            AddComponent(contextCheckTimer);
        }

        /// <summary>
        /// Groups nodes by their ElementType and creates each list on first use; the same node can
        /// be added twice.
        /// </summary>
        public void AddContextNode(HudContextNode _node)
        {
            if (!m_contextNodes.ContainsKey(_node.ElementType))
            {
                m_contextNodes.Add(_node.ElementType, new List<HudContextNode>());
            }

            m_contextNodes[_node.ElementType].Add(_node);
        }

        public override void Added()
        {
            base.Added();

            // Only elements registered before this point reach the scene, and each gets the HUD
            // render layer in place of the -1000 set in AddHudElement.
            foreach (GameObject elem in m_hudElementClosePositions.Keys)
            {
                elem.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HUD);
                this.Scene.AddGameObject(elem, m_hudElementClosePositions[elem]);
            }

            // Restores the mode saved by SetDisplayMode; Contextual needs no call because it is
            // already the starting mode.
            if (Flags.GetBool(FlagType.HudOpen))
            {
                SetDisplayMode(DisplayMode.AlwaysOpen);
            }
        }

        internal Vector2 GetOpenPosition(GameObject _gameObject)
        {
            return m_hudElementOpenPositions[_gameObject];
        }

        internal Vector2 GetClosedPosition(GameObject _gameObject)
        {
            return m_hudElementClosePositions[_gameObject];
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;

                foreach (GameObject elem in m_hudElementClosePositions.Keys)
                {
                    // The child locator is skipped because Update sets its visibility from the
                    // child's position.
                    if (elem != m_childLocator)
                    {
                        elem.Visible = value;
                    }
                }
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            // In Contextual mode these events open the matching panel, passing true as the second
            // argument, which context-driven calls pass as false.
            if (this.m_displayMode == DisplayMode.Contextual)
            {
                if (_gameEvent.Type == EventType.ChildExpAdded)
                {
                    if (!m_expOpen)
                    {
                        SetExpBarOpen(true, true);
                    }
                }
                else if (_gameEvent.Type == EventType.GravelAdded)
                {
                    if (!m_gravelOpen)
                    {
                        SetGravelDisplayOpen(true, true);
                    }
                }
                else if (_gameEvent.Type == EventType.HealthAdded)
                {
                    if (!m_healthOpen)
                    {
                        SetHealthDisplayOpen(true, true);
                    }
                }
            }

            // Runs in both modes, so the portrait is reset even when the bar is always open.
            if(_gameEvent.Type == EventType.ChildClassReset || _gameEvent.Type == EventType.ChildLevelUpComplete)
            {
                m_expBar.ResetPortrait();
            }
        }

        private void ExpOpenEnd(object sender, EventArgs e)
        {
            m_expBar.Active = true;
        }

        private void HealthPosTweenEnd(object sender, EventArgs e)
        {
            // Once cleared, Update stops writing the tween's value to the health display's
            // position.
            m_healthPosTween = null;
        }

        private void UpdateContextStates()
        {
            GameObject player = PlayerManager.Player;

            for (int i = 0; i < (int)HudElementType.Num_Types; i++)
            {
                HudElementType elementType = (HudElementType)i;

                bool currentState = m_contextStates[elementType];
                // An element with no registered nodes counts as out of context.
                bool newState = false;
                if (m_contextNodes.ContainsKey(elementType))
                {
                    List<HudContextNode> nodes = m_contextNodes[elementType];
                    List<HudContextNode> deadNodes = new List<HudContextNode>();
                    for (int j = 0; j < nodes.Count; j++)
                    {
                        HudContextNode node = nodes[j];

                        // A node whose GameObject is null is collected for removal; a live node
                        // that fails its Check is skipped without removal.
                        if (node.GameObject != null)
                        {
                            if (!node.Check.Check(player, node.GameObject))
                            {
                                continue;
                            }

                            newState = true;
                            // The first passing node settles the state, so dead nodes after it
                            // stay in the list until a later pass reaches them.
                            break;
                        }

                        deadNodes.Add(node);
                    }

                    for (int j = 0; j < deadNodes.Count; j++)
                    {
                        m_contextNodes[elementType].Remove(deadNodes[j]);
                    }
                }

                // The state is stored even if ContextChanged then ignores it, so an ignored change
                // is not raised again until the state flips back.
                m_contextStates[elementType] = newState;

                if (currentState != newState)
                {
                    this.ContextChanged(elementType, newState);
                }
            }
        }

        public override void Update()
        {
            base.Update();
            if (m_healthPosTween != null)
            {
                m_healthDisplay.Position = m_healthPosTween.Value;
            }

            if (m_expPosTween != null)
            {
                m_expBar.Position = m_expPosTween.Value;
            }

            if (m_gravelTween != null)
            {
                m_gravelDisplay.Position = m_gravelTween.Value;
            }

            if (m_childLocator != null)
            {
                Rectangle screenRect = new Rectangle(0, 0, Screen.Width, Screen.Height);

                // The locator shows only when the HUD is visible and a player under control has a
                // child that it is not holding and that is off screen.
                if (this.Visible && PlayerManager.Player != null && PlayerManager.Player.CurrentState is PlayerStateControlled &&
                    PlayerManager.Player.Child != null && !PlayerManager.Player.HoldingChild && !PlayerManager.Player.Child.OnScreen())
                {
                    Vector2 childPos = PlayerManager.Player.Child.GetScreenPosition();

                    m_childLocator.Visible = true;

                    Vector2 startPos = Screen.Dimensions / 2;

                    // The segment runs from the child to the screen centre, so its crossing with
                    // the screen rectangle is the edge point nearest the child along that line.
                    LineSegment line = new LineSegment(childPos, startPos);

                    Vector2? intersect = line.IntersectsRectangle(screenRect);

                    if (intersect != null)
                    {
                        // Start - End points from the centre toward the child; on a 1280x720
                        // screen with the child at (2000, 360) dir is (1, 0), the crossing is
                        // (1280, 360), the locator goes to (1232, 360) and the back sprite's
                        // rotation is 0.
                        Vector2 dir = line.Start - line.End;
                        dir.Normalize();

                        m_childLocator.Position = intersect.Value - dir * 48;

                        m_childLocator.BackSprite.Rotation = (float)Math.Atan2((double)dir.Y, (double)dir.X);
                        m_childLocator.ChildSprite.Rotation = PlayerManager.Player.Child.Sprite.Rotation;
                        m_childLocator.ChildSprite.Flippage = PlayerManager.Player.Child.Sprite.Flippage;
                    }
                }
                else
                {
                    m_childLocator.Visible = false;
                }
            }

            if (this.Visible)
            {
                if (GameInput.GetInput(GameInput.SpecialInput.HudToggle))
                {
                    // The toggle flips between the two modes, and SetDisplayMode saves the choice
                    // to the HudOpen flag.
                    SetDisplayMode(m_displayMode == DisplayMode.AlwaysOpen ? DisplayMode.Contextual : DisplayMode.AlwaysOpen);
                }
            }

            // The displayed gravel count is re-read from the stats every frame.
            m_gravelDisplay.Gravel = DadStats.Dad.Gravel;
        }

        private void ContextChanged(HudElementType contextKey, bool newState)
        {
            if (contextKey == HudElementType.Health)
            {
                // Health only follows a context change while m_healthTimer's CurrentTime is zero;
                // otherwise the change is dropped for health.
                if (m_healthTimer.CurrentTime == 0)
                {
                    SetHealthDisplayOpen(newState, false);
                }
            }
            else if (contextKey == HudElementType.Gravel)
            {
                SetGravelDisplayOpen(newState, false);
            }
            else if (contextKey == HudElementType.Exp)
            {
                SetExpBarOpen(newState, false);
            }
        }

        public void SetDisplayMode(DisplayMode _displayMode)
        {
            // Repeating the current mode does nothing, so the flag is not rewritten.
            if (m_displayMode == _displayMode)
            {
                return;
            }

            m_displayMode = _displayMode;

            if (m_displayMode == DisplayMode.AlwaysOpen)
            {
                SetHealthDisplayOpen(true, false);
                SetExpBarOpen(true, false);
                SetGravelDisplayOpen(true, false);
                Flags.SetBool(FlagType.HudOpen, true);
            }
            else
            {
                // Re-checks the context nodes first so the panels match the current context
                // instead of states up to 0.2 seconds old.
                UpdateContextStates();
                SetHealthDisplayOpen(m_contextStates[HudElementType.Health], false);
                SetExpBarOpen(m_contextStates[HudElementType.Exp], false);
                SetGravelDisplayOpen(m_contextStates[HudElementType.Gravel], false);
                Flags.SetBool(FlagType.HudOpen, false);
            }
        }

        /// <summary>
        /// Dictionary.Add throws if the same element is registered twice; the element starts at its
        /// closed position.
        /// </summary>
        public void AddHudElement(GameObject _hudElement, Vector2 _position)
        {
            m_hudElementClosePositions.Add(_hudElement, _position);

            _hudElement.Position = _position;
            _hudElement.RenderLayer = -1000;
            _hudElement.RenderSetting.Type = RenderSettingType.Hack;
        }
    }
}
