/*
 * Shop NPC that runs purchases from toy shop pedestals through conversation. A pedestal calls
 * TryBuy, CannotAfford or NoToyBag, which remember that pedestal and open a fullscreen dialogue.
 * When the shopkeeper's own conversation ends on the "Yes" choice, the remembered ToyShopPedestal
 * is told to Purchase. The default conversation depends on the ShopkeeperVerified flag.
 */
using System;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.src.objects;

namespace DadQuest.src.npc
{
    public class ShopkeeperNPC : TalkingNPC
    {
        public Pedestal CurrentPedestal;

        public override void Init(NPCData _data)
        {
            _data.Init( new Name( "Shop", "Keeper" ), TextureEnum.NPC_Shopkeeper );
            base.Init(_data);
        }

        public override void PostInit()
        {
            base.PostInit();
            // Until ShopkeeperVerified is set, the shopkeeper only gives the no-toy-bag line, with
            // a separate text while in the "RuinsBrother" state.
            if ( Flags.GetBool( FlagType.ShopkeeperVerified ) == false )
            {
                var conversationText = ( this.StateName == "RuinsBrother" ) ? ConversationTextEnum.NPC_Shopkeeper_NoToyBag_Brother : ConversationTextEnum.NPC_Shopkeeper_NoToyBag;
                this.ConversationInfo = new NPCConversationInfo( conversationText );
            }
            else
            {
                this.ConversationInfo = new NPCConversationInfo( ConversationTextEnum.NPC_Shopkeeper_0 );
            }
        }

        public void TryBuy(Pedestal _shopPedestal)
        {
            this.CurrentPedestal = _shopPedestal;
            // The dialogue is anchored half a sprite height above the NPC's position.
            this.StartConversation( ConversationTextEnum.NPC_Shopkeeper_Confirm_0, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, true, true, new Vector2( 0, -this.Sprite.HalfHeight ) );
        }

        public void CannotAfford(Pedestal _shopPedestal)
        {
            this.CurrentPedestal = _shopPedestal;
            this.StartConversation( ConversationTextEnum.NPC_Shopkeeper_CannotAfford_0, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, true, true, new Vector2( 0, -this.Sprite.HalfHeight ) );
        }

        public void NoToyBag( Pedestal _shopPedestal)
        {
            this.CurrentPedestal = _shopPedestal;
            var conversationText = ( this.StateName == "RuinsBrother" ) ? ConversationTextEnum.NPC_Shopkeeper_NoToyBag_Brother : ConversationTextEnum.NPC_Shopkeeper_NoToyBag;
            this.StartConversation( conversationText, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, true, true, new Vector2( 0, -this.Sprite.HalfHeight ) );
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent( _event );
            // Conversation-over events can come from other objects, so only this shopkeeper's own
            // ones are handled.
            if ( _event.GameObject == this )
            {
                if ( this.CurrentPedestal != null )
                {
                    var shopPedestal = this.CurrentPedestal as ToyShopPedestal;
                    if ( shopPedestal != null && _event.LastDialogue.Title == "Yes" )
                    {
                        shopPedestal.Purchase();
                    }

                    // Cleared whatever the answer, so a later conversation cannot buy from a stale
                    // pedestal.
                    this.CurrentPedestal = null;
                }

                // Ending on "Welp" switches the default conversation to the regular shop greeting.
                if ( _event.LastDialogue.Title == "Welp" )
                {
                    this.ConversationInfo = new NPCConversationInfo( ConversationTextEnum.NPC_Shopkeeper_0 );
                }
            }
        }
    }
}
