/*
 * Maps keyboard, mouse and player-one gamepad state to named game actions. Init registers one
 * check method per SpecialInput under the enum value's name, and GetInput later looks an action up
 * by that same name, so Init must run before any query. Most actions come in held, pressed or
 * released forms: held reads the current state, while pressed and released compare it with the
 * previous frame and report only the frame in which a threshold or button changes. The gamepad
 * buttons for jump, throw, melee and interact live in static arrays that the helper loops scan.
 */
using Dad;
using Dad.input;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src
{
	public class GameInput
	{
        /// <summary>
        /// Looked up again on each access, so it follows m_playerIndex.
        /// </summary>
        public static GamePadInput GP => Input.GamePad(m_playerIndex);

        public enum ButtonInput
        {
            Confirm,
            Back,
            Start,
        }

        /// <summary>
        /// Each member listed here is registered in Init under its ToString name.
        /// </summary>
        public enum SpecialInput
        {
            ConfirmPressed,
            BackPressed,
            StartPressed,
            LeftPressed,
            RightPressed,
            DownPressed,
            UpPressed,
            Right,
            Left,
            Down,
            Up,
            InteractPressed,
            InventoryPressed,
            GPRightPressed,
            GPLeftPressed,
            GPUpPressed,
            GPDownPressed,
            HudToggle,
            PausePressed,

            //=============================
            //Jump actions
            JumpHeld,
            JumpPressed,
            JumpReleased,
            //Throw actions
            ThrowHeld,
            ThrowPressed,
            ThrowReleased,
            //Melee actions
            MeleeHeld,
            MeleePressed,
            MeleeReleased,
            //=============================

            MenuTabLeftPressed,
            MenuTabRightPressed,
        }

        //---------------------
        //Settings.
        public static float GP_STICK_THRESHOLD = 0.3f;
        /// <summary>
        /// Triggers count as down only above 0.5, while the stick threshold of 0.3 is applied with
        /// either sign on each axis.
        /// </summary>
        private static float TriggerDownThreshold = 0.5f;

        /// <summary>
        /// Both shoulder buttons jump, and they also switch menu tabs in CheckMenuTabLeftPressed
        /// and CheckMenuTabRightPressed.
        /// </summary>
        public static Buttons[] GP_BUTTON_JUMP = { Buttons.A, Buttons.LeftShoulder, Buttons.RightShoulder };
        /// <summary>
        /// Empty by default, so the loops below find nothing: throw then comes only from the left
        /// mouse button or the left trigger, and melee only from the right mouse button or the
        /// right trigger.
        /// </summary>
        public static Buttons[] GP_BUTTON_THROW = { }; //L Trigger
        public static Buttons[] GP_BUTTON_MELEE = { }; //R Trigger
        public static Buttons[] GP_BUTTON_INTERACT = { Buttons.X };
        //---------------------

        public static SpecialInput[] AllInputs
        {
            get
            {
                // Enum.GetValues returns the values in ascending numeric order, which is their
                // declaration order here, and builds a new array on each get.
                return Enum.GetValues(typeof(SpecialInput)) as SpecialInput[];
            }
        }

        public static void Init()
        {
            // Player one is the only gamepad read by every check.
            m_playerIndex = PlayerIndex.One;

            // Names come from the enum's ToString, the same key GetInput uses, so renaming an enum
            // member keeps both sides in step.
            Input.RegisterSpecialInput(SpecialInput.ConfirmPressed.ToString(), CheckConfirmPressed);
            Input.RegisterSpecialInput(SpecialInput.BackPressed.ToString(), CheckBackPressed);
            Input.RegisterSpecialInput(SpecialInput.StartPressed.ToString(), CheckStartPressed);

            Input.RegisterSpecialInput(SpecialInput.DownPressed.ToString(), CheckDownPressed);
            Input.RegisterSpecialInput(SpecialInput.UpPressed.ToString(), CheckUpPressed);
            Input.RegisterSpecialInput(SpecialInput.LeftPressed.ToString(), CheckLeftPressed);
            Input.RegisterSpecialInput(SpecialInput.RightPressed.ToString(), CheckRightPressed);

            Input.RegisterSpecialInput(SpecialInput.Right.ToString(), CheckRight);
            Input.RegisterSpecialInput(SpecialInput.Left.ToString(), CheckLeft);
            Input.RegisterSpecialInput(SpecialInput.Up.ToString(), CheckUp);
            Input.RegisterSpecialInput(SpecialInput.Down.ToString(), CheckDown);

            Input.RegisterSpecialInput(SpecialInput.InteractPressed.ToString(), CheckInteractPressed);
            Input.RegisterSpecialInput(SpecialInput.InventoryPressed.ToString(), CheckInventoryPressed);

            Input.RegisterSpecialInput(SpecialInput.GPRightPressed.ToString(), CheckGPRightPressed);
            Input.RegisterSpecialInput(SpecialInput.GPLeftPressed.ToString(), CheckGPLeftPressed);
            Input.RegisterSpecialInput(SpecialInput.GPDownPressed.ToString(), CheckGPDownPressed);
            Input.RegisterSpecialInput(SpecialInput.GPUpPressed.ToString(), CheckGPUpPressed);

            Input.RegisterSpecialInput(SpecialInput.HudToggle.ToString(), CheckHudTogglePressed);
            Input.RegisterSpecialInput(SpecialInput.PausePressed.ToString(), CheckPausePressed);

            /////////////////////////
            //ACTION BUTTONS START///
            //=============================
            //Jump actions
            Input.RegisterSpecialInput(SpecialInput.JumpHeld.ToString(), CheckJumpHeld);
            Input.RegisterSpecialInput(SpecialInput.JumpPressed.ToString(), CheckJumpPressed);
            Input.RegisterSpecialInput(SpecialInput.JumpReleased.ToString(), CheckJumpReleased);
            //Throw actions
            Input.RegisterSpecialInput(SpecialInput.ThrowHeld.ToString(), CheckThrowHeld);
            Input.RegisterSpecialInput(SpecialInput.ThrowPressed.ToString(), CheckThrowPressed);
            Input.RegisterSpecialInput(SpecialInput.ThrowReleased.ToString(), CheckThrowReleased);
            //Melee actions
            Input.RegisterSpecialInput(SpecialInput.MeleeHeld.ToString(), CheckMeleeHeld);
            Input.RegisterSpecialInput(SpecialInput.MeleePressed.ToString(), CheckMeleePressed);
            Input.RegisterSpecialInput(SpecialInput.MeleeReleased.ToString(), CheckMeleeReleased);
            //=============================
            /////////////////////////
            //ACTION BUTTONS END/////
            /////////////////////////
            Input.RegisterSpecialInput(SpecialInput.MenuTabLeftPressed.ToString(), CheckMenuTabLeftPressed);
            Input.RegisterSpecialInput(SpecialInput.MenuTabRightPressed.ToString(), CheckMenuTabRightPressed);
        }

        /////////////////////////
        //ACTION BUTTONS START///
        //=============================
        //Jump actions
        private static bool CheckJumpHeld()
        {
            // Space held or any jump button held; A and both shoulders count as jump buttons.
            return Input.Keyboard.Check(Keys.Space) || GPButtonDown(GP_BUTTON_JUMP);
        }
        private static bool CheckJumpPressed()
        {
            return Input.Keyboard.Pressed(Keys.Space) || GPButtonPressed(GP_BUTTON_JUMP);
        }
        private static bool CheckJumpReleased()
        {
            return Input.Keyboard.Released(Keys.Space) || GPButtonReleased(GP_BUTTON_JUMP);
        }
        //Throw actions
        private static bool CheckThrowHeld()
        {
            return Input.Mouse.LeftDown || GPButtonDown(GP_BUTTON_THROW) || GP.LeftTrigger > TriggerDownThreshold;
        }
        private static bool CheckThrowPressed()
        {
            // Trigger edges: a previous value of 0.4 and a current one of 0.7 count as pressed,
            // while 0.6 then 0.7 counts only as held. The left trigger also drives
            // MenuTabLeftPressed, so one pull reports both actions.
            return Input.Mouse.LeftClicked || GPButtonPressed(GP_BUTTON_THROW) || GP.LeftTrigger > TriggerDownThreshold && GP.LeftTriggerPrev <= TriggerDownThreshold;
        }
        private static bool CheckThrowReleased()
        {
            // Released needs the value to drop below 0.5 from 0.5 or more; a trigger resting at
            // exactly 0.5 is neither held nor released.
            return Input.Mouse.LeftReleased || GPButtonReleased(GP_BUTTON_THROW) || GP.LeftTrigger < TriggerDownThreshold && GP.LeftTriggerPrev >= TriggerDownThreshold;
        }
        //Melee actions
        private static bool CheckMeleeHeld()
        {
            return Input.Mouse.RightDown || GP.RightTrigger > TriggerDownThreshold || GPButtonDown(GP_BUTTON_MELEE);
        }
        private static bool CheckMeleePressed()
        {
            // Same edge rule as throw, using the right trigger, which also drives
            // MenuTabRightPressed.
            return Input.Mouse.RightClicked || (GP.RightTrigger > TriggerDownThreshold && GP.RightTriggerPrev <= TriggerDownThreshold) || GPButtonPressed(GP_BUTTON_MELEE);
        }
        private static bool CheckMeleeReleased()
        {
            return Input.Mouse.RightReleased || (GP.RightTrigger < TriggerDownThreshold && GP.RightTriggerPrev >= TriggerDownThreshold) || GPButtonReleased(GP_BUTTON_MELEE);
        }
        //=============================
        /////////////////////////
        //ACTION BUTTONS END/////
        /////////////////////////
        private static bool CheckPausePressed() => (Input.Keyboard.Pressed(Keys.Escape) || GP.Pressed(Buttons.Start));

        /// <summary>
        /// Back, which no other action uses: d-pad right is the gamepad's right direction.
        /// </summary>
        private static bool CheckHudTogglePressed() => (Input.Keyboard.Pressed(Keys.Q) || Input.GamePad(m_playerIndex).Pressed(Buttons.Back));
        private static bool CheckStartPressed() => (Input.Keyboard.Pressed(Keys.Enter) || (Input.GamePad(m_playerIndex).Pressed(Buttons.Start)));
		/// <summary>
		/// Space confirms as well as jumps; on the gamepad A or X confirms, and A is also a jump
		/// button.
		/// </summary>
		private static bool CheckConfirmPressed() => (Input.Keyboard.Pressed(Keys.Space) || (GP.Pressed(Buttons.A) || GP.Pressed(Buttons.X)));
        private static bool CheckBackPressed() => (Input.Keyboard.Pressed(Keys.Escape) || (GP.Pressed(Buttons.B)));

        /// <summary>
        /// Stick edge: Y going from 0.2 to 0.5 counts as up pressed, but going from exactly 0.3 to
        /// 0.5 does not, since the previous value must be below 0.3. A d-pad press is an
        /// alternative and is not combined with the stick test.
        /// </summary>
        private static bool CheckGPUpPressed() => (Input.GamePad(m_playerIndex).LeftStick.Y > GP_STICK_THRESHOLD && (Input.GamePad(m_playerIndex).LeftStickPrev.Y < GP_STICK_THRESHOLD) || (Input.GamePad(m_playerIndex).Pressed(Buttons.DPadUp)));
		private static bool CheckGPDownPressed() => (Input.GamePad(m_playerIndex).LeftStick.Y < -GP_STICK_THRESHOLD && (Input.GamePad(m_playerIndex).LeftStickPrev.Y > -GP_STICK_THRESHOLD) || (Input.GamePad(m_playerIndex).Pressed(Buttons.DPadDown)));
		private static bool CheckGPLeftPressed() => (Input.GamePad(m_playerIndex).LeftStick.X < -GP_STICK_THRESHOLD && (Input.GamePad(m_playerIndex).LeftStickPrev.X > -GP_STICK_THRESHOLD) || (Input.GamePad(m_playerIndex).Pressed(Buttons.DPadLeft)));
		private static bool CheckGPRightPressed() => (Input.GamePad(m_playerIndex).LeftStick.X > GP_STICK_THRESHOLD && (Input.GamePad(m_playerIndex).LeftStickPrev.X < GP_STICK_THRESHOLD) || (Input.GamePad(m_playerIndex).Pressed(Buttons.DPadRight)));

		/// <summary>
		/// Keyboard WASD presses fall back to the gamepad edge checks above.
		/// </summary>
		private static bool CheckUpPressed() => (Input.Keyboard.Pressed(Keys.W) || CheckGPUpPressed());
		private static bool CheckDownPressed() => (Input.Keyboard.Pressed(Keys.S) || CheckGPDownPressed());
		private static bool CheckLeftPressed() => (Input.Keyboard.Pressed(Keys.A) || CheckGPLeftPressed());
		private static bool CheckRightPressed() => (Input.Keyboard.Pressed(Keys.D) || CheckGPRightPressed());

		/// <summary>
		/// Held directions read the current stick past 0.3 or a held d-pad, with no previous-frame
		/// test.
		/// </summary>
		private static bool CheckDown() => (Input.Keyboard.Check(Keys.S) || Input.GamePad(m_playerIndex).LeftStick.Y < -GP_STICK_THRESHOLD || Input.GamePad(m_playerIndex).Check(Buttons.DPadDown));
		private static bool CheckUp() => (Input.Keyboard.Check(Keys.W) || Input.GamePad(m_playerIndex).LeftStick.Y > GP_STICK_THRESHOLD || Input.GamePad(m_playerIndex).Check(Buttons.DPadUp));
		private static bool CheckRight() => (Input.Keyboard.Check(Keys.D) || Input.GamePad(m_playerIndex).LeftStick.X > GP_STICK_THRESHOLD || Input.GamePad(m_playerIndex).Check(Buttons.DPadRight));
		private static bool CheckLeft() => (Input.Keyboard.Check(Keys.A) || Input.GamePad(m_playerIndex).LeftStick.X < -GP_STICK_THRESHOLD || Input.GamePad(m_playerIndex).Check(Buttons.DPadLeft));


		/// <summary>
		/// Interact reads E or the X button, and X also confirms.
		/// </summary>
		private static bool CheckInteractPressed() => (Input.Keyboard.Pressed(Keys.E) || GPButtonPressed(GP_BUTTON_INTERACT));
        private static bool CheckInventoryPressed() => (Input.Keyboard.Pressed(Keys.Tab) || Input.GamePad(m_playerIndex).Pressed(Buttons.Y));
		/// <summary>
		/// Keyboard and mouse have no tab bindings; only a shoulder press or a trigger crossing 0.5
		/// switches tabs.
		/// </summary>
		private static bool CheckMenuTabLeftPressed() => (GP.Pressed(Buttons.LeftShoulder) || (GP.LeftTrigger > TriggerDownThreshold && GP.LeftTriggerPrev <= TriggerDownThreshold));
		private static bool CheckMenuTabRightPressed() => (GP.Pressed(Buttons.RightShoulder) || (GP.RightTrigger > TriggerDownThreshold && GP.RightTriggerPrev <= TriggerDownThreshold));

		/// <summary>
		/// Reads one registered action by its enum name.
		/// </summary>
		public static bool GetInput(SpecialInput _input)
        {
            return Input.GetSpecialInput(_input.ToString());
        }

        /// <summary>
        /// Returns true at the first active action and skips the rest; an empty argument list gives
        /// false.
        /// </summary>
        public static bool GetInput(params SpecialInput[] _inputs)
        {
            for (int i = 0; i < _inputs.Length; i++)
            {
                if (Input.GetSpecialInput(_inputs[i].ToString()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shared by the jump, throw, melee and interact checks: true if any button in the array is
        /// down for player one, and false for an empty array.
        /// </summary>
        private static bool GPButtonDown(Buttons[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (Input.GamePad(m_playerIndex).Check(buttons[i]))
                {
                    return true;
                }
            }
            return false;
        }
        private static bool GPButtonPressed(Buttons[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (Input.GamePad(m_playerIndex).Pressed(buttons[i]))
                {
                    return true;
                }
            }
            return false;
        }
        private static bool GPButtonReleased(Buttons[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (Input.GamePad(m_playerIndex).Released(buttons[i]))
                {
                    return true;
                }
            }
            return false;
        }


        // The player index - because Dad force this.
        private static PlayerIndex m_playerIndex;
    }
}
