/*
 * Defines a destructible scene object that loses health when attacks hit it, gets knocked back,
 * and releases the pooled objects it carries when it breaks. The constructor adds a physics body
 * and a 0.2 s hurt timer, reads starting health from SetHealth, and subscribes to player and enemy
 * attack events. Each AttackEvent flows through HandleEvent to HandleAttack, Hurt, the knockback
 * and Hit. Objects passed as connections to InitState are pooled away in PostInit and come back at
 * this object's position when Destroy runs. Update refreshes the on-ground flag every frame.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.player.attack;
using Newtonsoft.Json;
using Dad;
using DadQuest.src.events;

namespace DadQuest.src.objects
{
    public abstract class BreakableObject : InteractableObject
    {
        /// <summary>
        /// Starts at SetHealth's value, is lowered only by Hurt, and is clamped to zero once it
        /// reaches or passes zero.
        /// </summary>
        protected int m_health;                     // the durability of this object
        /// <summary>
        /// Turned false by every landed hit and back to true only by ResetHittable. While it is
        /// false, HandleAttack ignores incoming attacks.
        /// </summary>
        protected bool m_canHit = true;
        protected Collider m_breakableHitBox;       // "knock back hitbox"
        protected PhysicsBody m_physicsBody;      // for knockback, this object counts as solid
        protected Timer m_hurtTimer;                // i-frame timer
        protected bool m_onGround;
        /// <summary>
        /// Built from the InitState connections. It stays null when no connections were given, and
        /// every loop over it checks for that.
        /// </summary>
        protected List<GameObject> m_heldObjects;   // any children of this object, that are carried and spawn when destroyed. Poolobjects
        protected bool m_destroyed;
        public Vector2 KnockBackScale = Vector2.One;

        /// <summary>
        /// Called from the base constructor, so it runs before a derived constructor's body and
        /// must not rely on fields that body assigns.
        /// </summary>
        protected abstract int SetHealth();
        protected abstract Collider CreateCollider();

        public bool CanHit { get { return m_canHit; } }



        //*============
        // CONSTRUCTOR
        //*============
        public BreakableObject() : base(null, "Breakable")
        {
            // create the physics body so that it has some knock back and weight

            m_physicsBody = new PhysicsBody(m_hitbox, "solid");
            // The body wraps m_hitbox, so CreateHitBox must have assigned it before this point.
            AddComponent(m_physicsBody);

            // create the i-frame timer

            m_hurtTimer = new Timer(0.2f, false, ResetHittable);
            AddComponent(m_hurtTimer);

            m_health = SetHealth();

            // With both subscriptions, player attacks and enemy attacks can both break this
            // object.
            SubscribeToEvent(events.EventType.PlayerAttackEvent);
            SubscribeToEvent(events.EventType.EnemyAttack);
        }

        protected override void CreateHitBox()
        {
            // CreateCollider must return a HitBox, or this cast throws InvalidCastException.
            m_hitbox = (HitBox)CreateCollider();
            AddComponent(m_hitbox);

            // create a hit box slightly bigger, for detecting attacks that grazes the edge

            m_breakableHitBox = new HitBox(m_hitbox.Offset - Vector2.One, m_hitbox.Size + (Vector2.One * 2));
            // The graze box is one unit larger on every side. For example, a 32x32 box at offset
            // (-16,-16) becomes 34x34 at (-17,-17).
            m_breakableHitBox.CollisionLayer = "Breakable";
            AddComponent(m_breakableHitBox);
        }

        protected override void CreateInteraction()
        {

        }

        protected override void HandleInteraction()
        {

        }

        protected override bool CanInteract()
        {
            return Active;
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);

            // With no connections m_heldObjects stays null, while an empty array still gives an
            // empty, non-null list.
            if (_connections != null)
            {
                m_heldObjects = new List<GameObject>(_connections.Length);
                m_heldObjects.AddRange(_connections);
            }

        }

        public override void PostInit()
        {
            base.PostInit();

            if(m_heldObjects != null)
            {
                // Each held object is pulled into the Objects pool and parked here until
                // SpawnHeldObjects re-adds it to the scene.
                for(int i = 0; i < m_heldObjects.Count; i++)
                {
                    PoolManager.Despawn("Objects", m_heldObjects[i]);
                    m_heldObjects[i].Position = Position;
                }
            }
        }

        protected virtual void SpawnHeldObjects()
        {
            if(m_heldObjects != null)
            {
                for (int i = 0; i < m_heldObjects.Count; i++)
                {
                    // Position is read at break time, so held objects appear where this object
                    // ends up, not where it started.
                    m_heldObjects[i].Position = Position; 
                    Scene.AddGameObject(m_heldObjects[i]);
                }
            }
        }

        //*============
        // I FRAMES
        //*============
        private void ResetHittable()
        {
            // Called by m_hurtTimer 0.2 s after a hit that did not destroy the object.
            m_canHit = true;
        }

        //*============
        // ATTACKS
        //*============
        private void HandleAttack(AttackInstance _attack)
        {
            // check if this attack hits
            if (m_hitbox.CheckCollide(_attack.Collider) != null && CanHit)
            {
                // get the damage dealt

                int _damage = Math.Max(0, _attack.Damage);

                // hurt this object

                Hurt(_damage);

                // apply the knock back

                KnockBack.ApplyKnockBack(_attack.KnockBack, _attack.Collider, m_physicsBody, KnockBackScale);

                // create any visuals

                Hit(_attack);
            }
        }

        /// <summary>
        /// Runs after Hurt and the knockback, including on the hit that destroyed the object. The
        /// base version does nothing.
        /// </summary>
        protected virtual void Hit(AttackInstance _attack)
        {

        }

        /// <summary>
        /// Releases the held objects and sets m_destroyed. It does not remove this object from the
        /// scene itself.
        /// </summary>
        public virtual void Destroy()
        {
            // spawn any objects

            SpawnHeldObjects();

            m_destroyed = true;
        }

        private void Hurt(int _damage)
        {
            // Cleared before the health check, so a destroying hit also leaves m_canHit false. The
            // timer is not restarted on that path.
            m_canHit = false;
            // HandleAttack clamps damage to at least zero, so health never rises. For example,
            // health 3 hit for 5 drops to -2, is clamped to 0, and Destroy runs.
            m_health -= _damage;


            if (m_health <= 0)
            {
                m_health = 0;
                Destroy();
            }

            // start the invincibility timer

            else
            {
                // Restarting the timer opens the 0.2 s window in which attacks are ignored.
                m_hurtTimer.ResetTime();
            }
        }

        //*============
        // EVENTS
        //*============
        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            // Every AttackEvent of either subscribed type gets here. HandleAttack then drops those
            // whose collider misses m_hitbox.
            if (_gameEvent is AttackEvent)
            {

                AttackEvent _attackEvent = (AttackEvent)_gameEvent;

                HandleAttack(_attackEvent.Attack);
            }
        }

        //*============
        // UPDATE
        //*============
        public override void Update()
        {
            // After the base update, m_onGround is recomputed by testing the hitbox shifted one
            // unit down against solid colliders.
            base.Update();

            // check if we're on the ground

            m_onGround = m_hitbox.Collide(Vector2.UnitY, "solid") != null;
        }
    }
}
