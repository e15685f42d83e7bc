/*
 * Button with no sprite, hitbox or interaction that the player cannot use; subclasses change its
 * state through SetState.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;





namespace DadQuest.src.objects
{
    public class PassiveButtonBase : ButtonBase
    {


        #region Init
        public PassiveButtonBase() : base(null, null)
        {
        }
        #endregion

        protected override bool CanInteract()
        {
            return false;
        }

        protected override void CreateHitBox()
        {
            //No need for this.
        }
        protected override void CreateInteraction()
        {
            //no need for this as well.
        }
        protected override Sprite CreateSprite()
        {
            //Nor here
            return null;
        }

        protected override void HandleInteraction()
        {
        }
    }
}
