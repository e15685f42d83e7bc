/*
 * Text-entry object that acts when its own entry is confirmed: it sets its state on and writes the
 * entered text as a string into a Flags entry named by its level tags.
 */
using System;
using Dad;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Dad.components;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.ui;
using DadQuest.src.cutscenes;
using DadQuest.src.events;

namespace DadQuest.src.objects
{
    public class SetFlagTextObject : TextEntryObject
    {
        private FlagType m_targetFlag;

        public SetFlagTextObject()
        {
            this.SubscribeToEvent( EventType.TextEntryConfirm );
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
            // The whole tag string must be a FlagType name; otherwise the target flag keeps the
            // enum's zero value.
            Enum.TryParse<FlagType>( _tags, out this.m_targetFlag );
        }

        protected override void EvaluatePassword(ObjectMessageEvent _objectMessageEvent)
        {
            if ( _objectMessageEvent.Object == this )
            {
                this.SetState( true );
                Flags.SetString( this.m_targetFlag, _objectMessageEvent.Message );
            }
            
        }
    }
}
