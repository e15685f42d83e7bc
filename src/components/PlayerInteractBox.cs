/*
 * Offers an Interaction to the player when the player asks to interact while overlapping this
 * collider. On each PlayerInteractEvent the box checks several things: it must be active, the
 * interaction must have a target, its object must be in a scene, it must overlap the player's hit
 * box and an optional InteractCheck must pass. If all hold, it queues the interaction on the
 * player, and PlayerInteractQueue later picks which queued action runs.
 */
using DadQuest.src.events;
using DadQuest.src.player;
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.components
{
	public class PlayerInteractBox : DQComponent
	{
		private Interaction m_interaction;
		private Collider m_collider;
		private InteractCheck m_interactCheck;
		public Collider Collider { get { return m_collider; } }
		public InteractCheck InteractCheck { get { return m_interactCheck; } }

		public PlayerInteractBox(Collider _collider, Interaction _interaction, InteractCheck _check = null): base()
		{
			m_interaction = _interaction;
			m_collider = _collider;
			m_interactCheck = _check;
			SubscribeToEvent(EventType.PlayerInteractEvent);
		}

		public void HandleEvents(Event _event)
		{

		}

		protected override void HandleEvent(GameEvent _gameEvent)
		{
			base.HandleEvent(_gameEvent);
            if (Active && _gameEvent.Type == EventType.PlayerInteractEvent)
            {
				PlayerInteractEvent e = (PlayerInteractEvent)_gameEvent;
				// An interaction with no target object, or a collider whose object has left its
				// scene, is never offered.
				if (m_interaction.InteractObject != null && m_collider.GameObject.Scene != null)
				{
					if (m_collider.CheckCollide(e.Player.HitBox) != null)
                    {
						// A null check delegate means no extra condition applies.
						if (m_interactCheck == null || m_interactCheck())
                        {
							e.Player.Interaction.AddInteraction(this.m_interaction);
						}
					}
				}
			}
        }

		public bool PlayerHover()
        {
			// True only while something on the "player" layer overlaps the box and the managed
			// player exists and is in a PlayerStateControlled state.
			return m_collider.Collide("player") != null && PlayerManager.Player != null && PlayerManager.Player.CurrentState is src.player.states.PlayerStateControlled;
        }

        public void SetCollider(Collider _collider)
        {
            m_collider = _collider;
        }
    }
}
