/*
 * Push button that can only be pressed once every connected button is on. m_locks keeps the last
 * known state of each connected ButtonBase, refreshed from ButtonEvents, and CheckOpen folds these
 * states into m_open. Pressing while open and unused toggles the button on. Any other press sets
 * m_try, which Update turns into a one-frame attempt texture before showing the ready or used
 * texture again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dad;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Dad.components;
using DadQuest.src.cutscenes;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.events;
using DadQuest.src.components;

namespace DadQuest.src.objects
{
    public class TryButton : ButtonBase
    {
        /// <summary>
        /// Keyed by connected button; a false value keeps this button locked.
        /// </summary>
        private Dictionary<GameObject, bool> m_locks;
        private Texture2D m_readyTexture;
        private Texture2D m_attempTexture;
        private Texture2D m_usedTexture;

        public bool m_open = false;
        public bool m_try = false;

        public TryButton()
            : base()
        {
            this.m_locks = new Dictionary<GameObject, bool>();
            this.SubscribeToEvent( EventType.ButtonEvent );
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);

            // A saved "On" state starts the button already used.
            if ( _stateName == "On" )
            {
                this.m_used = true;
            }
            
        }

        protected override Sprite CreateSprite()
        {
            this.m_readyTexture = Assets.GetTexture2D( TextureEnum.Object_PushButton );
            this.m_attempTexture = Assets.GetTexture2D( TextureEnum.Object_PushButtonAttempt );
            this.m_usedTexture = Assets.GetTexture2D( TextureEnum.Object_PushButtonUsed );
            this.m_sprite = new Sprite( this.m_readyTexture );
            this.m_sprite.Origin = new Vector2( this.m_readyTexture.Width / 2, this.m_readyTexture.Height );
            return this.m_sprite;
        }

        protected override void CreateHitBox()
        {
            // The hitbox matches the sprite and is anchored at its bottom-centre origin.
            this.m_hitbox = new HitBox( -this.m_sprite.Width / 2, -this.m_sprite.Height, this.m_sprite.Width, this.m_sprite.Height );
            this.AddComponent( this.m_hitbox );
        }

        protected override void CreateInteraction()
        {
            this.m_interact = new PlayerInteractBox( m_hitbox, new Interaction( this, this.HandleInteraction ), null );
            this.AddComponent( this.m_interact );
        }

        protected override void HandleInteraction()
        {
            // For example, with two connected buttons where one is off, m_open is false and a
            // press only shows the attempt texture.
            if ( !this.m_used && this.m_open )
            {
                this.m_try = false;
                this.ToggleState( true );
            }
            else
            {
                this.m_try = true;
            }
        }

        public override void PostInit()
        {
            base.PostInit();

            if ( this.HasConnections )
            {
                foreach ( var con in this.Connections )
                {
                    var button = con as ButtonBase;
                    if ( button != null )
                    {
                        // Seeded from current states, so buttons that are already on before any
                        // event count as open.
                        this.m_locks[button] = button.State;
                    }
                }

                // With no connections CheckOpen never runs and m_open stays false, so every press
                // is only an attempt.
                this.CheckOpen();
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            switch( _gameEvent.Type )
            {
                case EventType.ButtonEvent:
                    {
                        var buttonEvent = (ButtonEvent)_gameEvent;
                        if (this.HasConnections && this.Connections.Contains(buttonEvent.Source) && buttonEvent.Source is ButtonBase)
                        {
                            // Adds or overwrites the source's entry with the state carried by the
                            // event.
                            this.m_locks[buttonEvent.Source] = buttonEvent.State;
                            this.CheckOpen();
                        }

                        break;
                    }
            }
        }

        private void CheckOpen()
        {
            bool allOpen = true;

            // An empty dictionary leaves allOpen true.
            foreach ( var kVal in this.m_locks )
            {
                if ( kVal.Value == false )
                {
                    allOpen = false;
                }
            }

            this.m_open = allOpen;
        }

        public override void Update()
        {
            base.Update();

            if ( m_try )
            {
                // Cleared straight away, so the attempt texture shows for a single Update before
                // the next one restores the ready or used texture.
                m_sprite.SourceTexture = m_attempTexture;
                m_try = false;
            }
            else if( !this.m_used )
            {
                this.m_sprite.SourceTexture = m_readyTexture;
            }
            else
            {
                this.m_sprite.SourceTexture = this.m_usedTexture;
            }
        }
    }
}
