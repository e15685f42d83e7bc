/*
 * HUD row of ability markers built from ChildStats.Child.AllAbilities and drawn near the
 * bottom-right corner. The constructor builds the markers through Init, but they only enter the
 * scene when the display itself is Added. A ChildClassReset event rebuilds them and adds them
 * again. A ChildAbilityAdded event appends one marker and places it straight away. Each Update
 * recomputes the anchor from the ability count so the row stays right-aligned, moves every marker
 * into its 35-pixel slot, and sets each marker's fill to the child's current mana divided by that
 * ability's cost.
 */
#region using

using System.Collections.Generic;

using DadQuest.src.player.child;

using Dad;

using Microsoft.Xna.Framework;

using Events = DadQuest.src.events;

#endregion // using

namespace DadQuest.src.hud
{
    /// <summary>
    /// Child ability display
    /// </summary>
    public class PlayerChildAbilityDisplay : DQGameObject
    {
        #region Member Vars

        /// <summary></summary>
        private PlayerChild m_child;
        
        #endregion // Member Vars

        /// <summary>
        /// Visibility is passed on to every marker because markers are separate scene objects added
        /// through Scene.AddGameObject, not components of this display.
        /// </summary>
        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;

                for (int i = 0; i < m_markers.Count; i++)
                {
                    m_markers[i].Visible = value;
                }
            }
        }

        /// <summary>
        /// Markers in slot order; the marker at index i sits 35*i pixels right of the anchor, and
        /// Update pairs it with AllAbilities[i] for its mana fill.
        /// </summary>
        private List<ChildAbilityMarker> m_markers;

        public PlayerChildAbilityDisplay(PlayerChild _child)
            : base(null, null)
        {
            // Markers copy this layer when they are created, so it has to be set before Init runs
            // below.
            RenderLayer = -500;
            RenderSetting.Type = RenderSettingType.Target;

            m_child = _child;

            m_markers = new List<ChildAbilityMarker>();

            // Init needs m_markers and m_child assigned above; the markers it builds are not in
            // the scene yet, because Added puts them there.
            Init();
            
            // This is only a starting anchor; Update replaces it every frame with one based on the
            // ability count.
            m_position = new Vector2(Screen.Width - 320, Screen.Height - 56);

            SubscribeToEvent(Events.EventType.ChildAbilityAdded);
            SubscribeToEvent(Events.EventType.ChildClassReset);
        }

        protected override void HandleEvent(Events.GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            if (_gameEvent.Type == Events.EventType.ChildAbilityAdded)
            {
                var childAbilityEvent = (Events.ChildAbilityEvent)_gameEvent;

                AddAbilityMarker(childAbilityEvent.Ability);
            }
            else
            if (_gameEvent.Type == Events.EventType.ChildClassReset)
            {
                // Init removes the old markers from the scene and rebuilds one per ability, then
                // AddMarkersToScene places them, because nothing else adds the rebuilt markers.
                Init();
                AddMarkersToScene();
            }
        }

        /// <summary>
        /// Appends one marker and adds it to the scene at the next free slot; with two markers
        /// already present, the new one is third, at m_position plus 70 pixels on X.
        /// </summary>
        public void AddAbilityMarker(ChildAbilityData _ability)
        {
            var marker = new ChildAbilityMarker(
                Assets.GetTexture2D(_ability.Icon));

            marker.RenderLayer = this.RenderLayer;
            
            m_markers.Add(marker);

            Scene.AddGameObject(marker,
                m_position + (Vector2.UnitX * ((m_markers.Count - 1) * 35)));
        }

        /// <summary>
        /// The order matters: InitMarkers only appends, so without ClearMarkers first the row would
        /// hold the old markers and the new ones.
        /// </summary>
        public void Init()
        {
            ClearMarkers();
            InitMarkers();
        }

        private void InitMarkers()
        {
            // Builds one marker per ability, in the same order Update later uses to match markers
            // to mana costs.
            for (int i = 0; i < ChildStats.Child.AllAbilities.Count; ++i)
            {
                var marker = new ChildAbilityMarker(
                    Assets.GetTexture2D(ChildStats.GetAbility(ChildStats.Child.AllAbilities[i]).Icon));

                marker.RenderLayer = this.RenderLayer;
                
                m_markers.Add(marker);
            }
        }

        private void ClearMarkers()
        {
            for (int i = 0; i < m_markers.Count; ++i)
            {
                Scene.RemoveGameObject(m_markers[i]);
            }
            m_markers.Clear();
        }

        /// <summary>Puts the markers into this display's scene, one 35-pixel slot apart.</summary>
        private void AddMarkersToScene()
        {
            for (int i = 0; i < m_markers.Count; ++i)
            {
                Scene.AddGameObject(m_markers[i],
                    Position + (new Vector2(i * 35, 0)));
            }
        }

        /// <summary>
        /// Markers built in the constructor are placed into the scene here, once this display has a
        /// Scene to add them to.
        /// </summary>
        public override void Added()
        {
            base.Added();
            AddMarkersToScene();
        }

        public override void Update()
        {
            base.Update();

            if (m_child != null)
            {
                // The row width comes from the ability count: with 4 abilities, width is (4-1)*35
                // = 105, so the anchor is at Screen.Width-169 and the last marker ends up 64
                // pixels from the right edge.
                float width = (ChildStats.Child.AllAbilities.Count - 1) * 35;
                m_position = new Vector2(Screen.Width - width - 64, Screen.Height - 56);

                for (int i = 0; i < m_markers.Count; ++i)
                {
                    var marker = m_markers[i];

                    if (marker != null)
                    {
                        marker.Position = m_position + (Vector2.UnitX * (i * 35));

                        // Guards the AllAbilities lookup; a marker whose index has no matching
                        // ability is still positioned, but its mana fill is left unchanged.
                        if (i < ChildStats.Child.AllAbilities.Count)
                        {
                            float cost = ChildStats.GetAbility(ChildStats.Child.AllAbilities[i]).ManaCost;

                            // The fill is mana divided by cost, so 30 mana against a cost of 20
                            // gives 1.5; the value is passed on without clamping here.
                            marker.SetManaPercent(m_child.Mana / cost);
                        }
                    }
                }
            }
        }
    }
}
