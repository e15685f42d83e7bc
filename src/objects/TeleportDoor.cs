/*
 * Interactable door that moves the player to a connected TeleportDoor. In PostInit, connected
 * ButtonBase objects become locks seeded with their current state, and a connected TeleportDoor
 * supplies the destination 48 units above it. Each ButtonEvent from a connected button updates its
 * lock. CheckOpen opens the door only if every lock is true and a destination exists, sets the
 * frame, and fires a LockedObjectEvent. Interaction teleports the player only while open.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.objects;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;
using System;
using DadQuest.Data;

namespace DadQuest.src.objects
{
    public class TeleportDoor : InteractableObject
    {

        /// <summary>
        /// Last known pressed state of each connected button.
        /// </summary>
        private Dictionary<GameObject, bool> m_locks = new Dictionary<GameObject, bool>();
        /// <summary>
        /// Starts true, but CheckOpen in PostInit recomputes it.
        /// </summary>
        private bool m_open = true;
        private bool m_hasConnectedDoor;
        private Vector2 m_teleportPos = new Vector2(0, 0);
        private bool m_hasButtonConnections = false;

        public TeleportDoor() : base(null, null)
        {
            this.SubscribeToEvent(src.events.EventType.ButtonEvent);
        }
        
        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
            // The state name picks the texture suffix; an empty one falls back to the current
            // region's name.
            string tex = _stateName;

            if (string.IsNullOrEmpty(tex))
            {
                tex = DadQuest.src.levelgeneration.LevelManager.CurrentRegion.Region.ToString();
            }

            

            // Load the appropriate texture
            TextureEnum texEnum;
            
            // Falls back to the tutorial texture when no TextureEnum named "Object_TeleportDoor_"
            // plus the suffix exists.
            Microsoft.Xna.Framework.Graphics.Texture2D texture = Assets.GetTexture2D(TextureEnum.Object_TeleportDoor_Tutorial);
            if (Enum.TryParse("Object_TeleportDoor_" + tex.ToString(), out texEnum))
            {
                texture = Assets.GetTexture2D(texEnum);
            }

            // Replaces the sprite made by CreateSprite. The texture is split into two frames, each
            // half its width: a 128-wide texture yields two 64-wide frames, and an odd width loses
            // a pixel to integer division.
            RemoveComponent(m_sprite);
            m_sprite = new AnimatedSprite(texture, (uint)(texture.Width / 2), (uint)texture.Height);
            m_sprite.Origin = new Vector2(m_sprite.Width / 2.0f, m_sprite.Height);

            AnimatedSprite.AddAnimation("Open", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("Closed", new int[] { 0 }, 0f, false);

            AnimatedSprite.PlayAnimation("Open");
            AddComponent(AnimatedSprite);

        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_OpenDoor), default(Rectangle));
            m_sprite.Origin = new Vector2(m_sprite.Width/2.0f, m_sprite.Height);
            return m_sprite;
        }

        protected override void CreateHitBox()
        {
            m_hitbox = new HitBox(-m_sprite.Width / 2f, -m_sprite.Height, m_sprite.Width, m_sprite.Height);
            AddComponent(m_hitbox);
        }

        protected override void CreateInteraction()
        {
            m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, HandleInteraction));
            AddComponent(m_interact);
        }

        protected override void HandleInteraction()
        {
            if (m_open && m_hasConnectedDoor)
            {
                Audio.PlaySound(SfxEnum.ENV_Movement, 0.6f);
                // Moves the instance named "player" straight to the stored destination, with no
                // scene transition.
                SceneManager.CurrentScene.GetInstance("player").Position = m_teleportPos;
            }
        }

        protected override bool CanInteract()
        {
            // Only Active is checked here; HandleInteraction itself refuses while closed or
            // without a destination.
            return Active;
        }


        public override void PostInit()
        {
            base.PostInit();

            if (this.HasConnections)
            {
                foreach (GameObject connection in Connections)
                {
                    if (connection is ButtonBase)
                    {
                        // Seeds the lock from the button's state at PostInit, so buttons pressed
                        // before the first event still count.
                        m_locks[connection] = (connection as ButtonBase).State;
                        m_hasButtonConnections = true;
                    }

                    else if (connection is TeleportDoor)
                    {
                        m_hasConnectedDoor = true;
                        m_teleportPos = new Vector2(connection.Position.X, connection.Position.Y - 48);
                    }
                }
            }

            CheckOpen();

        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch (_gameEvent.Type)
            {
                case EventType.ButtonEvent:
                    EvaluateConnections((ButtonEvent)_gameEvent);
                    break;
            }
        }

        private void EvaluateConnections(ButtonEvent _buttonEvent)
        {
            if (HasConnections)
            {
                // Ignores events from buttons that are not among this door's connections.
                if (Connections.Contains(_buttonEvent.Source) && _buttonEvent.Source is ButtonBase)
                {
                    m_locks[_buttonEvent.Source] = _buttonEvent.State;
                    CheckOpen();
                }
            }
        }

        /// <summary>
        /// Recomputes the lock and fires a LockedObjectEvent on every call, even when the state did
        /// not change.
        /// </summary>
        private void CheckOpen()
        {
            
            src.objects.LockState state = src.objects.LockState.Unlocked;
            if (m_hasButtonConnections)
            {
                foreach (var lockState in m_locks)
                {
                    // If we find a lock that is false, don't open
                    if (!lockState.Value)
                    {
                        state = src.objects.LockState.Locked;
                    }
                }
            }
            

            // No portal to open to
            if (!m_hasConnectedDoor)
            {
                // No destination forces the door locked whatever the buttons say.
                state = src.objects.LockState.Locked;
            }
                if (state == src.objects.LockState.Unlocked)
                {
                    AnimatedSprite.PlayAnimation("Open");
                    m_open = true;
                }
                else
                {
                    AnimatedSprite.PlayAnimation("Closed");
                    m_open = false;
                }

            EventManager.FireEvent(new LockedObjectEvent(src.events.EventType.LockedObjectEvent, state, this));
        }
        protected override void CreateInteractionIndicator()
        {
            CreateDefaultInteractionIndicator();
        }
        protected override bool CanDisplayInteractionIndicator()
        {
            // Hides the indicator while the door is closed.
            return base.CanDisplayInteractionIndicator() && m_open;
        }
    }
}
