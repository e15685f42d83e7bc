/*
 * Turns keyboard, mouse and gamepad input into the per-frame fields that player states read.
 * Update runs once a frame in a fixed order: it builds the axes, refreshes LookDirection when aim
 * input changed, stores the horizontal facing in a flag, and then gates flex, roll and sprint
 * behind badges. Jump, throw, melee and direction queries go straight to GameInput on each read.
 * The static force flag is shared by all instances and lets other code ask for a look-direction
 * refresh on the next Update. Clear resets the per-frame fields when control is taken away.
 */
using Microsoft.Xna.Framework;
using Dad.input;
using Dad;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework.Input;
using DadQuest.src.levelgeneration;
using DadQuest.src.player.states;

namespace DadQuest.src.player
{
	public class PlayerInput: Component
	{
		public Vector2 LookDirection { get; set; }

		public float HorizontalAxis;
		public float VerticalAxis;
		public bool SlideKickPressed;
		public bool FlexPressed;

		public bool RollPressed;
		public bool RollLeftPressed;
		public bool RollRightPressed;

		public bool SprintRightPressed;
		public bool SprintLeftPressed;
		public bool SprintRightHeld;
		public bool SprintLeftHeld;
		public bool SprintRightReleased;
		public bool SprintLeftReleased;
		public int HDir;

		/// <summary>
		/// Static, so a deferred request is served by whichever PlayerInput updates next and is
		/// cleared there.
		/// </summary>
		static bool m_forceUpdateLookDirection = false;

		private Player m_player;

		/// <summary>
		/// Seconds left in the double-tap window for each direction, counted down in
		/// GetSprintInput.
		/// </summary>
		private float m_sprintLeftTimer;
		private float m_sprintRightTimer;

		public bool JumpDown { get { return GameInput.GetInput(GameInput.SpecialInput.JumpHeld); } }
		public bool JumpPressed { get { return GameInput.GetInput(GameInput.SpecialInput.JumpPressed); } }
		public bool JumpReleased { get { return GameInput.GetInput(GameInput.SpecialInput.JumpReleased); } }
        public bool ThrowHeld { get { return GameInput.GetInput(GameInput.SpecialInput.ThrowHeld); } }
        public bool ThrowPressed { get { return GameInput.GetInput(GameInput.SpecialInput.ThrowPressed); } }
        public bool ThrowReleased { get { return GameInput.GetInput(GameInput.SpecialInput.ThrowReleased); } }
        public bool MeleeHeld { get { return GameInput.GetInput(GameInput.SpecialInput.MeleeHeld); } }
        public bool MeleePressed { get { return GameInput.GetInput(GameInput.SpecialInput.MeleePressed); } }
        public bool MeleeReleased { get { return GameInput.GetInput(GameInput.SpecialInput.MeleeReleased); } }
        public bool RightHeld { get { return GameInput.GetInput(GameInput.SpecialInput.Right); } }
        public bool LeftHeld { get { return GameInput.GetInput(GameInput.SpecialInput.Left); } }
        public bool UpHeld { get { return GameInput.GetInput(GameInput.SpecialInput.Up); } }
        public bool DownHeld { get { return GameInput.GetInput(GameInput.SpecialInput.Down); } }
        public bool RightPressed { get { return GameInput.GetInput(GameInput.SpecialInput.RightPressed); } }
        public bool LeftPressed { get { return GameInput.GetInput(GameInput.SpecialInput.LeftPressed); } }
        public bool DownPressed { get { return GameInput.GetInput(GameInput.SpecialInput.DownPressed); } }
        public bool UpPressed { get { return GameInput.GetInput(GameInput.SpecialInput.UpPressed); } }

        public bool GamePadInputEnabled = true;

        PlayerIndex m_playerIndex;

        public PlayerInput(Player _player): base()
        {
            m_player = _player;
            // The flag holds -1 or 1 once set; 0 means unset and becomes 1. The player therefore
            // starts facing the last stored side, or right by default.
            if(Flags.GetInt(FlagType.DadLookDirection) == 0)
            {
                Flags.SetInt(FlagType.DadLookDirection, 1);
            }
            LookDirection = new Vector2(Flags.GetInt(FlagType.DadLookDirection),0);
        }

        /// <summary>
        /// Immediate mode needs the scene's player to exist; otherwise the update waits for the
        /// next Update.
        /// </summary>
        public static void ForceUpdateLookDirection(bool _immediate = true)
        {
            if(_immediate)
            {
                PlayerManager.Player.PlayerInput.UpdateLookDirection();
            } else
            {
                // The Update check sees this flag and calls UpdateLookDirection, which clears it.
                m_forceUpdateLookDirection = true;
            }
        }

        public void UpdateLookDirection()
        {
            // Mouse aim applies only when the mouse actually moved, so a still mouse does not
            // override stick aim. A player with no camera of its own is drawn through its scene's.
            Camera camera = m_player.RenderSetting.Camera ?? m_player.Scene?.MainCamera;
            if(camera != null && Input.Mouse.PositionDelta != Vector2.Zero)
            {
				Vector2 mousePos = Input.Mouse.GetWorldPosition(camera, m_player.RenderSetting.Parallax);
				Vector2 lookDir = mousePos - m_player.Position;
                if (lookDir != Vector2.Zero)
                {
                    lookDir.Normalize();
                    LookDirection = lookDir;
                }
            }

            // The stick is read after the mouse, so a tilted stick wins over mouse aim in the same
            // frame.
            Vector2 rightStick = Input.GamePad(m_playerIndex).RightStick;
            // A squared length is compared, so the threshold applies to the squared stick
            // magnitude.
            if (rightStick.LengthSquared() > GameInput.GP_STICK_THRESHOLD)
            {
                rightStick.Normalize();
                // Stick Y points up while world Y grows downward, so it is flipped to match.
                rightStick.Y = -rightStick.Y;
                LookDirection = rightStick;
            }

            m_forceUpdateLookDirection = false;


        }

        public override void Update()
        {
            base.Update();
            // The keyboard overrides the stick, and D is checked last, so holding A and D together
            // gives 1.
            HorizontalAxis = Input.GamePad(m_playerIndex).LeftStick.X;
            if (Input.Keyboard.Check(Keys.A))
            {
                HorizontalAxis = -1;
            }

            if (Input.Keyboard.Check(Keys.D))
            {
                HorizontalAxis = 1;
            }

            // Aim is recomputed only on a mouse move, a right-stick change, a scene switch or a
            // forced request, so the last direction holds otherwise.
            if (Input.Mouse.Position != Input.Mouse.PositionOld
                || Input.GamePad(m_playerIndex).RightStick != Input.GamePad(m_playerIndex).RightStickPrev
                || SceneManager.SceneSwitchedThisFrame
                || m_forceUpdateLookDirection)
            {
                UpdateLookDirection();
            }

            // With a purely vertical look direction, HDir and the flag keep their previous side.
            if(LookDirection.X != 0)
            {
                HDir = System.Math.Sign(LookDirection.X);
                Flags.SetInt(FlagType.DadLookDirection, HDir);
            }

            // The stick Y is negated so down is positive, matching S = 1 and W = -1 below.
            VerticalAxis = -Input.GamePad(m_playerIndex).LeftStick.Y;
            if (Input.Keyboard.Check(Keys.W))
            {
                VerticalAxis = -1;
            }

            if (Input.Keyboard.Check(Keys.S))
            {
                VerticalAxis = 1;
            }

            FlexPressed = Inventory.HasBadge(BadgeEnum.Badge_Forest) != null && (Input.Keyboard.Pressed(Keys.F) || Input.GamePad(m_playerIndex).Pressed(Buttons.X));
			RollPressed = Inventory.HasBadge(BadgeEnum.Badge_Mountain) != null && (Input.Keyboard.Pressed(Keys.LeftShift) || Input.GamePad(m_playerIndex).Pressed(Buttons.B));
            // A 0.2 dead zone decides the roll direction. A roll with the stick nearer centre sets
            // only RollPressed, and the states then choose a side from LookDirection.
            RollLeftPressed = RollPressed && HorizontalAxis < -0.2f;
            RollRightPressed = RollPressed && HorizontalAxis > 0.2f;

            // Sprint presses last one frame, so they are cleared each Update before GetSprintInput
            // may set them again.
            SprintRightPressed = false;
            SprintLeftPressed = false;

            if(Inventory.HasBadge(BadgeEnum.Badge_Desert) != null) GetSprintInput();
            else
            {
                SprintLeftHeld = false;
                SprintRightHeld = false;
            }
		}

        //Better sprint control. Sometimes it was hard to tell if you were holding left/right or down/left or down/right and people would accidentally mash.
        //Hopefully this makes it slightly more forgiving, without delaying the sprint too much or anything.
        public void GetSprintInput()
        {
			// Timers count down before presses are read, so a window that reaches 0 in this frame
			// is already closed. For example, a press at 0.25 with 0.1 s frames leaves 0.15, 0.05
			// and then 0, so a press on the third frame only opens a new window.
			if (m_sprintLeftTimer > 0f)
			{
				m_sprintLeftTimer = System.Math.Max(0, m_sprintLeftTimer - Time.DeltaTime);
			}

			if (m_sprintRightTimer > 0f)
			{
				m_sprintRightTimer = System.Math.Max(0, m_sprintRightTimer - Time.DeltaTime);
			}

			// The first tap opens a 0.25 s window, and a second tap inside it starts the sprint.
			// Tapping the other direction clears this side's window, so a left tap between two
			// right taps spoils the double tap.
			if (RightPressed && !SprintRightHeld)
			{
				m_sprintLeftTimer = 0;
                if(m_sprintRightTimer == 0)
                {
                    m_sprintRightTimer = 0.25f;
                } else
                {
                    m_sprintRightTimer = 0;
                    SprintRightPressed = true;
                    SprintRightHeld = true;
                }
			}

			// Letting go of the direction ends a held sprint and raises the released flag.
			if (!RightHeld)
			{
				if (SprintRightHeld)
				{
					SprintRightReleased = true;
				}
				SprintRightHeld = false;
			}

			if (LeftPressed && !SprintLeftHeld)
			{
				m_sprintRightTimer = 0;
				if (m_sprintLeftTimer == 0)
				{
					m_sprintLeftTimer = 0.25f;
				}
				else
				{
					m_sprintLeftTimer = 0;
					SprintLeftPressed = true;
					SprintLeftHeld = true;
				}
			}

			if (!LeftHeld)
			{
				if (SprintLeftHeld)
				{
					SprintLeftReleased = true;
				}
				SprintLeftHeld = false;
			}
		}

        /// <summary>
        /// Only the derived fields are reset; LookDirection, HDir and the sprint timers are kept.
        /// </summary>
        public void Clear()
        {
            HorizontalAxis = 0;
            VerticalAxis = 0;

            SlideKickPressed = false;
            FlexPressed = false;

            RollPressed = false;
            RollLeftPressed = false;
            RollRightPressed = false;

            SprintRightPressed = false;
            SprintLeftPressed = false;
            SprintRightHeld = false;
            SprintLeftHeld = false;
            SprintRightReleased = false;
            SprintLeftReleased = false;
        }
    }
}
