/*
 * Builds and runs the player character: a scene object with several hit boxes, a physics body, an
 * animated body sprite, a separate arm object, particle pools and a state machine holding the
 * movement, combat, cutscene and hazard states. The constructor loads movement stats from JSON,
 * creates the components so each one's inputs exist first, and starts in Idle. Added then puts the
 * arm object and, when the PlayerHasChild flag is set, the child into the scene. Each Update
 * copies the body sprite onto the arm, probes the world with the hit boxes to refresh the wall,
 * edge, ladder, water and stand-up flags, and records a ground position to fall back to.
 * Subscribed events for death, enemy attacks, item pickups and state resets go to handlers that
 * fill in the target state's fields before switching to it.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.components;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.player.attack;
using DadQuest.src.player.child;
using DadQuest.src.player.child.states;
using DadQuest.src.player.states;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Collections.Generic;
using System.IO;
using DadInput = Dad.input.Input;

namespace DadQuest.src.player
{
    /// <summary>
    /// Exposes its components and probe results as properties, and passes itself to every state, so
    /// the separate state classes can read and drive it.
    /// </summary>
    public class Player : DQGameObject
    {
        #region Vars
        // render and collision
        private AnimatedSprite m_dadSprite;
        /// <summary>
        /// Main body box: offset (-12,-16), size 24x48, so it spans y -16 to 32 around Position;
        /// the physics body is built on this box and moves it against the solid layer.
        /// </summary>
        private HitBox m_hitBox;
        /// <summary>
        /// Thin 12x2 probe at x 12 to 24 and y -24 to -22: just right of the body and 8 pixels
        /// above its top, used to find ledge corners.
        /// </summary>
        private HitBox m_edgeGrabRightHitBox;
        /// <summary>
        /// Mirror of the right probe at x -24 to -12, on the left of the body.
        /// </summary>
        private HitBox m_edgeGrabLeftHitBox;
        /// <summary>
        /// Created inactive on the playerAttack layer, so it registers no hits until something sets
        /// Active.
        /// </summary>
        private HitBox m_childSwingHitBox;
        /// <summary>
        /// 4x8 box centred on x at the top of the body (y -16 to -8); Update counts the player as
        /// on a ladder only where this box overlaps one.
        /// </summary>
        private HitBox m_climbHitBox;
        /// <summary>
        /// Spans y 30 to 38: the bottom 2 pixels of the body and 6 pixels below the feet, on the
        /// playerAttack layer.
        /// </summary>
        private HitBox m_stompHitBox;

        // Logic stuff
        private PlayerStateMachine m_stateMachine;
        private PhysicsBody m_physics;
        private PlayerInput m_input;
        private PlayerMoveStats m_stats;
        private MouseDragBox m_dragBox;
        private PlayerInteractQueue m_interact;
        private Sprite m_aimMarker;

        private Timer m_dangerCheckTimer;

        /// <summary>
        /// Separate GameObject for the arm so it can sit on its own render layer; Update copies the
        /// body's position, flip, frame and visibility onto its sprite.
        /// </summary>
        private GameObject m_arm;
        /// <summary>
        /// When true, Update leaves m_arm.RenderLayer as it is instead of switching it between the
        /// Player and PlayerArm layers.
        /// </summary>
        public bool StopArmLayerUpdate;
        public bool CanDoubleJump;

        #region State tracking variables

        /// <summary>
        /// These flags are recomputed in each Update from hit box probes and read through
        /// properties; only the two water flags also have setters.
        /// </summary>
        private bool m_onLeftWall;
        private bool m_onRightWall;
        private bool m_onWater;
        private bool m_inWater;
        private bool m_onRightEdge;
        private bool m_onLeftEdge;
        /// <summary>
        /// True when the default-size body box would not overlap solid geometry. The ladder test in
        /// Update reads it before it is recomputed, so that test sees the previous frame's value.
        /// </summary>
        private bool m_canStand;
        private bool m_onLadder;

        public GameObject Arm
        {
            get { return m_arm; }
            set { m_arm = value; }
        }

        #endregion State tracking variables

        // Has child stuff
        private PlayerChild m_child;
        private PlayerObjectHolder m_objectHolder;

        private ParticleEmitter m_particleEmitter;

        /// <summary>
        /// Full standing box, equal to the body box as built in the constructor.
        /// </summary>
        private Rectangle m_defaultHitBoxSize;
        /// <summary>
        /// Roll box keeps the bottom at y 32 but starts at y 2, so it is 30 tall instead of 48 and
        /// its top sits 18 pixels lower.
        /// </summary>
        private Rectangle m_rollHitBoxSize;
        /// <summary>
        /// Set by SetInvincible and SetInvincibleManual, cleared by StopInvincibility.
        /// </summary>
        private bool m_invincible;

        private bool m_inDanger;
        public bool ForceDangerZone;
        /// <summary>
        /// Result of the nochild overlap test from the last Update; a change from true to false
        /// forces the held object to be released.
        /// </summary>
        private bool m_summoningEnabled;
        public bool CameraFollow = true;
        #endregion Vars

        private Timer m_invincibleTimer;
        /// <summary>
        /// Update sets this once downward speed exceeds Stats.HardLandingThreshold; Update itself
        /// never clears it.
        /// </summary>
        public bool TerminalFalling;

        /// <summary>
        /// Last position where the player stood on ground, outside water, in Idle, Running or
        /// either sprint state. It is separate from the public LastGroundPosition field below,
        /// which Update does not write.
        /// </summary>
        private Vector2 m_lastGroundPosition;
        public Vector2 LastGroundPosition;

        /// <summary>
        /// Body frame index stored at the end of each Update.
        /// </summary>
        private uint m_prevAnimFrame;

        /// <summary>
        /// Value of HoldingChild from the previous Update, compared each frame to detect pickup and
        /// drop.
        /// </summary>
        private bool m_holdingChildPrevious;

        public bool InDanger { get { return m_inDanger; } }
        /// <summary>
        /// False while the child is held, even outside nochild areas.
        /// </summary>
        public bool SummoningEnabled => m_summoningEnabled && !HoldingChild;
        /// <summary>
        /// True when the inventory returns a non-null result for the Expert badge.
        /// </summary>
        public bool QuickSummonEnabled => Inventory.HasBadge(BadgeEnum.Badge_Expert) != null;

        /// <summary>
        /// Seconds spent in swing-charge states; together with m_meleeChargeIndex it drives
        /// ChildMeleeCharging.
        /// </summary>
        private float m_meleeChargeTime;
        private int m_meleeChargeIndex;
        public bool Invincible { get { return m_invincible; } }
        public uint PrevAnimFrame { get { return m_prevAnimFrame; } }
        public Rectangle DefaultHitBoxSize { get { return m_defaultHitBoxSize; } }
        public Rectangle RollHitBoxSize { get { return m_rollHitBoxSize; } }
        public bool CanStand { get { return m_canStand; } }
        public bool OnGround { get { return m_physics.OnGround; } }
        public bool OnWater { get { return m_onWater; } set { m_onWater = value; } }
        public bool InWater { get { return m_inWater; } set { m_inWater = value; } }
        public bool OnLadder { get { return m_onLadder; } }
        public bool OnLeftWall { get { return m_onLeftWall; } }
        public bool OnRightWall { get { return m_onRightWall; } }
        public bool OnLeftEdge { get { return m_onLeftEdge; } }
        public bool OnRightEdge { get { return m_onRightEdge; } }
        public HitBox HitBox { get { return m_hitBox; } }
        public HitBox ChildSwingHitBox { get { return m_childSwingHitBox; } }
        public HitBox ClimbHitBox { get { return m_climbHitBox; } }
        public HitBox StompHitBox { get { return m_stompHitBox; } }
        public AnimatedSprite Sprite { get { return m_dadSprite; } }
        /// <summary>
        /// Looked up on the arm object on every access.
        /// </summary>
        public AnimatedSprite ArmSprite { get { return m_arm.GetComponent<AnimatedSprite>(); } }
        public PlayerStateMachine StateMachine { get { return m_stateMachine; } }
        public PhysicsBody Physics { get { return m_physics; } }
        public PlayerInput PlayerInput { get { return m_input; } }
        public PlayerMoveStats Stats { get { return m_stats; } }
        public PlayerObjectHolder ObjectHolder { get { return m_objectHolder; } }
        public PlayerChild Child { get { return m_child; } }
        /// <summary>
        /// Casts the machine's current state, so anything the machine holds as current must be a
        /// PlayerState.
        /// </summary>
        public PlayerState CurrentState { get { return (PlayerState)m_stateMachine.CurrentState; } }
        public PlayerInteractQueue Interaction { get { return m_interact; } }
        public ParticleEmitter ParticleEmitter { get { return m_particleEmitter; } }
        public Sprite AimMarker { get { return m_aimMarker; } }
        /// <summary>
        /// False when there is no child; otherwise compares the holder's object with the child by
        /// reference.
        /// </summary>
        public bool HoldingChild { get { return Child != null && ObjectHolder.HeldObject == Child; } }

        public bool MustClickToStartThrow = false;

        private PlayerArmState m_armState;
        public PlayerArmState ArmState { get { return m_armState; } }

        public Player() : base("player", "player")
        {
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Player);
            // Stats must be loaded before the physics body below, whose gravity is taken from
            // Stats.GravityMag.
            LoadStats("Content\\Assets\\json\\player\\PlayerMovement.json");
            SubscribeToEvent(EventType.PlayerDead);
            SubscribeToEvent(EventType.EnemyAttack);
            SubscribeToEvent(EventType.ItemReceived);
            SubscribeToEvent(EventType.ResetPlayerState);

            m_input = new PlayerInput(this);
            // Added before the physics body, which is given this box as its collider.
            m_hitBox = new HitBox(-12, -16, 24, 48);
            AddComponent(m_hitBox);

            m_childSwingHitBox = new HitBox(0, -24, 24, 48);
            m_childSwingHitBox.Active = false;
            m_childSwingHitBox.CollisionLayer = "playerAttack";
            AddComponent(m_childSwingHitBox);

            // Kept as plain rectangles so the body box can be switched between sizes with
            // HitBox.Reset, as Update does for the stand test.
            m_defaultHitBoxSize = new Rectangle(-12, -16, 24, 48);
            m_rollHitBoxSize = new Rectangle(-12, 2, 24, 30);

            // Edge grab hit boxes
            m_edgeGrabRightHitBox = new HitBox(12, -24, 12, 2);
            m_edgeGrabRightHitBox.CollisionLayer = "playerRightEdgeGrab";
            AddComponent(m_edgeGrabRightHitBox);

            m_edgeGrabLeftHitBox = new HitBox(-24, -24, 12, 2);
            m_edgeGrabLeftHitBox.CollisionLayer = "playerLeftEdgeGrab";
            AddComponent(m_edgeGrabLeftHitBox);

            m_climbHitBox = new HitBox(-2, -16, 4, 8);
            AddComponent(m_climbHitBox);

            m_stompHitBox = new HitBox(-12, 30, 24, 8);
            m_stompHitBox.CollisionLayer = "playerAttack";
            AddComponent(m_stompHitBox);

            m_physics = new PhysicsBody(m_hitBox, "solid");
            m_physics.Gravity = new Vector2(0, Stats.GravityMag);
            AddComponent(m_physics);

            m_particleEmitter = new ParticleEmitter();
            AddComponent(m_particleEmitter);

            m_aimMarker = new Sprite(Assets.GetTexture2D(TextureEnum.HUD_AimMarker));
            m_aimMarker.CenterOrigin();
            AddComponent(m_aimMarker);

            // Needs m_particleEmitter, created just above.
            DefineParticles();

            // Frames are 64x64 cells; AnimationEnd receives the name of each finished animation
            // and passes it to the current state.
            m_dadSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Sheet_Male_NoArm), 64, 64, AnimationEnd);
            m_dadSprite.CenterOrigin();
            DefineAnimations();
            AddComponent(m_dadSprite);

            // The arm is only created here; Added puts it into the scene.
            m_arm = new GameObject();
            m_arm.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.PlayerArm);
            // The arm sheet uses the same 64x64 grid, so Update can copy the body's frame index
            // straight across; no end callback is given.
            AnimatedSprite armSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Sheet_Male_Arm), 64, 64, null);
            armSprite.CenterOrigin();
            m_arm.AddComponent(armSprite);

            // DefineStates must add the Idle state before GotoState selects it.
            m_stateMachine = new PlayerStateMachine(this);

            DefineStates();

            m_stateMachine.GotoState((int)PlayerStateName.Idle);

            AddComponent(m_stateMachine);

            m_interact = new PlayerInteractQueue();
            AddComponent(m_interact);

            m_objectHolder = new PlayerObjectHolder(this);
            AddComponent(m_objectHolder);

            AddComponent(m_input);

            // StopInvincibility is this timer's callback; SetInvincible and SetInvincibleManual
            // restart it with ResetTime.
            m_invincibleTimer = new Timer(0.2f, false, StopInvincibility);
            AddComponent(m_invincibleTimer);
        }

        #region DefineAnims and State
        /// <summary>
        /// Ends invincibility and makes the sprite visible again, since the blink in Update may
        /// have left it hidden.
        /// </summary>
        private void StopInvincibility()
        {
            m_invincible = false;
            m_dadSprite.Visible = true;
        }

        /// <summary>
        /// Registers every body animation by name, with frame indices on the 64x64 sheet, playback
        /// rate and looping flag. Several names share frames: run and sprint both use 10-17, at 12
        /// and 24 fps. The rolls use 71-74, which CanHit checks to skip hits. A rate of 0 holds a
        /// single pose, as in climbIdle and fallenIdle.
        /// </summary>
        private void DefineAnimations()
        {
            m_dadSprite.AddAnimation("idle", new int[] { 0, 1, 2, 3, 4, 5 }, 12f, true);
            m_dadSprite.AddAnimation("crouch", new int[] { 6 }, 12f, true);
            m_dadSprite.AddAnimation("edgehang", new int[] { 7, 8 }, 12f, false);
            m_dadSprite.AddAnimation("edgehangCimb", new int[] { 68, 69 }, 12f, false);
            m_dadSprite.AddAnimation("wallcling", new int[] { 9 }, 12f, false);
            m_dadSprite.AddAnimation("leanForward", new int[] { 18 }, 12f, false);
            m_dadSprite.AddAnimation("leanBack", new int[] { 19 }, 12f, false);
            m_dadSprite.AddAnimation("run", new int[] { 10, 11, 12, 13, 14, 15, 16, 17 }, 12f, true);
            m_dadSprite.AddAnimation("runBackwards", new int[] { 20, 21, 22, 23, 24, 25, 26, 27 }, 12f, true);
            m_dadSprite.AddAnimation("jumpPrepare", new int[] { 30 }, 12f, false);
            m_dadSprite.AddAnimation("jumpStart", new int[] { 31 }, 12f, false);
            m_dadSprite.AddAnimation("jumpIdle", new int[] { 32, 33 }, 12f, true);
            m_dadSprite.AddAnimation("wallJump", new int[] { 32, 33 }, 12f, true);
            m_dadSprite.AddAnimation("fallStart", new int[] { 35 }, 12f, false);
            m_dadSprite.AddAnimation("fallIdle", new int[] { 35, 36 }, 12f, true);
            m_dadSprite.AddAnimation("fastFallIdle", new int[] { 28, 29 }, 12f, true);
            m_dadSprite.AddAnimation("landing", new int[] { 37, 38, 39 }, 16f, false);
            m_dadSprite.AddAnimation("doublejump", new int[] { 40, 41, 42, 43, 44, 45, 46 }, 24f, false);

            m_dadSprite.AddAnimation("childSwingCharge", new int[] { 60 }, 4f, false);
            m_dadSprite.AddAnimation("childSwingPowerCharge", new int[] { 59, 60 }, 16f, true);
            m_dadSprite.AddAnimation("childSwingDashCharge", new int[] { 112, 113 }, 18f, true);
            m_dadSprite.AddAnimation("childSwingDash", new int[] { 114, 114, 115, 116 }, 16f, true);
            m_dadSprite.AddAnimation("childSwingDown", new int[] { 61, 62, 63 }, 18f, false);
            m_dadSprite.AddAnimation("childSwingDownEnd", new int[] { 64 }, 12f, false);
            m_dadSprite.AddAnimation("childSwingUp", new int[] { 65, 66, 67 }, 18f, false);
            m_dadSprite.AddAnimation("childSwingUpEnd", new int[] { 60 }, 12f, false);

            m_dadSprite.AddAnimation("flex", new int[] { 50, 51, 52, 53, 54, 55 }, 12f, false);
            m_dadSprite.AddAnimation("crouchRoll", new int[] { 71, 72, 73, 74 }, 14f, false);
            m_dadSprite.AddAnimation("runRoll", new int[] { 70, 71, 72, 73, 74 }, 14f, false);
            m_dadSprite.AddAnimation("runRollExit", new int[] { 75 }, 14f, false);

            m_dadSprite.AddAnimation("sprintPrepare1", new int[] { 56 }, 12f, false);
            m_dadSprite.AddAnimation("sprintPrepare2", new int[] { 57 }, 12f, false);
            m_dadSprite.AddAnimation("sprint", new int[] { 10, 11, 12, 13, 14, 15, 16, 17 }, 24f, true);
            m_dadSprite.AddAnimation("sprintEndSlide", new int[] { 75, 76 }, 12f, true);

            m_dadSprite.AddAnimation("hardHitFall", new int[] { 80, 81 }, 12f, false);
            m_dadSprite.AddAnimation("cutsceneHardHitFall", new int[] { 80, 81, 82 }, 12f, false);
            m_dadSprite.AddAnimation("hardHitGetup", new int[] { 82, 83, 84, 85 }, 8f, false);
            m_dadSprite.AddAnimation("dead", new int[] { 90, 91, 92, 93, 94, 95, 96, 97, 98, 99, 100, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111 }, 14f, false);

            m_dadSprite.AddAnimation("climbIdle", new int[] { 122 }, 0, true);
            m_dadSprite.AddAnimation("climbUp", new int[] { 120, 121, 122, 123, }, 10, true);
            m_dadSprite.AddAnimation("climbDown", new int[] { 123, 122, 121, 120, }, 10, true);
            m_dadSprite.AddAnimation("climbLeft", new int[] { 120, 121, 122, 123, }, 10, true);
            m_dadSprite.AddAnimation("climbRight", new int[] { 123, 122, 121, 120, }, 10, true);

            m_dadSprite.AddAnimation("throwForward", new int[] { 124 }, 12, false);
            m_dadSprite.AddAnimation("throwDown", new int[] { 125 }, 12, false);
            m_dadSprite.AddAnimation("throwUp", new int[] { 126 }, 12, false);
            m_dadSprite.AddAnimation("throwCrouch", new int[] { 127 }, 12, false);

            m_dadSprite.AddAnimation("summon", new int[] { 128 }, 12, false);

            m_dadSprite.AddAnimation("itemPickup", new int[] { 86, 87, 86, 87, 88, 89, 88, 89 }, 12, false);

            m_dadSprite.AddAnimation("fallenIdle", new int[] { 82 }, 0f, true);
            m_dadSprite.AddAnimation("fallenGetUp", new int[] { 82, 83, 84, 85 }, 4f, false);
        }

        /// <summary>
        /// Recomputes the danger flag and fires PlayerDangerStatusChanged with the new value only
        /// when it changes, so listeners get one event per transition instead of one per call.
        /// </summary>
        private void UpdateDangerStatus()
        {
            bool lastStatus = m_inDanger;
            m_inDanger = GetDangerStatus();

            if (m_inDanger != lastStatus)
            {
                EventManager.FireEvent(new BoolEvent(EventType.PlayerDangerStatusChanged, m_inDanger));
            }
        }

        /// <summary>
        /// ForceDangerZone returns true at once. Otherwise the result is true as soon as one living
        /// enemy's Position lies inside the main camera viewport. Only the origin point is tested,
        /// so an enemy whose origin is just off screen does not count.
        /// </summary>
        private bool GetDangerStatus()
        {
            if (ForceDangerZone)
                return true;

            // Every object found under "Enemy" is cast to Enemy before its Alive flag is read.
            IList<GameObject> objs = Scene.FindAllGameObjects("Enemy");
            for (int i = 0; i < objs.Count; i++)
            {
                if (((Enemy)objs[i]).Alive)
                    if (Scene.MainCamera.Viewport.Contains(objs[i].Position))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Maps each PlayerStateName to a state instance bound to this player; GoToState, GetState
        /// and the event handlers look states up by these integer ids.
        /// </summary>
        private void DefineStates()
        {
            m_stateMachine.AddState((int)PlayerStateName.Idle, new PlayerStateIdle(this));
            m_stateMachine.AddState((int)PlayerStateName.LookUp, new PlayerStateLookUp(this));

            m_stateMachine.AddState((int)PlayerStateName.Running, new PlayerStateRunning(this));

            m_stateMachine.AddState((int)PlayerStateName.Jumping, new PlayerStateJumping(this));
            m_stateMachine.AddState((int)PlayerStateName.JumpPrepare, new PlayerStateJumpPrepare(this));
            m_stateMachine.AddState((int)PlayerStateName.FallingSlow, new PlayerStateFallingSlow(this));
            m_stateMachine.AddState((int)PlayerStateName.FallingFast, new PlayerStateFallingFast(this));
            m_stateMachine.AddState((int)PlayerStateName.Landing, new PlayerStateLanding(this));
            m_stateMachine.AddState((int)PlayerStateName.Crouch, new PlayerStateCrouch(this));
            m_stateMachine.AddState((int)PlayerStateName.DoubleJump, new PlayerStateDoubleJump(this));

            m_stateMachine.AddState((int)PlayerStateName.WallClingLeft, new PlayerStateWallClingLeft(this));
            m_stateMachine.AddState((int)PlayerStateName.WallClingRight, new PlayerStateWallClingRight(this));
            m_stateMachine.AddState((int)PlayerStateName.EdgeHangLeft, new PlayerStateEdgeHangLeft(this));
            m_stateMachine.AddState((int)PlayerStateName.EdgeHangRight, new PlayerStateEdgeHangRight(this));
            m_stateMachine.AddState((int)PlayerStateName.WallReleaseLeft, new PlayerStateWallClingReleaseLeft(this));
            m_stateMachine.AddState((int)PlayerStateName.WallReleaseRight, new PlayerStateWallClingReleaseRight(this));

            m_stateMachine.AddState((int)PlayerStateName.Dead, new PlayerStateDead(this));

            m_stateMachine.AddState((int)PlayerStateName.ChildSwingDefaultCharge, new PlayerStateChildSwingDefaultCharge(this));
            m_stateMachine.AddState((int)PlayerStateName.ChildSwingPowerCharge, new PlayerStateChildSwingPowerCharge(this));
            m_stateMachine.AddState((int)PlayerStateName.ChildSwingDashCharge, new PlayerStateChildSwingDashCharge(this));
            m_stateMachine.AddState((int)PlayerStateName.ChildSwingDash, new PlayerStateChildSwingDash(this));
            m_stateMachine.AddState((int)PlayerStateName.ChildSwingPower, new PlayerStateChildSwingPower(this));
            m_stateMachine.AddState((int)PlayerStateName.ChildSwingDown, new PlayerStateChildSwingDown(this));
            m_stateMachine.AddState((int)PlayerStateName.ChildSwingUp, new PlayerStateChildSwingUp(this));

            m_stateMachine.AddState((int)PlayerStateName.Flex, new PlayerStateFlex(this));

            m_stateMachine.AddState((int)PlayerStateName.RunRollLeft, new PlayerStateRunRollLeft(this));
            m_stateMachine.AddState((int)PlayerStateName.RunRollRight, new PlayerStateRunRollRight(this));
            m_stateMachine.AddState((int)PlayerStateName.CrouchRollLeft, new PlayerStateCrouchRollLeft(this));
            m_stateMachine.AddState((int)PlayerStateName.CrouchRollRight, new PlayerStateCrouchRollRight(this));
            m_stateMachine.AddState((int)PlayerStateName.StandRollLeft, new PlayerStateStandRollLeft(this));
            m_stateMachine.AddState((int)PlayerStateName.StandRollRight, new PlayerStateStandRollRight(this));

            m_stateMachine.AddState((int)PlayerStateName.LeanLeft, new PlayerStateLeanLeft(this));
            m_stateMachine.AddState((int)PlayerStateName.LeanRight, new PlayerStateLeanRight(this));

            m_stateMachine.AddState((int)PlayerStateName.SprintPrepare, new PlayerStateSprintPrepare(this));
            m_stateMachine.AddState((int)PlayerStateName.SprintLeft, new PlayerStateSprintLeft(this));
            m_stateMachine.AddState((int)PlayerStateName.SprintRight, new PlayerStateSprintRight(this));
            m_stateMachine.AddState((int)PlayerStateName.SprintEnd, new PlayerStateSprintEnd(this));

            m_stateMachine.AddState((int)PlayerStateName.HardHitFall, new PlayerStateHardHitFall(this));
            m_stateMachine.AddState((int)PlayerStateName.HardHitGetup, new PlayerStateHardHitGetup(this));
            m_stateMachine.AddState((int)PlayerStateName.SoftHit, new PlayerStateSoftHit(this));

            m_stateMachine.AddState((int)PlayerStateName.CutsceneControlled, new PlayerStateCutsceneControlled(this));
            m_stateMachine.AddState((int)PlayerStateName.CutsceneControlledNoForce, new PlayerStateCutsceneControlledNoForce(this));

            m_stateMachine.AddState((int)PlayerStateName.CutsceneRun, new PlayerStateCutsceneRun(this));
            m_stateMachine.AddState((int)PlayerStateName.CutsceneCrouch, new PlayerStateCutsceneCrouch(this));
            m_stateMachine.AddState((int)PlayerStateName.CutsceneHardHitFall, new PlayerStateCutsceneHardHitFall(this));
            m_stateMachine.AddState((int)PlayerStateName.CutsceneHardHitGetup, new PlayerStateCutsceneHardHitGetup(this));

            m_stateMachine.AddState((int)PlayerStateName.Shipwrecked, new PlayerStateShipwrecked(this));
            m_stateMachine.AddState((int)PlayerStateName.ShipwreckedGetUp, new PlayerStateShipwreckedGetUp(this));
            m_stateMachine.AddState((int)PlayerStateName.Drowning, new PlayerStateDrowning(this));

            m_stateMachine.AddState((int)PlayerStateName.Climb, new PlayerStateClimb(this));

            m_stateMachine.AddState((int)PlayerStateName.Stun, new PlayerStateStun(this));

            m_stateMachine.AddState((int)PlayerStateName.ItemPickup, new PlayerStateItemPickup(this));

            m_stateMachine.AddState((int)PlayerStateName.Throw, new PlayerStateThrow(this));

            m_stateMachine.AddState((int)PlayerStateName.SlowSummon, new PlayerStateSlowSummon(this));
        }

        /// <summary>
        /// Creates named particle pools on the emitter. The sprint and dashSwing pools reuse body
        /// sheet frames (run frames 10-17 and swing frames 61-64), while the others use their own
        /// particle textures.
        /// </summary>
        private void DefineParticles()
        {
            AnimatedParticleDefinition runDef = new AnimatedParticleDefinition(Assets.GetTexture2D(TextureEnum.Player_Sheet_Male), new Point(64,64), new int[] { 10, 11, 12, 13, 14, 15, 16, 17 });
            m_particleEmitter.CreatePool("sprint", runDef, 10);

            AnimatedParticleDefinition childSwingDashDef = new AnimatedParticleDefinition(Assets.GetTexture2D(TextureEnum.Player_Sheet_Male), new Point(64, 64), new int[] { 61, 62, 63, 64 });
            m_particleEmitter.CreatePool("dashSwing", childSwingDashDef, 0);

            AnimatedParticleDefinition childChargeDef = new AnimatedParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Child_Charge), new Point(64, 64), new int[] { 0, 1, 2, 3 });
            m_particleEmitter.CreatePool("childCharge", childChargeDef, 1);

            AnimatedParticleDefinition jumpDef = new AnimatedParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Jump), new Point(48, 16), new int[] { 0, 1, 2 });
            m_particleEmitter.CreatePool("jump", jumpDef, 1);

            ParticleDefinition wateDef = new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_24x24));
            m_particleEmitter.CreatePool("water", wateDef, 1);
        }
        #endregion DefineAnims and State

        /// <summary>
        /// Runs once the player is in a scene: places the arm object at the player's position and,
        /// when the PlayerHasChild flag is set, adds a new child at the same spot.
        /// </summary>
        public override void Added()
        {
            base.Added();
            Scene.AddGameObject(m_arm, Position);
            if (Flags.GetBool(FlagType.PlayerHasChild))
                AddChild();
        }

        /// <summary>
        /// Adopts an existing child object. Returns null and adds nothing if a child is already
        /// attached; otherwise gives it the player's render layer and adds it to the scene at
        /// _position.
        /// </summary>
        public PlayerChild AddChild(PlayerChild _child, Vector2 _position)
        {
            if (m_child != null)
                return null;

            m_child = _child;
            m_child.RenderLayer = RenderLayer;
            Scene.AddGameObject(_child, _position);

            return m_child;
        }

        /// <summary>
        /// Same rule as above, but builds a new PlayerChild tied to this player.
        /// </summary>
        public PlayerChild AddChild(Vector2 _position)
        {
            if (m_child != null)
                return null;
            m_child = new PlayerChild(this);
            m_child.RenderLayer = RenderLayer;
            Scene.AddGameObject(m_child, _position);
            return m_child;
        }

        public PlayerChild AddChild()
        {
            return AddChild(Position);
        }

        /// <summary>
        /// Sprite end callback; passes the finished animation's name to whichever state is current
        /// when it ends.
        /// </summary>
        public void AnimationEnd(string _anim)
        {
            ((PlayerState)m_stateMachine.CurrentState).AnimationEnd(_anim);
        }

        /// <summary>
        /// Returns the solid collision under the right grab probe only when the same probe moved 16
        /// pixels up is clear: solid at grab height with open space above is a ledge corner.
        /// Example: a wall whose top is 10 pixels above the probe still leaves the raised probe (y
        /// -40 to -38) clear, so an edge is reported; a top 20 pixels above fills the raised probe,
        /// so none is.
        /// </summary>
        private Collision CheckOnRightEdge()
        {
            Collision offCollider = m_edgeGrabRightHitBox.Collide(Vector2.UnitY * -16, m_physics.SolidLayer);
            Collision collider = m_edgeGrabRightHitBox.Collide(m_physics.SolidLayer);

            if (offCollider == null && collider != null)
                return collider;

            return null;
        }

        /// <summary>
        /// Left-side mirror of CheckOnRightEdge, with the same 16-pixel clearance test.
        /// </summary>
        private Collision CheckOnLeftEdge()
        {
            Collision offCollider = m_edgeGrabLeftHitBox.Collide(Vector2.UnitY * -16, m_physics.SolidLayer);
            Collision collider = m_edgeGrabLeftHitBox.Collide(m_physics.SolidLayer);

            if (offCollider == null && collider != null)
                return collider;

            return null;
        }

        /// <summary>
        /// Plain overlap test of the right probe, without the clearance check.
        /// </summary>
        public bool CheckRightEdgeHit()
        {
            return m_edgeGrabRightHitBox.Collide(m_physics.SolidLayer) != null;
        }

        /// <summary>
        /// Tests the chosen side's probe shifted by offset; any side other than Right uses the left
        /// probe.
        /// </summary>
        public bool CheckLedgeHit(Side side, Vector2 offset)
        {
            if (side == Side.Right)
                return m_edgeGrabRightHitBox.Collide(offset, m_physics.SolidLayer) != null;
            else
                return m_edgeGrabLeftHitBox.Collide(offset, m_physics.SolidLayer) != null;
        }

        public bool CheckLeftEdgeHit()
        {
            return m_edgeGrabLeftHitBox.Collide(m_physics.SolidLayer) != null;
        }

        /// <summary>
        /// Tests the body box shifted by _offset against the solid layer and returns the first
        /// collision, or null.
        /// </summary>
        public Collision CheckGroundCollision(Vector2 _offset)
        {
            return m_hitBox.Collide(_offset, m_physics.SolidLayer);
        }

        /// <summary>
        /// Keyboard shortcuts checked on every Update. K launches the player 300 upward and 200
        /// sideways, with the sign set by the sprite's flip, enters SoftHit and removes one health
        /// point, calling Die only when health lands exactly on 0. L reloads movement,
        /// hold-position and child stats, returns to the last ground position and goes Idle.
        /// </summary>
        public void DebugCommands()
        {
            if (DadInput.Keyboard.Pressed(Keys.K))
            {
                Physics.Velocity = new Vector2(Sprite.Flippage == SpriteEffects.FlipHorizontally ? 200 : -200, -300);
                GoToState(PlayerStateName.SoftHit);

                DadStats.Dad.Health -= 1;
                if (DadStats.Dad.Health == 0)
                    DadStats.Dad.Die();
            }

            if (DadInput.Keyboard.Pressed(Keys.L))
            {
                LoadStats("Content\\Assets\\json\\player\\PlayerMovement.json");
                DadStats.Dad.LoadHoldPositions();
                ChildStats.LoadMoveStats();
                Position = m_lastGroundPosition;
                GoToState(PlayerStateName.Idle);
            }
        }

        public PlayerState GetState(PlayerStateName name)
        {
            return (PlayerState)m_stateMachine.GetState((int)name);
        }

        public void GoToState(PlayerStateName _state)
        {
            m_stateMachine.GotoState((int)_state);
        }

        /// <summary>
        /// Writes the position field directly and keeps the current velocity, unlike the method
        /// below.
        /// </summary>
        public void GoToLastGroundPosition()
        {
            m_position = m_lastGroundPosition;
        }

        public void ZeroVelocityAndGoToLastGroundPosition()
        {
            m_position = m_lastGroundPosition;
            m_physics.ZeroVelocity();
        }

        /// <summary>
        /// Base handling runs first; the player then dispatches the four event types it subscribed
        /// to in the constructor and ignores all others.
        /// </summary>
        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch (_gameEvent.Type)
            {
                case EventType.PlayerDead:
                    HandleDeathEvent(_gameEvent);
                    break;

                case EventType.EnemyAttack:
                    HandleEnemyAttackEvent(_gameEvent);
                    break;

                case EventType.ItemReceived:
                    HandleItemPickReceive(_gameEvent);
                    break;

                case EventType.ResetPlayerState:
                    GoToDefaultState();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Idle when grounded, otherwise the slow fall state, so a reset in mid-air still leaves
        /// the player falling.
        /// </summary>
        private void GoToDefaultState()
        {
            if (OnGround)
                GoToState(PlayerStateName.Idle);
            else
                GoToState(PlayerStateName.FallingSlow);
        }

        /// <summary>
        /// Zeroes horizontal speed and writes the item and callback into the pickup state before
        /// entering it, so the state has them on entry; the event is cast to ItemEvent.
        /// </summary>
        private void HandleItemPickReceive(GameEvent gameEvent)
        {
            ItemEvent ievent = (ItemEvent)gameEvent;
            Physics.ZeroVelocityAxis(Axis2D.x);
            ((PlayerStateItemPickup)GetState(PlayerStateName.ItemPickup)).PickupItem = ievent.Item;
            ((PlayerStateItemPickup)GetState(PlayerStateName.ItemPickup)).Callback = ievent.Callback;
            GoToState(PlayerStateName.ItemPickup);
        }

        private void HandleEnemyAttackEvent(GameEvent _event)
        {
            HandleEnemyAttack(((AttackEvent)_event).Attack);
        }

        /// <summary>
        /// True only when the player is not invincible, not in a hurt, dead or dash-swing state,
        /// and the body frame is not 71-74, the frames crouchRoll and runRoll share. runRoll's
        /// first frame, 70, is not in that list, so it can still be hit.
        /// </summary>
        public bool CanHit()
        {
            return !m_invincible
                && CurrentState.Name != PlayerStateName.SoftHit
                && CurrentState.Name != PlayerStateName.HardHitFall
                && CurrentState.Name != PlayerStateName.HardHitGetup
                && CurrentState.Name != PlayerStateName.Dead
                && CurrentState.Name != PlayerStateName.ChildSwingDash
                && (Sprite.Frame != 71 && Sprite.Frame != 72 && Sprite.Frame != 73 && Sprite.Frame != 74);
        }

        /// <summary>
        /// Nothing happens unless the attack's collider overlaps the body box and CanHit passes;
        /// damage is then subtracted. Health at or below 0 starts the death sequence and returns.
        /// Otherwise a timed effect takes precedence over knockback, sends the player to Stun and
        /// returns before the hit flash. Without a timed effect, the knockback type picks the
        /// velocity and state. Any positive damage then tints the sprite red, pauses briefly and
        /// shakes the camera, even with no knockback.
        /// </summary>
        private void HandleEnemyAttack(AttackInstance _attack)
        {
            if (m_hitBox.CheckCollide(_attack.Collider) != null)
            {
                if (CanHit())
                {
                    int damage = _attack.Damage;
                    int health = DadStats.Dad.Health;

                    DadStats.Dad.Health -= damage;
                    // Lethal hit: a 0.15 s pause, a slower time scale, a stronger shake than a
                    // normal hit, music stopped and cleared, then Die.
                    if (DadStats.Dad.Health <= 0)
                    {
                        Pause.PauseTimed(0.15f);
                        Time.TimeScale = 0.7f;
                        Scene.CameraControl.FireShake(new CameraShake(0.3f, new Vector2(8, 6)));
                        Audio.MainMusic?.Stop();
                        Audio.MainMusic = null;
                        DadStats.Dad.Die();
                        return;
                    }

                    if (_attack.Effect != null && _attack.Effect.Type == AttackType.Time)
                    {
                        // HitTime is set before the switch so the stun state has its duration on
                        // entry.
                        PlayerStateStun state = (PlayerStateStun)GetState(PlayerStateName.Stun);
                        state.HitTime = ((AttackEffectTimed)_attack.Effect).Time;
                        GoToState(state.Name);
                        return;
                    }
                    else if (_attack.KnockBack != null)
                    {
                        if (_attack.KnockBack.Type == KnockBackType.Absolute)
                        {
                            KnockBackAbsolute kb = (KnockBackAbsolute)_attack.KnockBack;
                            Physics.SetVelocity(kb.Velocity);
                            GoToState(PlayerStateName.SoftHit);
                        }
                        else if (_attack.KnockBack.Type == KnockBackType.KnockDown)
                        {
                            KnockBackKnockDown kb = (KnockBackKnockDown)_attack.KnockBack;
                            Physics.SetVelocity(kb.Velocity);
                            ((PlayerStateHardHitFall)GetState(PlayerStateName.HardHitFall)).StunTime = kb.StunTime;
                            GoToState(PlayerStateName.HardHitFall);
                        }
                        else
                        {
                            // Any type other than Absolute and KnockDown is treated as relative:
                            // the player is pushed away from the attacker's position at kb.Speed.
                            // Example: player at (100, 0), attacker at (97, 4) gives (3, -4),
                            // normalised to (0.6, -0.8), which at speed 300 is (180, -240). Equal
                            // positions skip Normalize and give zero velocity.
                            KnockBackRelative kb = (KnockBackRelative)_attack.KnockBack;
                            Vector2 dir = m_position - _attack.Collider.GameObject.Position;
                            if (dir != Vector2.Zero)
                                dir.Normalize();
                            Physics.SetVelocity(dir * kb.Speed);
                            GoToState(PlayerStateName.SoftHit);
                        }
                    }

                    if (damage > 0)
                    {
                        Sprite.Color = Color.Red;
                        Pause.PauseTimed(0.05f);
                        Scene.CameraControl.FireShake(new CameraShake(0.2f, new Vector2(4, 4)));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the death type on the Dead state before entering it; it calls the machine directly,
        /// the same call GoToState makes.
        /// </summary>
        private void HandleDeathEvent(GameEvent _event)
        {
            PlayerDeathEvent dev = (PlayerDeathEvent)_event;
            ((PlayerStateDead)GetState(PlayerStateName.Dead)).SetDeathType(dev.DeathType);
            m_stateMachine.GotoState((int)PlayerStateName.Dead);
        }

        /// <summary>
        /// Replaces m_stats from a JSON asset looked up by enum. Only m_stats changes; the gravity
        /// copied into the physics body in the constructor keeps its old value.
        /// </summary>
        public void LoadStats(JsonEnum _jsonEnum)
        {
            JsonSerializer s = new JsonSerializer();

            m_stats = JsonConvert.DeserializeObject<PlayerMoveStats>(Assets.GetJSON(_jsonEnum));
        }

        /// <summary>
        /// Reads stats from a path resolved with Files.SystemPath. File.OpenText throws if the file
        /// cannot be opened, and the using block disposes the reader.
        /// </summary>
        public void LoadStats(string _fileName)
        {
            _fileName = Files.SystemPath(_fileName);
            using (StreamReader reader = File.OpenText(_fileName))
            {
                if (reader == null)
                    throw new FileLoadException("File not found: " + _fileName);

                JsonSerializer jsonSerializer = new JsonSerializer();
                m_stats = (PlayerMoveStats)jsonSerializer.Deserialize(reader, typeof(PlayerMoveStats));
            }
        }

        /// <summary>
        /// Order each frame: base components, debug keys, melee charge timing, arm sync, the
        /// edge-hang regrab timers, then world probes for the wall and edge flags, summoning,
        /// ground position, water, ladder and stand checks, the invincibility blink, and child
        /// pickup or drop detection.
        /// </summary>
        public override void Update()
        {
            base.Update();

            DebugCommands();
            ChildMeleeCharging();

            AnimatedSprite armSprite = m_arm.GetComponent<AnimatedSprite>();
            {
                // The arm follows the body's position, flip, frame index and visibility, so both
                // sheets must keep the same frame layout.
                m_arm.Position = Position;
                armSprite.Flippage = m_dadSprite.Flippage;

                armSprite.SetFrame(m_dadSprite.Frame);
                armSprite.Visible = m_dadSprite.Visible;
            }

            // While the child is charging a throw, the arm switches to the charge sheet and the
            // Player layer; otherwise it uses the normal arm sheet on the PlayerArm layer.
            if (Child != null && Child.CurrentState is PlayerChildStateThrowCharge)
            {
                m_armState = PlayerArmState.Male_Charging;
                armSprite.SourceTexture = Assets.GetTexture2D(TextureEnum.Player_Sheet_Male_Arm_Charge);

                if (!StopArmLayerUpdate)
                    m_arm.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Player);
            }
            else
            {
                m_armState = PlayerArmState.Male_Idle;
                armSprite.SourceTexture = Assets.GetTexture2D(TextureEnum.Player_Sheet_Male_Arm);

                if (!StopArmLayerUpdate)
                    m_arm.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.PlayerArm);
            }

            ((PlayerStateEdgeHang)GetState(PlayerStateName.EdgeHangLeft)).UpdateReGrabTimer();
            ((PlayerStateEdgeHang)GetState(PlayerStateName.EdgeHangRight)).UpdateReGrabTimer();

            // The body box is shortened by 8 pixels from the bottom, keeping its offset, before
            // the 1-pixel side tests, so floor contact at the feet is not read as a wall; one-way
            // platforms never count as walls. The saved rectangle is restored afterwards. Example:
            // the default 24x48 box is tested as 24x40, spanning y -16 to 24.
            Rectangle oldBox = new Rectangle(m_hitBox.Offset.ToPoint(), m_hitBox.Size.ToPoint());
            m_hitBox.Reset(oldBox.X, oldBox.Y, oldBox.Width, oldBox.Height - 8);

            Collision leftWallCollision = m_hitBox.Collide(-Vector2.UnitX, m_physics.SolidLayer);
            m_onLeftWall = leftWallCollision != null && !(leftWallCollision.Collider is OneWayHitBox);

            Collision rightWallCollision = m_hitBox.Collide(Vector2.UnitX, m_physics.SolidLayer);
            m_onRightWall = rightWallCollision != null && !(rightWallCollision.Collider is OneWayHitBox);

            m_hitBox.Reset(oldBox);

            // Edge flags also ignore one-way platforms, like the wall flags.
            Collision releaseRightEdgeCollider = CheckOnRightEdge();
            m_onRightEdge = releaseRightEdgeCollider != null && !(releaseRightEdgeCollider.Collider is OneWayHitBox);

            Collision releaseLeftEdgeCollider = CheckOnLeftEdge();
            m_onLeftEdge = releaseLeftEdgeCollider != null && !(releaseLeftEdgeCollider.Collider is OneWayHitBox);

            // Overlapping a nochild area disables summoning. On the first frame of that change the
            // held object, whatever it is, is released with the player's horizontal speed reversed
            // and 450 upward.
            bool lastFrameSummon = m_summoningEnabled;
            m_summoningEnabled = m_hitBox.Collide("nochild") == null;

            if (!m_summoningEnabled && lastFrameSummon)
            {
                ObjectHolder.ReleaseHeld(Vector2.Zero, new Vector2(-Physics.Velocity.X, -450));
            }

            if (m_physics.Velocity.Y > Stats.HardLandingThreshold)
            {
                TerminalFalling = true;
            }

            // Only grounded frames in Idle, Running or a sprint state, outside water, update the
            // stored ground position, so it is always a place where the player stood normally.
            if (OnGround)
            {
                if (m_stateMachine.CurrentState == GetState(PlayerStateName.Idle)
                    || m_stateMachine.CurrentState == GetState(PlayerStateName.Running)
                    || m_stateMachine.CurrentState == GetState(PlayerStateName.SprintLeft)
                    || m_stateMachine.CurrentState == GetState(PlayerStateName.SprintRight))
                {
                    Collision waterCollider = m_hitBox.Collide("water");
                    if (waterCollider == null)
                    {
                        m_lastGroundPosition = Position;
                    }
                }
            }

            UpdateWaterStatus();

            // Ladder contact also needs m_canStand, which is recomputed just below and so still
            // holds the previous frame's value here.
            Collision ladderCollider = m_climbHitBox.Collide("ladder");
            m_onLadder = ladderCollider != null && m_canStand;

            // Puts the body box back to default size for a moment to test whether standing would
            // overlap solid geometry, for example after a roll shrank it, then restores the
            // current offset and size.
            Vector2 offset = m_hitBox.Offset;
            Point size = new Point(m_hitBox.Width, m_hitBox.Height);
            m_hitBox.Reset(m_defaultHitBoxSize);
            m_canStand = m_hitBox.Collide(m_physics.SolidLayer) == null;
            m_hitBox.Reset(offset, size.X, size.Y);

            // While invincible the sprite blinks every tenth of a second: CurrentTime 0.14 gives
            // round(1.4) = 1, odd, so hidden; 0.2 gives 2, even, so visible.
            if (m_invincible)
            {
                m_dadSprite.Visible = Math.Round(m_invincibleTimer.CurrentTime * 10) % 2 == 0;
            }

            m_prevAnimFrame = m_dadSprite.Frame;

            // Reacts only to a change in HoldingChild: picking the child up adds the child
            // heirloom to the inventory, and dropping it removes the heirloom with a delay.
            if (m_holdingChildPrevious != HoldingChild)
            {
                if (HoldingChild)
                {
                    PickedUpChild();
                }
                else if (!HoldingChild)
                {
                    DroppedChild();
                }
            }

            m_holdingChildPrevious = HoldingChild;
        }

        /// <summary>
        /// While any PlayerStateChildSwingCharge state is current, time accumulates and the child's
        /// melee abilities unlock in list order. When the total reaches the next ability's
        /// ChargeTime, the index advances and the player enters that ability's DadChargeState.
        /// Example: charge times 0.4 and 1.0 switch states at 0.4 s and 1.0 s, as long as each new
        /// state is itself a swing-charge state. Leaving such a state resets both counters.
        /// </summary>
        private void ChildMeleeCharging()
        {
            if (CurrentState is PlayerStateChildSwingCharge)
            {
                m_meleeChargeTime += Time.DeltaTime;
                if (m_meleeChargeIndex < ChildStats.Child.MeleeAbilities.Count)
                {
                    ChildAbilityData next = ChildStats.GetAbility(ChildStats.Child.MeleeAbilities[m_meleeChargeIndex]);
                    if (m_meleeChargeTime >= next.ChargeTime)
                    {
                        m_meleeChargeIndex++;
                        GoToState(next.DadChargeState);
                    }
                }
            }
            else
            {
                m_meleeChargeIndex = 0;
                m_meleeChargeTime = 0;
            }
        }

        /// <summary>
        /// Melee needs something held, a child that is not charging a throw (no child also passes),
        /// and room to stand.
        /// </summary>
        internal bool CanMelee()
        {
            return ObjectHolder.HeldObject != null
                && !(m_child?.CurrentState is PlayerChildStateThrowCharge)
                && CanStand;
        }

        /// <summary>
        /// Uses the stats' HitInvincibilityTime; the manual form below takes any duration.
        /// </summary>
        public void SetInvincible()
        {
            m_invincible = true;
            m_invincibleTimer.ResetTime(Stats.HitInvincibilityTime);
        }

        public void SetInvincibleManual(float _time)
        {
            m_invincible = true;
            m_invincibleTimer.ResetTime(_time);
        }

        /// <summary>
        /// On water means the box moved 1 pixel down touches water. In water means the box moved up
        /// by its own height touches water, which is the space directly above the head. Example:
        /// the 48-tall default box tests y -64 to -16.
        /// </summary>
        private void UpdateWaterStatus()
        {
            Collision wcol = m_hitBox.Collide(Vector2.UnitY, "water");
            m_onWater = wcol != null;

            bool lastInWater = m_inWater;
            wcol = m_hitBox.Collide(new Vector2(0, -m_hitBox.Height), "water");
            m_inWater = wcol != null;
        }

        /// <summary>
        /// Static helpers that act on the current level scene's player: pausing enters
        /// CutsceneControlled, and unpausing always returns to Idle, even in mid-air.
        /// </summary>
        public static void PauseInput()
        {
            LevelManager.CurrentLevelScene.Player.GoToState(PlayerStateName.CutsceneControlled);
        }

        public static void UnpauseInput()
        {
            LevelManager.CurrentLevelScene.Player.GoToState(PlayerStateName.Idle);
        }

        /// <summary>
        /// Update calls this and DroppedChild whenever HoldingChild changes between frames.
        /// </summary>
        public void PickedUpChild()
        {
            Inventory.AddHeirloom(PlayerManager.ChildItem);
        }

        public void DroppedChild()
        {
            Inventory.RemoveHeirloomDelayed(PlayerManager.ChildItem);
        }
    }
}
