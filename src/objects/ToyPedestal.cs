/*
 * Pedestal that holds a toy named by its state name. The toy's sprite is looked up by the same
 * name in TextureEnum, and taking the toy fires an ItemReceived event with the toy's data. A
 * PedestalEvent naming a connected pedestal deactivates this one.
 */
using System;
using Dad;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.inventory;
using Dad.components;
using DadQuest.src.events;

namespace DadQuest.src.objects
{
    public class ToyPedestal : Pedestal
    {
        public ToyEnum m_toyEnum;
        protected bool m_toyExists = false;

        public ToyPedestal()
            : base()
        {
            this.SubscribeToEvent( EventType.PedestalEvent );
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // A state name that is not a ToyEnum name leaves m_toyExists false, so no object is
            // placed.
            this.m_toyExists = Enum.TryParse( _stateName, out this.m_toyEnum );
            base.InitState(_stateName, _tags, _connections);
        }

        protected override void CreatePedestalObject()
        {
            if ( this.m_toyExists )
            {
                TextureEnum toyTex;
                // Relies on a TextureEnum member sharing the toy's name; if none does, toyTex is
                // the enum's zero value.
                Enum.TryParse( this.m_toyEnum.ToString(), out toyTex );
                this.PedestalObject = PoolManager.Create<PedestalObject>( Vector2.Zero );
                // Drawn on the pedestal's layer, as the child pedestal's is (a new object's layer 0
                // put it in front of every menu).
                this.PedestalObject.RenderLayer = RenderLayer;
                this.PedestalObject.ChangeSprite( toyTex );
                // Mirrors the toy when the pedestal is flipped.
                this.PedestalObject.Sprite.Flippage = this.m_flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

                this.PlacePedestalObject();
            }
        }

        protected override void HandleInteraction()
        {
            // Interacting always calls TakeObject, so subclasses change what taking means by
            // overriding it.
            TakeObject();
        }

        public override void TakeObject()
        {
            base.TakeObject();

            ToyData toyInfo = Inventory.CreateToyInfo( this.m_toyEnum );
            EventManager.FireEvent( new ItemEvent( EventType.ItemReceived, toyInfo ) );
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent( _gameEvent );
            switch( _gameEvent.Type )
            {
                case EventType.PedestalEvent:
                {
                    this.HandlePedestalActivated( (PedestalEvent)_gameEvent );
                    break;
                }
            }
        }

        public void HandlePedestalActivated( PedestalEvent _pedestalEvent )
        {
            // Only events about pedestals connected to this one deactivate it.
            if ( this.ConnectionsContain( _pedestalEvent.Pedestal ) )
            {
                this.Active = false;
            }
        }
    }
}
