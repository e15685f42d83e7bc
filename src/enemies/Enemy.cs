/*
 * Base behaviour shared by all enemies: components are built in the constructor, per-encounter
 * data is applied in Init, and player attacks are handled here. A player AttackEvent reaches
 * HandleEvent. HandlePlayerAttack then checks overlap and CanHit, fires the attack's own Hit
 * callbacks and an EnemyHit event, applies damage through Hurt and Damage, routes any effect
 * through Hit to the Hit, Stun or burn handling, and finally applies knockback. Health lives in
 * m_currentHealth and is copied into EnemyData every frame, so the stored record keeps damage
 * taken. Burning is a countdown: a repeating timer calls Burn until its tick counter runs out.
 */
using System;
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.enemies.states;
using DadQuest.src.events;
using DadQuest.src.hud;
using DadQuest.src.player;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.itemEffects;
using DadQuest.src.inventory;
using DadQuest.src.particles;
using DadQuest.src.objects;
using DadQuest.src.objects.pickups;
using DadQuest.src.levelgeneration;
using Newtonsoft.Json;
using System.Linq;
using DadQuest.Data;

namespace DadQuest.src.enemies
{
    public abstract class Enemy : DQGameObject
    {
        public delegate void EnemyEventHandler(Enemy _enemy);

        protected EnemyData m_enemyData;
        protected AnimatedSprite m_sprite;
        protected PhysicsBody m_physics;
        protected HitBox m_hitbox;
        protected StateMachine m_stateMachine;
        protected ParticleEmitter m_particleEmitter;
        protected EnemySpeakerComponent m_speaker;
        public EnemyTalkInfo TalkInfo;

        protected bool m_onGround;
        protected bool m_alive;
        protected float m_currentHealth;
        protected EnemyHealthBar m_healthBar;

        protected Player m_player;

        protected Timer m_hurtTimer;
        protected Timer m_burnTimer;
        protected Timer m_healthBarTimer;

        /// <summary>
        /// Ticks of burn damage still to apply. Zero or less means no burn is active, which
        /// HandleHitBurn requires before it starts a new one.
        /// </summary>
        protected int m_burnCounter;
        /// <summary>
        /// Seconds between burn ticks. HandleHitBurn divides the burn duration by this value to get
        /// the tick count.
        /// </summary>
        protected float m_burnFrequency = 0.5f;
        protected float m_burnDamage;

        /// <summary>
        /// Damage clears this and the 0.2 second hurt timer sets it again, which opens a short
        /// window in which CanHit rejects further hits.
        /// </summary>
        protected bool m_canHurt = true;

        public bool ExplosiveTag;

        public EnemyData EnemyData { get => m_enemyData; set => m_enemyData = value; }
        public AnimatedSprite Sprite => m_sprite;
        public PhysicsBody Physics => m_physics;
        public StateMachine StateMachine => m_stateMachine;
        public ParticleEmitter ParticleEmitter => m_particleEmitter;
        public HitBox HitBox => m_hitbox;
        public bool OnGround => m_onGround;
        public float Health => m_currentHealth;
        public Player Player => m_player;
        public bool Alive => m_alive;
        
        /// <summary>
        /// Damage sets this to the Dead state once health reaches zero or below.
        /// </summary>
        public EnemyState DefaultState;

        /// <summary>
        /// Per-axis multiplier on every knockback impulse; a zero component cancels the push on
        /// that axis.
        /// </summary>
        public Vector2 KnockBackScale = Vector2.One;

        public event EnemyEventHandler Killed;

        /// <summary>
        /// Shared by all enemies and loaded once, by the first constructor that runs.
        /// </summary>
        public static EnemySettings Settings;

        public Enemy(string _name = null)
            : base(_name, "Enemy")
        {
            // Settings must be loaded before the health bar timer below reads
            // HealthbarDisappearTime, so a failed load throws instead of continuing.
            if (Enemy.Settings == null)
            {
                Enemy.Settings = DadGame.LoadFromJSON<EnemySettings>("Content\\Assets\\json\\/enemies/settings/EnemySettings.JSON");

                if (Enemy.Settings == null)
                {
                    throw new System.Exception("Enemy General Settings failed to load");
                }
            }

            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Enemy);

            // Init components
            m_hitbox = new HitBox(0, 0, 32, 32);
            AddComponent(m_hitbox);

            m_physics = new PhysicsBody(m_hitbox, "solid");
            m_physics.Gravity = PhysicsBody.DefaultGravity;
            AddComponent(m_physics);

            m_stateMachine = new StateMachine();
            AddComponent(m_stateMachine);

            // One-shot timer: after 0.2 s it calls EnableHurting, which closes the invulnerability
            // window that Damage opens.
            m_hurtTimer = new Timer(0.2f, false, new TimeOutEvent(EnableHurting));
            AddComponent(m_hurtTimer);

            // Repeating burn tick. HandleHitBurn re-arms it, and Burn resets it once the tick
            // counter is used up.
            m_burnTimer = new Timer(0.25f, true, new TimeOutEvent(Burn));
            AddComponent(m_burnTimer);

            m_healthBarTimer = new Timer(Settings.HealthbarDisappearTime, false, new TimeOutEvent(HideHealthBar));
            AddComponent(m_healthBarTimer);

            m_particleEmitter = new ParticleEmitter();
            AddComponent(m_particleEmitter);
            // Called after the emitter is added, because DefineParticles creates pools on it.
            DefineParticles();

            // Init States
            m_stateMachine.AddState((int)EnemyStateName.Hit, new EnemyStateHit(this));
            // Every enemy registers the Hit, Stun and Dead states, because HandleHitNormal,
            // HandleHitStun, Damage and Die switch to them by id.
            m_stateMachine.AddState((int)EnemyStateName.Stun, new EnemyStateStun(this));
            m_stateMachine.AddState((int)EnemyStateName.Dead, new EnemyStateDead(this));

            AddComponent(new DadQuest.src.components.HudContextNode(Hud.HudElementType.Health, new HudOnScreenCheck()));
        }

        protected virtual void CreateSpeakerComponent()
        {

        }

        public void HideHealthBar()
        {
            m_healthBar.Visible = false;
        }

        public virtual void DefineParticles()
        {
            AnimatedParticleDefinition burn = new AnimatedParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Fire_Burn), new Point(64), new int[] { 0, 1, 2, 3 });

            m_particleEmitter.CreatePool("burn", burn);
        }

        /// <summary>
        /// Must run before the enemy is added to a scene, because Added, Update and Damage all use
        /// the health bar and EnemyData set here. In the tutorial region, health resumes from the
        /// stored CurrentHealth; elsewhere it starts at the full Health value.
        /// </summary>
        public virtual void Init(EnemyData _enemyData)
        {
            m_enemyData = _enemyData;
            m_healthBar = new EnemyHealthBar(this);
            m_currentHealth = (LevelManager.CurrentRegion.Region == RegionEnum.Tutorial ? _enemyData.CurrentHealth : _enemyData.Health);
            m_enemyData.CurrentHealth = m_currentHealth;
            m_alive = true;
            m_canHurt = true;
            m_healthBar.Visible = false;
        }

        public override void PostInit()
        {
            base.PostInit();

            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Enemy);

            if (m_healthBar != null)
                m_healthBar.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HUD);

            CreatePossibleConversations();
        }

        public override void Added()
        {
            base.Added();

            if (!(this is EnemySpawner))
            {
                // A record already marked dead removes this enemy at once and still fires an
                // EnemyKilledEvent with true as its third argument. It skips the health bar and
                // the attack subscription.
                if (!m_enemyData.Alive)
                {
                    if (Scene != null)
                    {
                        Scene.RemoveGameObject(this);
                    }

                    EventManager.FireEvent(new EnemyKilledEvent(EventType.EnemyKilled, this, true));
                    return;
                }

                Scene.AddGameObject(m_healthBar);

                SubscribeToEvent(EventType.PlayerAttackEvent);

                // Check if overlapping a solid if so, lift off 1 pixel
                if (m_physics.SolidLayer != null && m_physics.Collider != null)
                {
                    // Raises the enemy one pixel per pass until its collider no longer overlaps
                    // the solid layer. For example, 5 pixels of overlap takes 5 passes.
                    while (m_physics.Collider.Collide(m_physics.SolidLayer) != null)
                    {
                        Translate(0, -1);
                    }
                }
            }
        }

        public virtual void CreatePossibleConversations()
        {         
            // The dialogue asset is found by name: the enemy type's Name plus "Dialogue" must
            // match a JsonEnum member. If it does not, TalkInfo is left as it was.
            if (Enum.TryParse(m_enemyData.EnemyType.Name + "Dialogue", out JsonEnum _dialogueJson))
            {
                TalkInfo = (EnemyTalkInfo)JsonConvert.DeserializeObject(Assets.GetJSON(_dialogueJson), typeof(EnemyTalkInfo));
            }


            if (TalkInfo != null && TalkInfo.PossibleDialogue != null && TalkInfo.PossibleDialogue.Length > 0)
            {
                // One dialogue entry is picked at random per enemy, with RandomRange given 0 and
                // the array length as bounds.
                m_speaker = new EnemySpeakerComponent(TalkInfo.PossibleDialogue[DadMath.RandomRange(0, TalkInfo.PossibleDialogue.Length)]);
                AddComponent(m_speaker);
            }

        }

        public virtual void AnimationEnd(string _anim)
        {
            ((EnemyState)m_stateMachine.CurrentState).AnimationEnd(_anim);
        }

        /// <summary>
        /// An attack lands only outside the hurt window. Unless AlwaysHit is set, it also cannot
        /// land while the enemy is already in its Hit or Dead state.
        /// </summary>
        public virtual bool CanHit(AttackInstance _attack)
        {
            return m_canHurt &&
                (_attack.AlwaysHit || !((m_stateMachine.CurrentState is EnemyStateHit) || (m_stateMachine.CurrentState is EnemyStateDead)));
        }

        public EnemyState GetState(int _name)
        {
            return (EnemyState)m_stateMachine.GetState(_name);
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            if (_gameEvent is AttackEvent)
            {
                AttackEvent attackEvent = (AttackEvent)_gameEvent;
                HandlePlayerAttack(attackEvent.Attack);
            }
        }

        public void HandlePlayerAttack(AttackInstance _attack)
        {
            if (m_alive &&
                m_hitbox.CheckCollide(_attack.Collider) != null &&
                CanHit(_attack))
            {
                // Negative attack damage is clamped to 0, so such a hit still triggers the weaker
                // sound and the hit reaction but costs no health.
                int trueDamage = Math.Max(0, _attack.Damage);

                AttackHitInfo hitInfo = new AttackHitInfo
                {
                    Attack = _attack,
                    HitObject = this,
                    Damage = trueDamage,
                    Success = true
                };

                // The attack's own Hit listeners run before the EnemyHit event and before damage
                // is applied, so they see the health value from before this hit.
                _attack.TriggerHit(hitInfo);
                EventManager.FireEvent(new AttackHitEvent(EventType.EnemyHit, hitInfo));

                Hurt(trueDamage, _attack.Effect);



                // Knockback comes after Hurt has already chosen the new state.
                HandleKnockBack(_attack);
            }
        }

        public void HandleKnockBack(AttackInstance _attack)
        {
            if (_attack == null || _attack.KnockBack == null)
            {
                return;
            }

            // Absolute knockback ignores positions and applies its fixed velocity, scaled per
            // axis.
            if (_attack.KnockBack.Type == KnockBackType.Absolute)
            {
                KnockBackAbsolute knockBack = (KnockBackAbsolute)_attack.KnockBack;

                Physics.ApplyImpulse(Axis2D.X, knockBack.Velocity.X * KnockBackScale.X);
                Physics.ApplyImpulse(Axis2D.Y, knockBack.Velocity.Y * KnockBackScale.Y);
            }
            else if (_attack.KnockBack.Type == KnockBackType.Relative)
            {
                KnockBackRelative knockBack = (KnockBackRelative)_attack.KnockBack;

                // Pushes the enemy away from the attack's center; if both centers coincide the
                // direction stays zero and there is no push.
                Vector2 dir = m_hitbox.Bounds.Center.ToVector2() - _attack.Collider.Bounds.Center.ToVector2();
                // Example: an enemy centre at (100,50) and an attack centre at (90,50) give dir
                // (10,0), normalized to (1,0). The whole Speed then goes into X, times
                // KnockBackScale.X.
                if (dir != Vector2.Zero)
                    dir.Normalize();

                Physics.ApplyImpulse(Axis2D.X, dir.X * knockBack.Speed * KnockBackScale.X);
                Physics.ApplyImpulse(Axis2D.Y, dir.Y * knockBack.Speed * KnockBackScale.Y);
            }
        }


        private void HandleChildHitToyEffect()
        {
            for (int i = 0; i < Inventory.MyEquippedToys.Length; i++)
            {
                ToyData currentToy = Inventory.MyEquippedToys[i];
                if (currentToy != null && currentToy.RemainingUses > 0)
                {
                    ToyEnum toyEnum = currentToy.ToyType;

                    switch (toyEnum)
                    {
                        case ToyEnum.Toy_Explosive_Tag:
                            {
                                AddExplosiveTag(currentToy);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Spawns the tag effect from the ItemEffects pool at the enemy's position, initialised
        /// with this enemy and 2f, then spends one use of the toy.
        /// </summary>
        public void AddExplosiveTag(ToyData _toy)
        {
            PoolManager.Spawn<ItemEffectExplosiveTag>("ItemEffects", Position).Init(this, 2f);
            _toy.Use();
        }

        public override void Removed()
        {
            base.Removed();
            // The health bar is a separate scene object, so it has to be removed together with the
            // enemy.
            Scene.RemoveGameObject(m_healthBar);
        }
        

        public override void Update()
        {
            base.Update();

            // Keeps the health bar 12 pixels above the top of the sprite, measured from the sprite
            // centre by half its scaled height.
            if (Sprite != null)
                m_healthBar.Position = Sprite.WorldPos - (Vector2.UnitY * (m_sprite.ScaledHeight / 2f + 12f));

            // Copies health into EnemyData every frame so the stored record keeps damage taken.
            m_enemyData.CurrentHealth = m_currentHealth;

            // The enemy counts as grounded when a solid lies within one pixel below the hitbox.
            m_onGround = m_hitbox.Collide(Vector2.UnitY, "solid") != null;

            m_player = PlayerManager.Player;
        }


        public void HandlePassiveHitPlayer()
        {
        }

        /// <summary>
        /// Each timer tick deals the per-tick burn damage. It passes forceDeath, so a fatal tick
        /// goes straight to Dead, and turns pauseHurt off, so burning does not block attack hits.
        /// When health is already gone or the counter reaches zero, the timer is reset to 0.
        /// </summary>
        public virtual void Burn()
        {
            if (m_currentHealth > 0)
            {
                m_burnCounter--;

                Damage(m_burnDamage, true, false);

                EmitBurnEffect();
            }
            else
            {
                m_burnCounter = 0;
            }
            if (m_burnCounter <= 0)
            {
                m_burnTimer.ResetTime(0);
            }
        }

        public virtual void EmitBurnEffect()
        {
            AnimatedParticleInitInfo effect = new AnimatedParticleInitInfo(0.5f, 14, false, true);
            effect.SetPhysics(new Vector2(DadMath.RandomRange(-60, 60), -180), Vector2.Zero, 0, 0);
            m_particleEmitter.Emit("burn", Position, effect);
        }


        /// <summary>
        /// Returns the health lost, which equals _damage. For example, 10 health hit for 3 leaves 7
        /// and returns 3, while 0 damage returns 0, which Hurt treats as a non-damaging hit.
        /// Dropping to zero or below marks the enemy dead and makes Dead the default state, but
        /// only forceDeath switches state at once; Killed is raised only by Die.
        /// </summary>
        public float Damage(float _damage, bool _forceDeath = false, bool _pauseHurt = true)
        {
            float currentHealth = m_currentHealth;

            m_currentHealth -= _damage;
            // Only damage above zero opens the 0.2 s hurt window.
            if (_damage > 0 & _pauseHurt)
            {
                m_canHurt = false;
                m_hurtTimer.ResetTime();
            }

            if (m_currentHealth <= 0)
            {
                DefaultState = GetState((int)EnemyStateName.Dead);
                if (_forceDeath)
                {
                    m_stateMachine.GotoState((int)EnemyStateName.Dead);
                }
                m_alive = false;
            }

            m_healthBar.Visible = true;

            m_healthBarTimer.ResetTime(Enemy.Settings.HealthbarDisappearTime);

            // The Effects pool is created with 10 TextPopup objects the first time any enemy takes
            // damage.
            if (!PoolManager.CheckIfPoolExists("Effects"))
            {
                PoolManager.CreatePool("Effects").CreateObjectPool<TextPopup>(10);
            }

            PoolManager.Spawn<TextPopup>("Effects", Position).Init(_damage, m_healthBar.GetColor(this.EnemyData.Difficulty));


            return currentHealth - m_currentHealth;
        }

        /// <summary>
        /// Positive damage shakes the camera and plays a hit sound at 0.5 volume; zero damage plays
        /// the same sound choice at 0.3 only. The reaction in Hit follows in both cases.
        /// </summary>
        public void Hurt(float _health, AttackEffect _effect)
        {
            if (Damage(_health) > 0)
            {
                Scene.CameraControl.FireShake(new CameraShake(0.2f, new Vector2(3, 2)));
                Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_HitEnemy1, SfxEnum.CHILD_HitEnemy2, SfxEnum.CHILD_HitEnemy3), 0.5f);
            }
            else
            {
                Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_HitEnemy1, SfxEnum.CHILD_HitEnemy2, SfxEnum.CHILD_HitEnemy3), 0.3f);
            }

            Hit(_health, _effect);
        }

        /// <summary>
        /// A Stun or Burn effect replaces the normal Hit state change, and an effect of any other
        /// type changes no state. In every case the health bar is shown and its hide timer
        /// restarted.
        /// </summary>
        public void Hit(float _health, AttackEffect _effect)
        {
            if (_effect != null)
            {
                switch (_effect.Type)
                {
                    case AttackEffectType.Stun:
                        HandleHitStun((AttackEffectTimed)_effect);
                        break;
                    case AttackEffectType.Burn:
                        HandleHitBurn((AttackEffectTimed)_effect);
                        break;
                }
            }
            else
            {
                HandleHitNormal(_health);
            }

            m_healthBar.Visible = true;
            m_healthBarTimer.ResetTime(Enemy.Settings.HealthbarDisappearTime);

            SpeakOnHit();
        }

        protected virtual void SpeakOnHit()
        {
            if (TalkInfo != null && TalkInfo.PossibleDialogue != null && TalkInfo.ShouldTalk())
            {
                m_speaker.StartAnchoredConversation(new Vector2(0, -(Sprite.HalfHeight + m_healthBar.Size.Y * 3)), true, true);
            }
        }

        /// <summary>
        /// Unlike Damage, this forces the Dead state, sets the stored health to 0 and raises
        /// Killed.
        /// </summary>
        public virtual void Die()
        {
            m_alive = false;
            m_enemyData.CurrentHealth = 0;
            m_stateMachine.GotoState((int)EnemyStateName.Dead);
            Killed?.Invoke(this);
        }

        /// <summary>
        /// Replaces the enemy with an EnemyExplosion built from its data at the same position.
        /// Death tags are resolved only when the enemy was in a scene.
        /// </summary>
        public virtual void Explode()
        {
            if (Scene != null)
            {
                Scene.RemoveGameObject(this);
                Scene.AddGameObject(new EnemyExplosion(m_enemyData), Position);

                ResolveDeathTags();
            }
        }

        /// <summary>
        /// Tag-specific outcomes. The ToyBagGirl tag drops a pet rock pickup at the hitbox top, but
        /// only while the pet rock flag is unset. The SavedMeteorologist tag sets its flag.
        /// </summary>
        public virtual void ResolveDeathTags()
        {
            if (Tag == "ToyBagGirl" && !Flags.GetBool(FlagType.ObtainedPetRock))
            {
                if (!PoolManager.CheckIfPoolExists("PickUp"))
                {
                    PoolManager.CreatePool("PickUp");
                }


                PoolManager.Spawn<PickUpPetRock>("PickUp", new Vector2(Position.X, m_hitbox.Bounds.Top));
            }
            else if ((Tag == "SavedMeteorologist") && !Flags.GetBool(FlagType.SavedMeteorologist))
            {
                Flags.SetBool(FlagType.SavedMeteorologist, true);
            }
        }

        //####################################################################################
        //
        //                                  Hit & Die
        //
        //####################################################################################
        private void EnableHurting()
        {
            m_canHurt = true;
        }

        public virtual void HandleHitNormal(float _health)
        {
            m_stateMachine.GotoState((int)EnemyStateName.Hit);
        }

        /// <summary>
        /// The stun length is written into the single shared Stun state before entering it, so the
        /// latest stun's Time is the one used.
        /// </summary>
        public virtual void HandleHitStun(AttackEffectTimed _effect)
        {
            ((EnemyStateStun)GetState((int)EnemyStateName.Stun)).StunTime = _effect.Time;
            m_stateMachine.GotoState((int)EnemyStateName.Stun);
        }

        /// <summary>
        /// A new burn starts only on a living enemy with no burn running, and the return value says
        /// whether it started. The tick count is Time / 0.5, truncated, and BleedDamage is split
        /// evenly across the ticks. For example, Time 8 with 25 damage gives 16 ticks of 1.5625,
        /// and Time 3 with 15 damage gives 6 ticks of 2.5.
        /// </summary>
        public virtual bool HandleHitBurn(AttackEffectTimed _burn)
        {
            if (m_currentHealth > 0 && m_burnCounter <= 0)
            {
                m_burnCounter = (int)(_burn.Time / m_burnFrequency);
                m_burnDamage = _burn.BleedDamage / (float)m_burnCounter;

                m_burnTimer.ResetTime(m_burnFrequency);

                EmitBurnEffect();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both axes must be strictly inside the range. With range (100,50), an object 80 to the
        /// right and 60 up is out, because 60 is not below 50. A null object is never in range.
        /// </summary>
        public bool CheckInRange(GameObject _gameObject, Vector2 _range)
        {
            if (_gameObject != null)
            {
                Vector2 distance = _gameObject.Position - Position;
                if (Math.Abs(distance.X) < _range.X && Math.Abs(distance.Y) < _range.Y)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
