/*
 * A physics-driven non-player character that wanders within a band around the point where it was
 * added, hops as it walks, and can be scripted to walk a set distance as a coroutine. A timer
 * calls WanderPivot to choose a direction. Each frame, Update turns that direction into velocity
 * through HandleWander, then stops any outward motion past the band's edges. Player attack events
 * pass through a short cooldown before knockback and the HandlePlayerAttack hook run. Subclasses
 * change the look, interaction and attack response through the virtual members; the base version
 * refuses interaction.
 */
using System;
using System.Collections;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Dad;
using Dad.components;

using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.player;
using DadQuest.src.player.attack;
using DadQuest.src.objects;

namespace DadQuest.src.npc
{
    public class NPC : InteractableObject
    {
        public NPCData Data { get { return m_data; } }
        public PhysicsBody Physics { get { return m_physics; } }

        /// <summary>
        /// Half-width of the wander band, measured along X from m_spawnPos.
        /// </summary>
        public float WanderRange = 64;
        public float WalkSpeed = 60;
        /// <summary>
        /// Walking and facing direction: -1 is left, 1 is right and 0 is standing; HandleWander
        /// multiplies it by WalkSpeed, so 0 stops horizontal motion.
        /// </summary>
        public int DirectionDef = 1;
        /// <summary>
        /// Passed to the wander timer in the constructor; changing it afterward does not retime
        /// that timer.
        /// </summary>
        public float WanderFrequency = 0.5f;
        public bool CanWander = true;
        public bool HittingEnabled = true;

        protected bool WasWandering = true;

        /// <summary>
        /// Vertical velocity that HandleWander sets on each hop; it is negative so the hop goes up
        /// against the positive-Y gravity.
        /// </summary>
        public float HopSpeed = -150;

        protected NPCData m_data;

        protected PhysicsBody m_physics;
        protected Timer m_walkTimer;

        /// <summary>
        /// When this and CanWander are both false, Update zeroes horizontal velocity every frame;
        /// InitState copies it from CanWander, and StopWander clears it.
        /// </summary>
        protected bool CanMove;

        protected Vector2 m_spawnPos;

        /// <summary>
        /// Cleared when a hit lands and set again by m_canHitTimer after 0.3, so attack events
        /// arriving in the meantime are ignored.
        /// </summary>
        protected bool m_canHit = true;
        Timer m_canHitTimer;

        public NPC()
            : base(null,"NPC")
        {
            // CreatePhysics hands m_hitbox to the body, so the hit box must already be set when
            // this call runs.
            CreatePhysics();

            // wander timer creation
            m_walkTimer = new Timer(WanderFrequency, true, new TimeOutEvent(WanderPivot), true);
            AddComponent(m_walkTimer);

            // Cooldown for m_canHit: HandleEvent resets this timer on each hit, and its timeout
            // calls EnableHitting.
            m_canHitTimer = new Timer(.3f, false, new TimeOutEvent(EnableHitting), false);
            AddComponent(m_canHitTimer);

            // Subscribing here is what lets player attacks reach HandleEvent.
            SubscribeToEvent(EventType.PlayerAttackEvent);
        }

        public override void PostInit()
        {
            base.PostInit();
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.NPC);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);

            // A state without tags is treated as having an empty tag list.
            string[] tags = (_tags ?? string.Empty).Split(',');

            // Tags are matched exactly, with no trimming: "-1,NoWander" turns the NPC left and
            // keeps it still, but " NoWander" with a leading space is ignored, as is any unknown
            // tag. When tags conflict, the last one wins.
            foreach(string tag in tags)
            {
                if(tag == "-1")
                {
                    DirectionDef = -1;
                    UpdateFacingDirection();
                }
                else
                if(tag == "Wander")
                {
                    CanWander = true;
                }
                else
                if (tag == "NoWander")
                {
                    CanWander = false;
                }
            }

            // An NPC tagged NoWander therefore has its horizontal speed zeroed every frame in
            // Update.
            CanMove = CanWander;
        }

        private void EnableHitting()
        {
            m_canHit = true;
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.NPC_Other_0), new Rectangle());
            m_sprite.CenterOrigin();
            return m_sprite;
        }

        protected override void CreateHitBox()
        {
            // The hit box covers the sprite's full rectangle, offset by -Origin so it is centered
            // like the sprite; Init resizes it once the real texture is known.
            m_hitbox = new HitBox(-m_sprite.Origin, m_sprite.Width, m_sprite.Height);
            AddComponent(m_hitbox);
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch(_gameEvent.Type)
            {
                // multiple attack types will use this same event so it should be fine, just need to cast to correct type.
                case EventType.PlayerAttackEvent:
                    {
                        // Cast to attack event
                        if(HittingEnabled && m_canHit && _gameEvent is AttackEvent)
                        {
                            AttackInstance attack = ((AttackEvent)_gameEvent).Attack;

                            // Check if the attack collider hits the npc
                            if(m_hitbox.CheckCollide(attack.Collider) != null)
                            {
                                // Hitting is blocked before knockback is applied, so further
                                // attack events are ignored until the cooldown timer fires.
                                m_canHit = false;
                                m_canHitTimer.ResetTime();

                                // Handle attack knockback
                                KnockBack.ApplyKnockBack(attack.KnockBack, attack.Collider, m_physics, new Vector2(0.5f, 1));
                                HandlePlayerAttack(attack);
                            }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Hook for subclasses, called once for each hit that lands, after knockback has been
        /// applied.
        /// </summary>
        protected virtual void HandlePlayerAttack(AttackInstance attack)
        {
        }

        protected virtual void CreatePhysics()
        {
            m_physics = new PhysicsBody(m_hitbox, "solid");
            // Gravity is positive Y, pulling the NPC down; this is why HopSpeed and
            // BounceAnimHeight-style upward values are negative.
            m_physics.Gravity = new Vector2(0, 1600);
            AddComponent(m_physics);
        }

        protected override void CreateInteraction()
        {
            // CanInteract is passed as the check and HandleInteraction as the action; in this
            // class both do nothing, for subclasses to override.
            m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, new InteractAction(HandleInteraction), 0), new InteractCheck(CanInteract));

            AddComponent(m_interact);
        }

        protected override void HandleInteraction()
        {
        }

        protected override bool CanInteract()
        {
            return false;
        }

        public override void Added()
        {
            base.Added();
            // The spawn point is taken when the NPC is added, not when it is constructed, so the
            // band is centered on where it was placed.
            m_spawnPos = Position;
        }

        private void WanderPivot()
        {
            // Example: with WanderRange 64 and a spawn at x=100, at x=170 only -1 or 0 can be
            // chosen, so the NPC heads back or stops; between 36 and 164 all three directions are
            // possible.
            if(CanWander == true)
            {
                // cant go right anymore (too far from spawn)
                if(Position.X >= m_spawnPos.X + WanderRange)
                {
                    DirectionDef = DadMath.Choose <int> (-1, 0);
                }
                else
                // cant go left anymore (too far from spawn)
                if (Position.X <= m_spawnPos.X - WanderRange)
                {
                    DirectionDef = DadMath.Choose<int>(0, 1);
                }
                else
                {
                    // can go right or left
                    DirectionDef = DadMath.Choose<int>(-1, 0, 1);
                }

                // Direction 0 leaves the current velocity alone here; HandleWander sets X to zero
                // on the next Update.
                if (DirectionDef != 0)
                {
                    m_physics.SetVelocity(new Vector2(DirectionDef * WalkSpeed, m_physics.Velocity.Y));
                }
            }

            // This runs even when the NPC is not wandering; a direction of 0 keeps its current
            // facing.
            UpdateFacingDirection();
        }

        public override void Update()
        {
            base.Update();

            if(CanWander)
            {
                HandleWander();
            }
            else
            {
                if(!CanMove)Physics.ZeroVelocityAxis(Axis2D.X);
            }

            // Runs every frame whether or not the NPC is wandering, so knockback or a scripted
            // walk beyond the band also halts when it is moving outward.
            KeepInWanderRange();
        }

        protected virtual void KeepInWanderRange()
        {
            // Only outward motion is stopped; an NPC outside the band can still move back toward
            // its spawn point.
            if (Position.X < m_spawnPos.X - WanderRange && m_physics.Velocity.X < 0)
            {
                m_physics.ZeroVelocityAxis(Axis2D.X);
            }
            else
            if (Position.X > m_spawnPos.X + WanderRange && m_physics.Velocity.X > 0)
            {
                m_physics.ZeroVelocityAxis(Axis2D.X);
            }
        }

        // for npc data based npcs
        public virtual void Init(NPCData _data)
        {
            m_data = _data;

            // Swaps in the data's texture, then resizes the sprite and hit box to it, keeping both
            // centered on the object.
            Texture2D texture = Assets.GetTexture2D(m_data.NPCSprite);
            m_sprite.SourceTexture = texture;
            m_sprite.SourceRect = texture.Bounds;
            m_sprite.CenterOrigin();


            m_hitbox.Offset = -m_sprite.Origin;

            m_hitbox.Width = m_sprite.Width;
            m_hitbox.Height = m_sprite.Height;
        }

        public void TurnTowardsPlayer()
        {
            Player player = PlayerManager.Player;
            if(player != null)
            {
                // Math.Sign gives 0 when the NPC is level with the player, which sets DirectionDef
                // to 0 but leaves the sprite's facing unchanged.
                int direction = Math.Sign(player.Position.X - Position.X);
                DirectionDef = direction;
            }

            UpdateFacingDirection();
        }

        public void TurnAwayFromPlayer()
        {
            Player player = PlayerManager.Player;
            if(player != null)
            {
                // The same as TurnTowardsPlayer with the sign negated, so being level with the
                // player also gives 0 here.
                int direction = -Math.Sign(player.Position.X - Position.X);
                DirectionDef = direction;
            }

            UpdateFacingDirection();
        }

        public void TurnTowardsObject(GameObject _target)
        {
            if(_target != null)
            {
                int direction = Math.Sign(_target.Position.X - Position.X);
                DirectionDef = direction;
            }

            UpdateFacingDirection();
        }

        /// <summary>
        /// Any DirectionDef other than 1 or -1 keeps the current flip.
        /// </summary>
        public void UpdateFacingDirection()
        {
            // flip to face right
            if(DirectionDef == 1)
            {
                m_sprite.Flippage = SpriteEffects.None;
            }
            else
            // flip to face left
            if(DirectionDef == -1)
            {
                m_sprite.Flippage = SpriteEffects.FlipHorizontally;
            }
        }

        // Wander By
        public IEnumerator WanderBy(float _walkSpeed, float _hopForce, float _distance)
        {
            // stop wandering
            CanWander = false;
            // HopSpeed and WalkSpeed are overwritten and keep these values after the walk ends.
            HopSpeed = _hopForce;
            DirectionDef = Math.Sign(_distance);
            UpdateFacingDirection();
            WalkSpeed = _walkSpeed;

            // The target is fixed from the starting position; for example, starting at x=200 with
            // distance -50, the NPC walks left until x reaches 150.
            float targetPosition = Position.X + _distance;

            // walk left by distance
            if(DirectionDef == -1)
            {
                // The walk also ends as soon as Scene is null.
                while (Position.X > targetPosition && Scene != null)
                {
                    // The direction is reapplied on each step, so anything that changed
                    // DirectionDef mid-walk is overridden.
                    HandleWanderByLookDirection(Math.Sign(_distance));
                    HandleWander();

                    yield return null;
                }
            }
            else // walk right
            {
                // A zero distance also takes this branch and exits at once, because Position.X is
                // never below itself.
                while (Position.X < targetPosition && Scene != null)
                {
                    HandleWanderByLookDirection(Math.Sign(_distance));
                    HandleWander();

                    yield return null;
                }
            }
            
            // Waits for the NPC to land, so a hop in progress finishes before X is zeroed and
            // WanderByComplete runs.
            while (!Physics.OnGround)
            {
                yield return null;
            }

            Physics.ZeroVelocityAxis(Axis2D.X);

            // Hook for subclasses; CanWander stays false after the walk.
            WanderByComplete();
        }

        protected virtual void HandleWander()
        {
            m_physics.SetVelocity(new Vector2(DirectionDef * WalkSpeed, m_physics.Velocity.Y));
            // Hops whenever the NPC is moving horizontally and its hit box, shifted one unit down,
            // meets something solid, so a walking NPC bounces along the ground.
            if(Math.Abs(m_physics.Velocity.X) > 0 && m_hitbox.Collide(Vector2.UnitY, "solid") != null)
            {
                m_physics.SetVelocityAxis(Axis2D.Y, HopSpeed);
            }
        }

        protected virtual void HandleWanderByLookDirection(int _directionDef)
        {
            DirectionDef = _directionDef;
            UpdateFacingDirection();
        }

        protected virtual void WanderByComplete()
        {
        }

        public void StopWander()
        {
            // Together with CanMove being false, this makes Update pin the NPC horizontally every
            // frame.
            CanWander = false;
            WasWandering = false;
            CanMove = false;
        }
    }
}
