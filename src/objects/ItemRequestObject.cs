/*
 * Base for button-like objects that ask the player for a heirloom. InitState creates an
 * ItemRequestComponent for the heirloom named by the tags, and interaction fires that component's
 * request. A matching heirloom calls GivenCorrectItem, which switches the button on, and
 * subclasses add effects by overriding the two callbacks. Interaction is allowed until the button
 * is marked used.
 */
using System;

using Microsoft.Xna.Framework;
using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.inventory;
using DadQuest.src.player;

using Dad.components;

using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public abstract class ItemRequestObject : ButtonBase
    {
        #region Attributes

        public ItemRequestComponent RequestComponent;


        #endregion
        #region Init

        public ItemRequestObject() : base(null, null)
        {
        }

        protected override void CreateInteraction()
        {
            m_interact = new PlayerInteractBox(m_hitbox,new Interaction (this, HandleInteraction), CanInteract);
            AddComponent(m_interact);
        }

        protected override void HandleInteraction()
        {
            RequestComponent.HandleInteraction();
        }

        protected override bool CanInteract()
        {
            return !m_used;
        }

        protected virtual void HandleInteract()
        {
            SetState(true, true);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // The request component is created after the base state setup because it needs the
            // tags. SetHeirloomNeeded is virtual, so subclasses such as ChildMachine choose the
            // heirloom.
            base.InitState(_stateName, _tags, _connections);
                    //Add Text
            RequestComponent = new ItemRequestComponent(SetHeirloomNeeded(_tags), GivenCorrectItem, GivenIncorrectItem);
            AddComponent(RequestComponent);
        }

        protected virtual HeirloomEnum SetHeirloomNeeded(string _tags)
        {
           HeirloomEnum heirloom;
           // Null or unknown tags fail to parse and throw, so each object of this type needs an
           // HeirloomEnum name in its tags unless a subclass overrides this method.
           if (!Enum.TryParse(_tags, out heirloom))
            {
               throw new Exception(_tags + "not recognized as an Heirloom. Check your spelling or something");
            }

            return heirloom;
        }
        #endregion
        #region Functions

        public virtual void GivenCorrectItem()
        {
            //set off the puzzle state(via events)
            SetState(true, true);
        }

        public virtual void GivenIncorrectItem()
        {
        }
        protected override void CreateInteractionIndicator()
        {
            CreateDefaultInteractionIndicator();
        }
        #endregion
    }
}
