/*
 * Controls the child that the player carries, throws and calls back, as a HoldableObject driven by
 * a state machine that starts in Idle. Each Update checks the hitbox for ground and water contact
 * and applies friction and upward force. It refills Mana while the child is held or charging.
 * While a charge state is active, it unlocks the child's ThrowAbilities in order and switches into
 * each one's charge state. Throw passes control to the current charge state, emits a streak
 * particle and takes the chosen ability's mana cost. A ChildClassReset event reloads the sprite
 * texture.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using DadQuest.src.components;
using DadQuest.src.player;
using DadQuest.src.events;
using DadQuest.src.player.child.states;
using DadQuest.src.objects;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.hud;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.Data;

namespace DadQuest.src.player.child
{
    public class PlayerChild : HoldableObject
    {
        private Player m_player;
        private PlayerChildAbilityDisplay m_intellDisplay;
        private bool m_onGround;
        private bool m_inGround;
        private bool m_inWater;
        private PlayerChildStateMachine m_stateMachine;
        public PlayerChildStateMachine StateMachine { get { return m_stateMachine; } }
        public Player Player { get { return m_player; } }
        private ParticleEmitter m_particleEmitter;
        public ParticleEmitter ParticleEmitter { get { return m_particleEmitter; } }
        /// <summary>
        /// Rises by the elapsed time while the child is held or charging, capped at GetMaxMana, and
        /// Throw subtracts the chosen ability's ManaCost.
        /// </summary>
        public float Mana;
        /// <summary>
        /// Seconds spent in a charge state while TrueForm holds; it is set back to 0 on any frame
        /// outside that.
        /// </summary>
        public float ChargeTime;
        /// <summary>
        /// A 1-based index into ThrowAbilities for the chosen ability; 0 means none is chosen, and
        /// Throw then takes no mana.
        /// </summary>
        public int ChargeIndex;
        /// <summary>
        /// Counts how many ThrowAbilities, taken in list order, have been unlocked during the
        /// current charge.
        /// </summary>
        private int m_totalCharged;
        /// <summary>
        /// Set once the melee input cycles the choice; after that, newly unlocked abilities no
        /// longer change state by themselves.
        /// </summary>
        private bool m_manualChargeSelect;
        /// <summary>
        /// When false, charging builds no ChargeTime, and Idle neither hops nor switches to
        /// Returning.
        /// </summary>
        public bool TrueForm = true;

       

        /// <summary>
        /// The sprite is sized to the child's texture. The 24x24 hitbox is offset by -12 on each
        /// axis, so it is centred on the position, and it collides with the "solid" layer.
        /// </summary>
        public PlayerChild(Player _player)
            : base(new AnimatedSprite(ChildStats.Child.GetTexture(), (UInt32)ChildStats.Child.GetTexture().Width, (UInt32)ChildStats.Child.GetTexture().Height), new HitBox(new Vector2(-12, -12), new Vector2(24, 24)), "solid")
        {
           
            m_player = _player;
            Name = "playerChild";
            CollisionTag = "playerChild";
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.PlayerChild);

            // The idle and summoning states overwrite this gravity later.
            m_physicsBody.Gravity = new Vector2(0, 3000);
            m_physicsBody.BounceFactor = Vector2.One * ChildStats.Child.MoveStats.BounceFactor;

            m_sprite.CenterOrigin();

            SubscribeToEvent(src.events.EventType.ChildLevelUp);
            SubscribeToEvent(src.events.EventType.ChildClassReset);

            // The machine must be assigned before any state is built, because the PlayerChildState
            // constructor reads StateMachine from the child and would otherwise store null.
            m_stateMachine = new PlayerChildStateMachine(this);
            AddComponent(m_stateMachine);

            m_stateMachine.AddState(PlayerChildStateName.Held, new PlayerChildStateHeld(this, PlayerChildStateName.Held));
            m_stateMachine.AddState(PlayerChildStateName.Idle, new PlayerChildStateIdle(this));
            m_stateMachine.AddState(PlayerChildStateName.Returning, new PlayerChildStateReturning(this));
            m_stateMachine.AddState(PlayerChildStateName.DefaultThrow, new PlayerChildStateDefaultThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.DefaultThrowCharge, new PlayerChildStateDefaultThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.Summoning, new PlayerChildStateSummoning(this));
            m_stateMachine.AddState(PlayerChildStateName.FakeSummoning, new PlayerChildStateFakeSummoning(this));
            m_stateMachine.AddState(PlayerChildStateName.FollowingOther, new PlayerChildStateFollowingOther(this));
            m_stateMachine.AddState(PlayerChildStateName.HeldOther, new PlayerChildStateHeldOther(this, PlayerChildStateName.HeldOther));
            m_stateMachine.AddState(PlayerChildStateName.PowerThrow, new PlayerChildStatePowerThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.PowerThrowCharge, new PlayerChildStatePowerThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.StunGrenadeThrow, new PlayerChildStateStunThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.StunGrenadeCharge, new PlayerChildStateStunCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.PiercingThrowCharge, new PlayerChildStatePiercingThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.PiercingThrow, new PlayerChildStatePiercingThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.VortexThrowCharge, new PlayerChildStateVortexThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.VortexThrow, new PlayerChildStateVortexThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.FireThrowCharge, new PlayerChildStateFireThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.FireThrow, new PlayerChildStateFireThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.ShankThrowCharge, new PlayerChildStateShankThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.ShankThrow, new PlayerChildStateShankThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.BirdThrowCharge, new PlayerChildStateBirdThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.BirdThrow, new PlayerChildStateBirdThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.ToadThrowCharge, new PlayerChildStateToadThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.ToadThrow, new PlayerChildStateToadThrow(this));
            m_stateMachine.AddState(PlayerChildStateName.BeastThrowCharge, new PlayerChildStateBeastThrowCharge(this));
            m_stateMachine.AddState(PlayerChildStateName.BeastThrow, new PlayerChildStateBeastThrow(this));

            // Idle is the state the child starts in.
            m_stateMachine.GotoState(PlayerChildStateName.Idle);

            m_particleEmitter = new ParticleEmitter();
            AddComponent(m_particleEmitter);
            DefineParticles();

            // Removing the sprite and adding it again places it behind the particle emitter among
            // the components.
            RemoveComponent(m_sprite);
            AddComponent(m_sprite);

            m_intellDisplay = new PlayerChildAbilityDisplay(this);
            
            // The pool is created only once, so later children reuse it.
            if (!PoolManager.CheckIfPoolExists("PlayerChild")) 
	        {
                PoolManager.CreatePool("PlayerChild");
	        }

            // Impact sounds are hooked to collisions on each axis.
            m_physicsBody.CollidedX += HitGroundX;
            m_physicsBody.CollidedY += HitGroundY;

            // Set after the base constructor has built the timer; Released copies it in, so the
            // 0.18 s delay applies from the first release.
            m_pickupDelay = 0.18f;
        }

        private void HitGroundX(Collision _collision, Vector2 _hitVelocity)
        {
            // Only hits faster than 240 on this axis play a random impact sound at volume 0.3. A
            // speed of -300 passes through Abs, while 200 does not.
            if (Math.Abs(_hitVelocity.X) > 240.0f) {
                Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_Impact1, SfxEnum.CHILD_Impact2, SfxEnum.CHILD_Impact3), 0.3f);
            }
        }

        private void HitGroundY(Collision _collision, Vector2 _hitVelocity)
        {
            if (Math.Abs(_hitVelocity.Y) > 240.0f)
            {
                Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_Impact1, SfxEnum.CHILD_Impact2, SfxEnum.CHILD_Impact3), 0.3f);
            }
        }
        private void DefineParticles()
        {
            // The ghost particle copies the sprite's texture, rect and origin as they are when the
            // constructor calls this.
            ParticleDefinition child = new ParticleDefinition(m_sprite.SourceTexture, m_sprite.SourceRect, m_sprite.Origin);
            m_particleEmitter.CreatePool("childGhost", child);

            AnimatedParticleDefinition electric = new AnimatedParticleDefinition(
                Assets.GetTexture2D(TextureEnum.Particle_Electric),
                new Point(42, 42), new int[] { 0, 1, 2, 3 });
            m_particleEmitter.CreatePool("electric", electric);

            AnimatedParticleDefinition fireBurst = new AnimatedParticleDefinition(
                Assets.GetTexture2D(TextureEnum.Particle_Fire_Burst),
                new Point(96, 96), new int[] { 0, 1, 2, 3, 4, 5 });
            m_particleEmitter.CreatePool("fireBurst", fireBurst);

            ParticleDefinition aura = new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_ExpOrb));
            m_particleEmitter.CreatePool("aura", aura, 10);

            ParticleDefinition ring = new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Ring_48x48));
            m_particleEmitter.CreatePool("ring", ring, 10);

            ParticleDefinition throwStreak = new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Throw_Streak));
            m_particleEmitter.CreatePool("throwStreak", throwStreak, 1);
        }

        internal void ResetSprite()
        {
            m_sprite.CenterOrigin();
            m_sprite.Scale = Vector2.One;
        }

        /// <summary>
        /// Only ChildClassReset is handled here; other events get only the base handling.
        /// </summary>
        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch(_gameEvent.Type)
            {
                case src.events.EventType.ChildClassReset: UpdateImage(); break;
            }
        }

        public PlayerChildState CurrentState
        {
            get { return m_stateMachine.CurrentState; }
        }

        /// <summary>
        /// Uses GetTexture with no level argument.
        /// </summary>
        public void UpdateImage()
        {
            SetImage(ChildStats.Child.GetTexture());
        }

        /// <summary>
        /// The source rect covers the whole texture, and the origin is centred again so that a
        /// texture of another size still draws centred on the position.
        /// </summary>
        public void SetImage(Texture2D _tex)
        {
            m_sprite.SourceTexture = _tex;
            m_sprite.SourceRect = new Rectangle(0, 0, _tex.Width, _tex.Height);
            m_sprite.CenterOrigin();
        }

        /// <summary>
        /// The looks the level-up menu shows: Idle is the child as it is now, Transform1 the look
        /// of the transform level before the current one and Transform2 the current one.
        /// </summary>
        public enum ChildImage
        {
            Idle,
            Transform1,
            Transform2
        }

        /// <summary>
        /// Only Transform1 steps back a level: at TransformLevel 3, Transform1 shows the level 2
        /// texture, while Idle and Transform2 both show level 3.
        /// </summary>
        public void SetImage(ChildImage _image)
        {
            int level = ChildStats.Child.TransformLevel;
            if (_image == ChildImage.Transform1)
            {
                level -= 1;
            }
            SetImage(ChildStats.Child.GetTexture(level));
        }

        public void SetSprite(ChildImage _image)
        {
            SetImage(_image);
        }

        /// <summary>
        /// Shows the child's image for the given transform level (1 is the first).
        /// </summary>
        public void SetSprite(int _transformLevel)
        {
            SetImage(ChildStats.Child.GetTexture(_transformLevel));
        }

        public Rectangle SrcRect { get { return m_sprite.SourceRect; } }

        public Texture2D SprTexture { get { return m_sprite.SourceTexture; } }

        /// <summary>
        /// The sprite's scale, the same on both axes.
        /// </summary>
        public float TransformScale
        {
            get { return m_sprite.Scale.X; }
            set { m_sprite.Scale = new Vector2(value); }
        }

        /// <summary>
        /// Expects the scene to hold a Hud under the name "Hud". The ability display is registered
        /// there at offset zero and also added to the scene as a game object.
        /// </summary>
        public override void Added()
        {
            base.Added();
            ((Hud)Scene.GetInstance("Hud")).AddHudElement(m_intellDisplay, Vector2.Zero);
            Scene.AddGameObject(m_intellDisplay);
        }

        /// <summary>
        /// The base call stops physics and blocks pickup before the Held state is entered.
        /// </summary>
        public override void PickedUp(ObjectHolder _holder)
        {
            base.PickedUp(_holder);

            m_stateMachine.GotoState(PlayerChildStateName.Held);
        }

        /// <summary>
        /// The current state must be a PlayerChildStateControlled and also be Returning, Bouncing,
        /// Falling or Idle, or be a thrown state whose ThrowTime is over 0.15 s. For example, a
        /// throw 0.1 s in does not allow a summon yet.
        /// </summary>
        public bool CanStartSummon()
        {
            return  CurrentState is PlayerChildStateControlled &&
                (CurrentState.Name == PlayerChildStateName.Returning ||
                CurrentState.Name == PlayerChildStateName.Bouncing ||
                CurrentState.Name == PlayerChildStateName.Falling ||
                CurrentState.Name == PlayerChildStateName.Idle ||
                (CurrentState is PlayerChildStateThrown &&
                ((PlayerChildStateThrown)CurrentState).ThrowTime > 0.15f));
        }

        public void StartSummon(bool _force = false)
        {
            // With _force set, the CanStartSummon check is skipped.
            if (_force || CanStartSummon())
                m_stateMachine.GotoState(PlayerChildStateName.Summoning);
        }

        public void StopSummon()
        {
        }

        public State GetState(PlayerChildStateName name)
        {
            // The state machine looks up states by the enum's integer value.
            return m_stateMachine.GetState((Int32)name);
        }

        public void GoToState(PlayerChildStateName stateName)
        {
            m_stateMachine.GotoState(stateName);
        }

        public override void Update()
        {
            base.Update();

            // m_inGround means the hitbox overlaps a solid where it stands. m_onGround checks one
            // unit lower, which tells whether the child is resting on something.
            m_inGround = m_hitBox.Collide("solid") != null;
            m_onGround = m_hitBox.Collide(Vector2.UnitY, "solid") != null;

            if (m_onGround)
            {
                m_physicsBody.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            }

            // In water, X friction is a fifth of ground friction, and Y friction of 500 applies
            // only while the child sinks. The upward force of 3000 matches the gravity set in the
            // constructor.
            m_inWater = m_hitBox.Collide("water") != null;
            if (m_inWater)
            {
                m_physicsBody.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction * 0.2f);
                if (m_physicsBody.Velocity.Y > 0)
                    m_physicsBody.ApplyFriction(Axis2D.Y, 500.0f);
                m_physicsBody.ApplyForce(Axis2D.Y, 0 - 3000.0f);
            }

            if (CurrentState is PlayerChildStateHeld || CurrentState is PlayerChildStateThrowCharge)
            {
                // Mana grows by one per second and is clamped, so it never goes past the maximum.
                Mana = Math.Min(Mana + Time.DeltaTime, ChildStats.Child.GetMaxMana());
            }

            if (CurrentState is PlayerChildStateThrowCharge && TrueForm)
            {
                ChargeTime += Time.DeltaTime;

                // At most one ability unlocks per frame, in list order. ChargeTime is never reset
                // during the charge, so each ChargeTime threshold counts from the start of the
                // charge. For example, with charge times 0.5 and 1.0 and enough mana, the first
                // unlocks at 0.5 s and the second at 1.0 s.
                if (m_totalCharged < ChildStats.Child.ThrowAbilities.Count)
                {
                    ChildAbilityData ability = ChildStats.GetAbility(ChildStats.Child.ThrowAbilities[m_totalCharged]);

                    if (Mana >= ability.ManaCost && ChargeTime >= ability.ChargeTime)
                    {
                        m_totalCharged++;
                        if (!m_manualChargeSelect)
                        {
                            ChargeIndex++;
                            GoToState(ability.ChildChargeState);
                        }
                    }
                }

                // With two or more unlocked, melee cycles ChargeIndex through 1 to m_totalCharged
                // and wraps: with 3 unlocked, index 3 goes back to 1. The minus one turns it into
                // a list index.
                if (m_player.PlayerInput.MeleePressed && m_totalCharged > 1)
                {
                    m_manualChargeSelect = true;
                    if (ChargeIndex < m_totalCharged)
                        ChargeIndex++;
                    else
                        ChargeIndex = 1;
                    ChildAbilityData ability = ChildStats.GetAbility(ChildStats.Child.ThrowAbilities[ChargeIndex-1]);
                    GoToState(ability.ChildChargeState);
                }
            }
            else
            {
                // Any frame outside a TrueForm charge clears all charge progress.
                ChargeTime = 0;
                ChargeIndex = 0;
                m_totalCharged = 0;
                m_manualChargeSelect = false;
            }


        }

        public void Throw()
        {
            // The pickup timer restarts first, so the child cannot be grabbed again at once.
            ResetPickupTime();
            if (CurrentState is PlayerChildStateThrowCharge)
            {


                ((PlayerChildStateThrowCharge)CurrentState).Throw();

                ParticleInitInfo info = new ParticleInitInfo(0.1f);
                info.SetScaleTween(new Vector2(0.5f, 0.4f), new Vector2(2.0f, 0.2f), 0.1f, Ease.Linear);
                // The streak's velocity is read after the state's Throw has run. It is half the
                // body's velocity, and it is angled along the player's look direction.
                info.SetPhysics(
                    m_physicsBody.Velocity * 0.5f,
                    Vector2.Zero,
                    (float)Math.Atan2(Player.PlayerInput.LookDirection.Y, Player.PlayerInput.LookDirection.X), 0);
                info.StartColor = new Color(Color.White, 100);
                m_particleEmitter.Emit("throwStreak", this.Position, info);

               
                // With no ability chosen, ChargeIndex is 0 and no mana is taken.
                if (ChargeIndex > 0)
                {
                    Mana -= ChildStats.GetAbility(ChildStats.Child.ThrowAbilities[ChargeIndex - 1]).ManaCost;
                }
            }
            else
                GoToState(PlayerChildStateName.Idle);
        }

        /// <summary>
        /// Acts on PlayerManager.Player.Child rather than on this instance, and copies only the
        /// texture and source rect, leaving the origin unchanged.
        /// </summary>
        public void SetSprite(Sprite _sprite)
        {
            PlayerChild child = PlayerManager.Player.Child;
            if (child != null)
            {
                child.Sprite.SourceTexture = _sprite.SourceTexture;
                child.Sprite.SourceRect = _sprite.SourceRect;
            }
        }
    }
}
