/*
 * A flying boss enemy driven by a state machine. The constructor loads the shared move stats once
 * and builds the sprite, hitbox and animations. It turns gravity off, registers the fly, shoot,
 * produce, help, absorb-child, transform, special-death, dead, hit and stun states, and starts in
 * fly. It then sets up the particle pools, the shot pool and two timers. ResetShootDelay clears
 * canShoot, and m_shootDelayTimer sets it again through EnableShooting. CanHit turns aside
 * ordinary hits in part of the state range and sends a thrown child into the absorb state, while
 * Update moves the fight into the transform state once health drops to a third.
 */
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using DadQuest.src.player.attack;
using DadQuest.src.player.child;
using DadQuest.src.objects;
using DadQuest.src.enemies.enemies.badeggchild;
using DadQuest.src.enemies.bosses.badegg.states;
using DadQuest.src.player;
using DadQuest.src.player.states;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.enemies.bosses.badegg
{
    public class EnemyBadEgg : Enemy
    {

        public Vector2 StartPosition;
        /// <summary>
        /// Shared by every instance and loaded by the first constructor; the shoot timer reads its
        /// AttackDelay.
        /// </summary>
        public static EnemyBadEggStats MoveStats;

        private Timer m_shootDelayTimer;

        /// <summary>
        /// Grows by the elapsed seconds on every Update and never wraps.
        /// </summary>
        public float OrbitAngleOffset;

        private List<EnemyBadEggChild> m_children;
        public List<EnemyBadEggChild> Children { get { return m_children; } }

        /// <summary>
        /// Latch so the transform state is entered only once, however long health stays low.
        /// </summary>
        private bool m_endFight = false;

        /// <summary>
        /// Cleared by ResetShootDelay and set again by EnableShooting when m_shootDelayTimer
        /// expires.
        /// </summary>
        public bool canShoot = true;
        private Timer m_particleTimer;
        private BadEggPsychoHandler m_psychoHandler;

        /// <summary>Shows the fight's psychotic background (see BadEggPsychoHandler).</summary>
        public BadEggPsychoHandler PhyscoHandler
        {
            // Built on first read and reused after that.
            get { return m_psychoHandler ?? (m_psychoHandler = new BadEggPsychoHandler(this)); }
        }

        public EnemyBadEgg() : base(null)
        {
            // Only the first instance pays for the JSON load; LoadMoveStats throws on failure, so
            // MoveStats is not null below.
            if (MoveStats == null)
            {
                LoadMoveStats();
            }
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_BadEgg_Sheet), 148, 148, AnimationEnd);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);
            // Frames are cut 148 by 148 with the origin centred, so this 88 by 80 box from (-44,
            // -40) is centred on Position.
            m_hitbox.Reset(-44, -40, 88, 80);

            // Knockback taken is scaled by 0.2 horizontally and 0.1 vertically.
            KnockBackScale = new Vector2(0.2f, 0.1f);

            //animations
            m_sprite.AddAnimation("fly", new int[] { 0,1,2 }, 12, true);
            m_sprite.AddAnimation("shoot", new int[] { 3, 4, 5, 6 }, 12, false);
            m_sprite.AddAnimation("recoil", new int[] { 7, 8 }, 12, false);
            m_sprite.AddAnimation("produce", new int[] { 9 }, 12, false);
            m_sprite.AddAnimation("producerecoil", new int[] { 10, 11 }, 12, false);
            m_sprite.AddAnimation("specialDeath", new int[] { 12, 13 }, 12, true);
            m_sprite.AddAnimation("hit", new int[] { 12, 13,14 }, 8, false);
            m_sprite.AddAnimation("dead", new int[] {13,14 }, 0, false);
            m_sprite.AddAnimation("help", new int[] { 15, 16, 17 }, 12, true);

            m_sprite.PlayAnimation("fly", false);
            // The egg flies, so it has no gravity; the friction in Update still slows its
            // horizontal drift.
            m_physics.Gravity = Vector2.Zero;
             
              
            //states
            m_stateMachine.AddState((int)EnemyStates.STATE_FLY, DefaultState = new EnemyBadEggStateFly(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_SHOOT, new EnemyBadEggStateShoot(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_PRODUCE, new EnemyBadEggStateProduce(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_HELP, new EnemyBadEggStateHelp(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_ABSORBCHILD, new EnemyBadEggStateAbsorbChild(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_TRANSFORM, new EnemyBadEggStateTransform(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_SPECIALDEATH, new EnemyBadEggStateSpecialDeath(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_DEAD, new EnemyBadEggStateDead(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_HIT, new EnemyBadEggStateHit(this));
            m_stateMachine.AddState((int)EnemyStates.STATE_STUN, new EnemyBadEggStateStun(this));
            m_stateMachine.GotoState((int)EnemyStates.STATE_FLY);

            //particles
            AnimatedParticleDefinition particleDef = new AnimatedParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Leaf), new Point(16, 16), new int[] { 0 });
            // The leaf pool of four feeds EmitFeather, and HandleHitNormal emits four at a time.
            m_particleEmitter.CreatePool("leaf", particleDef, 4);
            m_particleEmitter.CreatePool("poison", new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_24x24)), 2);


            //pools
            if (!PoolManager.CheckIfPoolExists("EnemyBadEggShot"))
            {
                PoolManager.CreatePool("EnemyBadEggShot");
            }

            // Calls EnableShooting once AttackDelay seconds pass; ResetShootDelay restarts it.
            m_shootDelayTimer = new Timer(MoveStats.AttackDelay, false, EnableShooting, false);
            AddComponent(m_shootDelayTimer);

            // Set to 0.15 seconds, with EmitPoisonParticles as its callback.
            m_particleTimer = new Timer(0.15f, true, EmitPoisonParticles, true);
            AddComponent(m_particleTimer);

            m_children = new List<EnemyBadEggChild>();
        }

        public override bool CanHit(AttackInstance _attack)
        {
            // State numbers are compared as ints, so which states fall in the range below depends
            // on the enum's numbering.
            int state = ((EnemyState)m_stateMachine.CurrentState).StateName;
            // Inside this range no attack lands: the method returns false whatever the attack is.
            if( state >= (int)EnemyStates.STATE_FLY && state <= (int)EnemyStates.STATE_ABSORBCHILD)
            {
                //If the player throws a child at this, enter absorb child state
                if(state != (int)EnemyStates.STATE_TRANSFORM && _attack is PlayerAttackInstance)
                {
                    PlayerAttackInstance playerAttack = (PlayerAttackInstance)_attack;
                    if(playerAttack.Type == PlayerAttackType.Throw)
                    {
                        PlayerChild child = playerAttack.Collider.GameObject as PlayerChild;
                        if(child != null)
                        {
                            EnemyBadEggStateAbsorbChild absorbState = m_stateMachine.GetState((int)EnemyStates.STATE_ABSORBCHILD) as EnemyBadEggStateAbsorbChild;
                            // The absorb state is given the child before it is entered.
                            absorbState.PlayerChild = child;

                            m_stateMachine.GotoState((int)absorbState.Name);
                        }
                    }
                }
                return false;
            }
            // Outside the range, ordinary hit handling applies.
            return base.CanHit(_attack);
        }

        private void EmitPoisonParticles()
        {
            // Each puff lives 0.3 seconds, rises at 128 a second and shrinks linearly from 0.6–1.0
            // of its size to 0.25–0.5.
            float _time = 0.3f;
            var initInfo = new ParticleInitInfo(_time);
            initInfo.StartColor = new Color(27, 2, 5);
            initInfo.SetPhysics(new Vector2(0, -128), Vector2.Zero, 0, 0);
            initInfo.SetScaleTween(Vector2.One * DadMath.RandomRange(0.6f, 1.0f), Vector2.One * DadMath.RandomRange(0.25f, 0.5f), _time, Ease.Linear);

            // It appears at a random spot up to 64 left or right of the egg's position and up to
            // 32 above or below it.
            this.m_particleEmitter.Emit("poison", this.Position + new Vector2(DadMath.RandomRange(-64, 64), DadMath.RandomRange(-32, 32)), initInfo);
        }

        public void EmitShootParticles()
        {
          
        }

        /// <summary>
        /// Called when badegg shoots then recoils. Shoot delay timer must expire to fire again
        /// </summary>
        public void ResetShootDelay()
        {
            canShoot = false;
            m_shootDelayTimer.ResetTime(MoveStats.AttackDelay);
        }

        public void EnableShooting()
        {
            canShoot = true;
        }

        /// <summary>
        /// Reads the egg's AI numbers from JSON; throwing on a null result keeps the constructor
        /// from reading AttackDelay from a null MoveStats.
        /// </summary>
        internal static void LoadMoveStats()
        {
            MoveStats = DadGame.LoadFromJSON<EnemyBadEggStats>("Content\\Assets\\json\\/enemies/AI/BadEggAI.JSON");
            if (MoveStats == null)
            {
                throw new Exception("Enemy Eggchef Move Stats failed to load");
            }
        }

        public override void HandleHitNormal(float _health)
        {
            base.HandleHitNormal(_health);
            // Four feathers per hit, matching the four-particle leaf pool.
            for(int i = 0; i < 4; i++)
            {
                EmitFeather();
            }
        }

        public void EmitFeather()
        {
            var initInfo = new AnimatedParticleInitInfo(1, 12, true, false);
            initInfo.StartScale = Vector2.One * DadMath.RandomRange(.5f, 1.5f);
            initInfo.StartColor = new Color(27,2,5);
            initInfo.Flippage = DadMath.Choose(SpriteEffects.FlipHorizontally, SpriteEffects.None);
            // Feathers burst upward at 100 to 300 and sideways at up to 200, fall under a downward
            // 400, and start at a random angle with a spin of up to 360 either way.
            initInfo.SetPhysics(new Vector2(DadMath.RandomRange(-200, 200), DadMath.RandomRange(-300, -100)), new Vector2(0, 400), DadMath.RandomRange(0, 360), DadMath.RandomRange(-360, 360));

            this.m_particleEmitter.Emit("leaf", this.Position, initInfo);
        }

        public override void Added()
        {
            base.Added();
            // It patrols around where it is placed, as every enemy does.
            StartPosition = m_position;
        }

        #region State logic
        /// <summary>
        /// Makes one child from the EnemyBadEggChild JSON at the egg's position, sets this egg as
        /// its parent, records it in Children and starts it flying; the JSON is read again on each
        /// call.
        /// </summary>
        public void SpawnChild()
        {
            Debug.Log("Spawn Child");
            Vector2 off = new Vector2(0,DadMath.Choose(-64,0,64));
            EnemyData data = JsonConvert.DeserializeObject<EnemyData>(Assets.GetJSON(JsonEnum.EnemyBadEggChild));

            EnemyBadEggChild child = new EnemyBadEggChild();
            Scene.AddGameObject(child, Position);
            // The child is already in the scene when Init gives it its data.
            child.Init(data);
            
            child.Parent = this;
            m_children.Add(child);
            child.StateMachine.GotoState((int)EnemyStates.STATE_FLY);
        }

        /// <summary>
        /// Drops a dead child from Children; for an enemy that is not an EnemyBadEggChild the cast
        /// gives null and nothing is removed.
        /// </summary>
        private void Child_Killed(Enemy _enemy)
        {
            m_children.Remove(_enemy as EnemyBadEggChild);
        }

        /// <summary>The fight begins: the egg patrols around where it is now, starting to fly.</summary>
        public void TriggerEncounter()
        {
            StartPosition = Position;
            m_stateMachine.GotoState((int)EnemyStates.STATE_FLY);
        }

        /// <summary>
        /// Holds the egg still while the player is held in a cutscene: its states stop (so it
        /// neither attacks nor touches) and it does not move; once the player is let go it goes on.
        /// </summary>
        public void StartFreezeCoroutine()
        {
            StartCoroutine("Freeze", Freeze());
        }

        private IEnumerator Freeze()
        {
            // With the state machine off, nothing else steers the egg, so velocity is cleared on
            // every frame in case some is left.
            m_stateMachine.Active = false;
            while (PlayerManager.Player.CurrentState is PlayerStateCutsceneControlled || PlayerManager.Player.CurrentState is PlayerStateCutsceneControlledNoForce)
            {
                m_physics.Velocity = Vector2.Zero;
                yield return null;
            }
            // Reached once the player is in neither cutscene-controlled state.
            m_stateMachine.Active = true;
        }

        #endregion
        /// <summary>
        /// Sends the egg to the special-death state; DesertChildThrowNPC calls this when the thrown
        /// child strikes a living egg.
        /// </summary>
        internal void SpecialDeath()
        {
            m_stateMachine.GotoState((int)EnemyStates.STATE_SPECIALDEATH);
        }

        public override void Update()
        {
            base.Update();

            OrbitAngleOffset += Time.DeltaTime;

            // Horizontal friction is 1600 on the ground and 200 in the air, so the egg drifts far
            // longer while it is flying.
            if (OnGround)
            {
                Physics.ApplyFriction(Axis2D.X, 1600f);
            }
            else
                Physics.ApplyFriction(Axis2D.X, 200f);

            // For example, with a data health of 90 the transform starts on the first frame that
            // health is 30 or less, and m_endFight stops it from repeating.
            if(!m_endFight && Health <= EnemyData.Health / 3)
            {
                m_endFight = true;
                m_stateMachine.GotoState((int)EnemyStates.STATE_TRANSFORM);
            }
        }
    }
}
