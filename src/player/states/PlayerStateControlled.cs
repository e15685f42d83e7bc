/*
 * Provides the logic shared by every player state the user steers directly. Update places and
 * shows the aim marker, runs child throwing and quick summon, fires interact, inventory and pause
 * events, and eases the camera offset toward the look direction. CheckStateChange sends the player
 * to Drowning when in water unless sprinting. Subclasses call base.Update and
 * base.CheckStateChange last, so these run after their own logic.
 */
using DadQuest.src.events;
using DadQuest.src.player.child;
using Dad;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework;
using System;
using DadQuest.src.player.child.states;

namespace DadQuest.src.player.states
{
    public class PlayerStateControlled : PlayerState
    {
        public PlayerStateControlled(Player _player, PlayerStateName _name) : base(_player, _name){}

        public override void Exit()
        {
            base.Exit();

            // The marker is hidden on every exit so it doesn't stay on screen in states that don't
            // update it.
            m_player.AimMarker.Visible = false;
        }

        /// <summary>
        /// Drives the throw in stages. First it starts a charge from the Held child state, then it
        /// throws on release. MustClickToStartThrow forces a fresh press, not a held button, before
        /// a charge can begin.
        /// </summary>
        private void ChildThrowing()
        {
            if (m_player.HoldingChild)
            {
                if ((m_player.MustClickToStartThrow && m_player.PlayerInput.ThrowPressed) ||
                    (!m_player.MustClickToStartThrow && m_player.PlayerInput.ThrowHeld))
                {
                    // A charge starts only from the Held child state, so a press during any other
                    // child state is ignored.
                    if (m_player.Child.CurrentState == m_player.Child.GetState(PlayerChildStateName.Held))
                    {
                        //throw kid
                        m_player.Child.GoToState(PlayerChildStateName.DefaultThrowCharge);
                        m_player.MustClickToStartThrow = false;
                    }
                }

                // Once the button is let go, the click requirement is cleared, so a later hold can
                // start a charge.
                if (m_player.MustClickToStartThrow == true)
                {
                    if (m_player.PlayerInput.ThrowHeld == false)
                    {
                        m_player.MustClickToStartThrow = false;
                    }
                }

                if (m_player.Child.CurrentState is PlayerChildStateThrowCharge)
                {
                    if (m_player.PlayerInput.ThrowReleased == true || m_player.PlayerInput.ThrowHeld == false)
                    {
                        if (m_player.Child.CurrentState is PlayerChildStateThrowCharge && m_player.HoldingChild)
                        {
                            // The player switches to Throw before ObjectHolder.ThrowObject runs,
                            // so the throw happens from the Throw state.
                            m_player.GoToState(PlayerStateName.Throw);
                            m_player.ObjectHolder.ThrowObject();
                        }
                    }
                    else if (m_player.HoldingChild && m_player.PlayerInput.ThrowHeld == false)
                    {
                        m_player.Child.GoToState(PlayerChildStateName.Held);
                    }
                }
            }

            // Quick summon is checked even when the player isn't holding the child, and it calls
            // StartSummon on every frame the throw button is held.
            if (m_player.QuickSummonEnabled == true && (m_player.SummoningEnabled == true && m_player.PlayerInput.ThrowHeld))
            {
                m_player.Child.StartSummon(false);
            }
        }

        public override void Update()
        {
            base.Update();

            // For example, a LookDirection of (1, 0) puts the marker 48 units to the right of the
            // player.
            m_player.AimMarker.Offset = m_player.PlayerInput.LookDirection * 48;

            // The marker shows while a held child is charging a throw, or whenever the gamepad
            // right stick is off-center.
            if ((m_player.Child != null && m_player.Child.CurrentState is PlayerChildStateThrowCharge && m_player.ObjectHolder.HeldObject == m_player.Child) || GameInput.GP.RightStick != Vector2.Zero)
            {
                m_player.AimMarker.Visible = true;
            }
            else
            {
                m_player.AimMarker.Visible = false;
            }

            if (m_player.Child != null)
            {
                // Throw handling is skipped during the swing charge, so the same child isn't both
                // swung and thrown.
                if (!(m_player.CurrentState is PlayerStateChildSwingCharge))
                {
                    ChildThrowing();
                }
            }

            if (GameInput.GetInput(GameInput.SpecialInput.InteractPressed))
            {
                EventManager.FireEvent(new PlayerInteractEvent(EventType.PlayerInteractEvent, m_player));
            }

            if (GameInput.GetInput(GameInput.SpecialInput.InventoryPressed) && Flags.GetBool(FlagType.HasDadGear))
            {
                EventManager.FireEvent(new GameEvent(EventType.OpenHeirloomInventory));                      
            }

            if (GameInput.GetInput(GameInput.SpecialInput.PausePressed))
            {
                EventManager.FireEvent(new GameEvent(EventType.OpenExitMenu));
            }

            //Camera follows the player automatically
            if (m_player.CameraFollow && m_player.Scene.CameraControl.Target != null && m_player.Scene.CameraControl.Target.FollowTarget == m_player)
            {
                // The offset moves a fraction 8 * DeltaTime toward its target each frame, about
                // 13% at 60 fps. Math.Sign yields 0 when LookDirection.X is 0, which centers the
                // camera horizontally.
                m_player.Scene.CameraControl.Target.FollowOffset = Vector2.Lerp(
                    m_player.Scene.CameraControl.Target.FollowOffset, 
                    new Vector2(Math.Sign(m_player.PlayerInput.LookDirection.X) * 
                    m_player.Stats.CameraOffsetX, m_player.Stats.CameraOffsetY), 
                    8 * Time.DeltaTime);
            }
        }

        public override Dad.components.State CheckStateChange()
        {

            // Sprint states are exempt, so a sprint is not switched to Drowning by water.
            if (m_player.InWater == true &&
                m_player.CurrentState != m_player.GetState(PlayerStateName.SprintLeft) &&
                m_player.CurrentState != m_player.GetState(PlayerStateName.SprintRight) &&
                m_player.CurrentState != m_player.GetState(PlayerStateName.SprintEnd))
            {                
                return m_player.GetState(PlayerStateName.Drowning);
            }
            return base.CheckStateChange();
        }

    }
}
