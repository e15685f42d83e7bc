/*
 * Lets an object ask the player for a specific heirloom and react to what it is given.
 * HandleInteraction fires a request event that names the owning object, the required heirloom and
 * a message. The constructor subscribes to HeirloomGiven events. When one names this owner as
 * receiver, the heirloom's type is compared with the required one. The result invokes either the
 * correct-item or the incorrect-item callback passed in at construction.
 */
using System;

using Dad;

using DadQuest.src.events;
using Microsoft.Xna.Framework;
using DadQuest.src.inventory;
namespace DadQuest.src.components
{
    public class ItemRequestComponent : DQComponent
    {
        #region Attributes

        protected HeirloomEnum m_heirloomNeeded;

        //delegates   
        public delegate void VoidDelegate();

        public VoidDelegate GivenCorrectItem;
        public VoidDelegate GivenIncorrectItem;

        #endregion

        #region Properties

        public HeirloomEnum HeirloomNeeded
        {
            get { return m_heirloomNeeded; }
            set { m_heirloomNeeded = value; }
        }
        #endregion

        #region Init

        protected string m_requestMessage = "";
        public ItemRequestComponent(HeirloomEnum _requiredHeirloom, VoidDelegate _correctItem, VoidDelegate _incorrectItem)
        {
            // HandleEvent receives every HeirloomGiven event in the game, so the receiver check
            // below limits the reaction to this component's owner.
            SubscribeToEvent(events.EventType.HeirloomGiven);

            m_heirloomNeeded = _requiredHeirloom;
            GivenCorrectItem = _correctItem;
            GivenIncorrectItem = _incorrectItem;
        }
        #endregion

        #region Functions

        public void HandleInteraction()
        {
            // The owning object is sent along so that a later HeirloomGivenEvent can name it as
            // receiver and be matched in HandleEvent.
            EventManager.FireEvent(new HeirloomRequestEvent(DQGameObject, m_heirloomNeeded, m_requestMessage));
        }
        #endregion

        #region Events

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch (_gameEvent.Type)
            {
                case events.EventType.HeirloomGiven:
                    HeirloomGivenEvent givenEvent = (HeirloomGivenEvent)_gameEvent;
                    if(givenEvent.Receiver == DQGameObject)
                    {
                        ReceivedItem(givenEvent.Heirloom);
                    }
                break;
            }
        }

        private void ReceivedItem(HeirloomData _heirloom)
        {
            // A null heirloom triggers neither callback. Only the heirloom type is compared, so
            // any heirloom of the required type counts as correct.
            if(_heirloom != null)
            {
                if(_heirloom.HeirloomType == m_heirloomNeeded)
                {
                    //Check if the heirloom match, if they do then play some form of animation Or function??
                    GivenCorrectItem();
                }
                else
                {
                    //play the wrong Item Fuction (start conversation etc)
                    GivenIncorrectItem();
                }
            }
        }
        #endregion
    }
}
