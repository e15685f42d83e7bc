// MenuStateMachine: a menu's current state (an int) and where each of its elements moves in each state.
using System.Collections.Generic;
using Dad;
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.components
{
    /// <summary>
    /// Holds a menu's state as an int (menus cast their own state enums to it). An element given a
    /// place for a state is tweened there from wherever it is when that state is entered; its
    /// position follows the tween while it runs.
    /// </summary>
    public class MenuStateMachine : Component
    {
        private class Place
        {
            public Vector2 Position;
            public float Duration;
            public EaseFunc Ease;
        }

        private int m_currentState;
        private readonly List<GameObject> m_elements = new List<GameObject>();
        private readonly Dictionary<GameObject, Dictionary<int, Place>> m_places = new Dictionary<GameObject, Dictionary<int, Place>>();
        private readonly Dictionary<GameObject, TweenInstance<Vector2>> m_currentTweens = new Dictionary<GameObject, TweenInstance<Vector2>>();

        public MenuStateMachine(int _startState)
        {
            m_currentState = _startState;
        }

        public int CurrentState
        {
            get { return m_currentState; }
        }

        /// <summary>Every object given a place in some state, in the order they were added.</summary>
        public IList<GameObject> Elements
        {
            get { return m_elements; }
        }

        /// <summary>
        /// Sets where the element goes when the state is entered, taking the given seconds
        /// (Tween.Instance.TweenTime if 0 or less). Giving a state again replaces its place.
        /// </summary>
        public void AddElement(GameObject _element, int _state, Vector2 _position, float _duration = 0f, EaseFunc _ease = null)
        {
            if (!m_places.ContainsKey(_element))
            {
                m_places.Add(_element, new Dictionary<int, Place>());
                m_elements.Add(_element);
            }
            m_places[_element][_state] = new Place
            {
                Position = _position,
                Duration = _duration > 0f ? _duration : Tween.Instance.TweenTime,
                Ease = _ease ?? Ease.QuadOut,
            };
        }

        /// <summary>
        /// Enters the state (again, if it is the current one) and starts moving every element that
        /// has a place in it.
        /// </summary>
        public void GoToState(int _state)
        {
            m_currentState = _state;

            foreach (GameObject element in m_elements)
            {
                Place place;
                if (!m_places[element].TryGetValue(_state, out place))
                    continue;

                GameObject moved = element;
                TweenInstance<Vector2> tween = new TweenInstance<Vector2>(element.Position, place.Position, place.Duration, place.Ease);
                // A tween replaced by a later state change runs out without moving the element.
                tween.OnUpdate = () =>
                {
                    if (m_currentTweens[moved] == tween)
                        moved.Position = tween.Value;
                };
                m_currentTweens[element] = tween;
                Tween.StartVector2(tween, 0f);
            }
        }

        /// <summary>The tween that last moved the element, or null if it has not been moved.</summary>
        public TweenInstance<Vector2> GetCurrentTween(GameObject _element)
        {
            TweenInstance<Vector2> tween;
            m_currentTweens.TryGetValue(_element, out tween);
            return tween;
        }
    }
}
