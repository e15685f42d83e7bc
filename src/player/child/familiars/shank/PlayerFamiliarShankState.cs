/*
 * Base state for the shank familiar that brakes it horizontally. Each Update applies X friction of
 * 600 on the ground and 100 in the air. Subclasses that call base.Update get this braking before
 * their own movement.
 */
using Dad.components;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.shank
{
    public class PlayerFamiliarShankState : State
    {
        protected PlayerFamiliarShankChild m_familiar;
        protected PlayerFamiliarShankStateName m_name;

        public PlayerFamiliarShankChild Familiar
        {
            get { return m_familiar; }
        }

        public PlayerFamiliarShankStateName Name
        {
            get { return m_name; }
        }

        public PlayerFamiliarShankState(PlayerFamiliarShankChild _familiar, PlayerFamiliarShankStateName _name)
        {
            m_familiar = _familiar;
            m_name = _name;
        }

        public override void Update()
        {
            base.Update();

            //Slow
            if (m_familiar.OnGround)
            {
                m_familiar.Physics.ApplyFriction(Dad.Axis2D.X, 600f);
            }
            else
            {
                m_familiar.Physics.ApplyFriction(Dad.Axis2D.X, 100f);
            }
        }
    }
}
