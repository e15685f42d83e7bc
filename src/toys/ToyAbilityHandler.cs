/*
 * Serves as a base for toy effects that react to the player's attacks hitting enemies. Init
 * records the toy type and sets Active from whether that toy is equipped. It then creates an
 * EventListener subscribed to EnemyHit. Events pass through HandleEventPrivate, which drops them
 * while Active is false. HandleEvent then sends EnemyHit to HandleContactHits, which calls one
 * On…Hit hook chosen by the player attack type. The hooks do nothing here and are meant to be
 * overridden.
 */
using System;
using Dad;
using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.src.player.attack;

namespace DadQuest.src.toys
{
	public class ToyAbilityHandler
	{
		public ToyEnum ToyType;
		public bool Active;
		public object PlayerAttack { get; private set; }

		protected EventListener m_eventListener;

		public virtual void Init(ToyEnum _type)
		{
			// Active reflects the inventory only at this moment; later equipment changes are not
			// picked up here.
			Active = (Inventory.HasToyEquipped(_type) != null);
			ToyType = _type;

			// The listener is created here, so the subscribe and unsubscribe methods throw a
			// NullReferenceException if called before Init.
			m_eventListener = new EventListener(HandleEventPrivate);

			SubscribeToEvent(EventType.EnemyHit);
		}

		public virtual void Update(ToyData _toy)
		{
		}

		private void HandleEventPrivate(Dad.Event _event)
		{
			// Events that arrive while the toy is inactive are dropped, not queued.
			if(Active) {
				HandleEvent(_event as GameEvent);
			}
		}

		protected virtual void HandleEvent(GameEvent _event)
		{
			EventType type = _event.Type;

			switch(type) {
				case EventType.EnemyHit:
					HandleContactHits(_event as AttackHitEvent);
					break;
			}
		}

		private void HandleContactHits(AttackHitEvent _event)
		{
			// Hits from attacks that are not PlayerAttackInstance are ignored, and attack types
			// without a case call no hook.
			PlayerAttackInstance attackInstance = _event.HitInfo.Attack as PlayerAttackInstance;
			if(attackInstance != null) {
				switch(attackInstance.Type) {
					case PlayerAttackType.Melee:
						OnMeleeHit(_event.HitInfo, attackInstance);
						break;

					case PlayerAttackType.Throw:
						OnThrowHit(_event.HitInfo, attackInstance);
						break;

					case PlayerAttackType.Summon:
						OnSummonHit(_event.HitInfo, attackInstance);
						break;

					case PlayerAttackType.Familiar:
						OnFamiliarHit(_event.HitInfo, attackInstance);
						break;

					case PlayerAttackType.Special:
							OnSpecialHit(_event.HitInfo, attackInstance);
						break;
				}
			}
		}

		protected virtual void OnMeleeHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
		{

		}

		protected virtual void OnThrowHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
		{

		}

		protected virtual void OnSummonHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
		{

		}

		protected virtual void OnFamiliarHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
		{

		}

		protected virtual void OnSpecialHit(AttackHitInfo _hitInfo, PlayerAttackInstance _attackInstance)
		{

		}

		public void SubscribeToEvent(EventType _type)
		{
			m_eventListener.SubscribeToEvent(_type);
		}

		public void UnsubscribeFromEvent(EventType _type)
		{
			m_eventListener.UnsubscribeFromEvent(_type);
		}

		public void SubscribeToAllEvents()
		{
			m_eventListener.SubscribeToAll();
		}

		public void UnsubscribeFromAllEvents()
		{
			m_eventListener.UnsubscribeFromAll();
		}

		public ToyData EquippedToy()
		{
			// Returns the equipped toy's data, or null when it is not equipped, matching the check
			// in Init.
			return Inventory.HasToyEquipped(ToyType);
		}
	}
}
