/*
 * Invisible switch that turns on when the child's level reaches the integer in its tag. It is
 * checked once after initialisation and again whenever a child level-up completes.
 */
using System;

using Dad;

using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.player.child;
namespace DadQuest.src.objects
{
    public class ChildLevelCheckNode : PassiveButtonBase
    {
        #region Init

        public ChildLevelCheckNode() : base()
        {
            //subscribe to events
            SubscribeToEvent(events.EventType.ChildLevelUpComplete);
         }

        public override void PostInit()
        {
            base.PostInit();

            if (Tag !=  "")
            {
                Check(Tag);
 
            }
        }
        #endregion

        #region Events

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch(_gameEvent.Type)
            {
                case events.EventType.ChildLevelUpComplete:
                    Check(Tag);
                    break;
            }
        }
        #endregion

        #region Functions

        private void Check(string _tag)
        {
            bool result  = false;
            int level;
            // A tag that is not an integer leaves result false, so the node turns off or stays
            // off. For example, tag "3" with level 2 stays off, and after a level-up to 3 the next
            // check turns it on.
            if(Int32.TryParse(_tag, out level ))
            {
                result = ChildStats.Child.Level >= level;


            }

            if(result)
            {
                SetState(true, true);
            }
            else
            {
                // Off is applied only when the node is currently on, while on is applied again on
                // every passing check.
                if(m_state)
                {
                    SetState(false, true);
                }
            }
        }
        #endregion
    }
}
