using System;
using DadQuest.src.events;
using Dad;

namespace DadQuest.src.objects
{
	/// <summary>
	/// Base de Button
	/// </summary>
	public abstract class ButtonBase : InteractableObject
	{
		private ButtonBaseData m_data;
        protected bool m_state;
          
        private bool m_initState;

		protected bool m_used;
		
		public ButtonBaseData Data
		{
			get { return m_data; }
			set { m_data = value; }
		}

		public bool State
		{
			get { return m_state; }
		}
		
		public ButtonBase( string _name = null, string _tag = null ) : base( _name, _tag )
		{
			
		}

		public void Init( ButtonBaseData _data )
		{
			m_data = _data;

			if( m_data != null )
			{
				// Saved state and use are restored only after the first Init, and never for
				// buttons tagged "toggle", which always restart at their initial state.
				if( !m_data.FirstInit && (Tag == null || Tag.ToLower() != "toggle"))
				{
					m_state = m_data.State;
					m_used = m_data.Used;
				}
				else
				{
					m_data.State = m_initState;
					m_state = m_initState;

					m_data.Used = m_used;
					m_used = false;
				}

				// From here on, later scene loads restore the saved values.
				m_data.FirstInit = false;
			}
			else
			{
				m_state = m_initState;
			}

			ButtonStateInit( m_state );
		}

		/// <summary>
		/// Inicializa el botón en caso de la carga de una escena
		/// </summary>
		/// <param name="_state">El estado con el que inicializar</param>
		protected virtual void ButtonStateInit( bool _state ) {}

		public override void InitState( string _stateName,
		                                string _tags = null,
		                                DQGameObject[] _connections = null )
		{
			base.InitState( _stateName, _tags, _connections );

			// Any state name other than "ON" starts the button off.
			if( _stateName == "ON" ) m_initState = true;
			else if( _stateName == "OFF" ) m_initState = false;
			else
			{
				// Sólo se puede inicializar activado o desactivado
				m_initState = false;
			}

			// Init compares this tag, case-insensitively, against "toggle".
			Tag = _tags;
		}
		
		public virtual void ToggleState( bool _persistent = true )
		{
			m_state = !m_state;

			// With _persistent false, the change lives only in this instance. When it is true,
			// m_data must be set.
			if( _persistent ) m_data.State = m_state;

			m_used = true;

			if( _persistent ) m_data.Used = m_used;

			EventManager.FireEvent( new ButtonEvent( EventType.ButtonEvent, m_state, this ) );
		}

		/// <summary>
		/// Establece el estado que se especifica
		/// </summary>
		/// <param name="_state">El nuevo estado del botón</param>
		public void SetState( bool _state, bool _persistent = true )
		{
			m_state = _state;

			if( _persistent ) m_data.State = m_state;

			m_used = true;

			if( _persistent ) m_data.Used = m_used;

			// The event fires on every call, even when the state does not change.
			EventManager.FireEvent( new ButtonEvent( EventType.ButtonEvent, m_state, this ) );
		}

		protected override Boolean CanInteract()
		{
			// Inactive buttons cannot be used.
			return Active;
		}
	}
}
