/*
 * Raisable pedestal holding a PedestalObject that the player can take. An "OFF" tag or a
 * PedestalActivationEvent lowers or raises it. The animation moves the pedestal's sprite offset,
 * while Update keeps the held object sitting on top. Taking the object fires a PedestalEvent,
 * hides the object and records Data.Obtained, which then blocks both interaction and the
 * indicator. Subclasses create the held object and decide what taking it does.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.events;
using DadQuest.src.player;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DadQuest.src.objects
{
    public abstract class Pedestal : InteractableObject
    {
        /// <summary>
        /// Persistent pedestal data; Obtained gates interaction and is restored through Init.
        /// </summary>
        public PedestalData             Data;
        /// <summary>
        /// True when raised. AnimatePedestalState sets it at the start, so interaction follows the
        /// target state at once.
        /// </summary>
        public bool                     m_activeState;
        protected bool                  m_flipped;

        public PedestalObject           PedestalObject;

        public Pedestal () : base()
        {
            SubscribeToEvent(EventType.PedestalActivationEvent);
        }

        public void Init (PedestalData _data)
        {
            Data = _data;

            // Hides the object and fires the PedestalEvent, so PedestalObject must already exist;
            // InitState creates it.
            if(Data.Obtained)
            {
                SetPedestalStateToObtained();
            }
        }

        public override void InitState (string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // Starts raised; an "OFF" tag lowers it.
            CreatePedestalObject();
            SetPedestalState(true);

            base.InitState(_stateName, _tags, _connections);
        }

        protected override void CheckTag (string _tag)
        {
            if(_tag == "flip")
            {
                // m_flipped is read when a subclass sets up the held object's sprite.
                m_flipped = _tag.Contains("flip");
            }
            else if("OFF" == _tag)
            {
                SetPedestalState(false);
            }
        }

        public override void PostInit ()
        {
            base.PostInit();

            if(m_indicator != null && PedestalObject != null)
            {
                // Moves the interaction prompt up by the held object's height so it sits above the
                // object.
                m_indicator.PositionOffset += new Vector2(0, -PedestalObject.Sprite.Height);
            }
        }
        protected override void CreateInteractionIndicator ()
        {
            CreateDefaultInteractionIndicator();
        }

        protected override Sprite CreateSprite ()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_Pedestal));
            m_sprite.Origin = new Vector2(m_sprite.HalfHeight, m_sprite.Height);
            return m_sprite;
        }

        protected override void CreateHitBox ()
        {
            // The box starts at the sprite's corner, measured back from the origin, and covers the
            // whole sprite.
            m_hitbox = new HitBox(-Sprite.Origin, Sprite.Size);
            AddComponent(m_hitbox);
		}

        protected override void CreateInteraction ()
        {
            m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, HandleInteraction), CanInteract);
            AddComponent(m_interact);
        }

        protected override bool CanInteract ()
        {
            return !Data.Obtained && m_activeState;
        }

        protected abstract void CreatePedestalObject ();

        protected virtual void PlacePedestalObject ()
        {
            // Centred on the pedestal and resting on the hitbox top, shifted by the sprite offset
            // so the object sinks with the pedestal.
            PedestalObject.Position = new Vector2(Position.X, m_hitbox.Bounds.Top + Sprite.Offset.Y);
        }

        public virtual void TakeObject ()
        {
            SetPedestalStateToObtained();
        }

        protected void SetPedestalStateToObtained ()
        {
            // The event is fired first, so connected pedestals react before this one hides its
            // object and is marked obtained.
            EventManager.FireEvent(new PedestalEvent(EventType.PedestalEvent, this));

            PedestalObject.Visible = false;
            Data.Obtained = true;
        }

        public virtual IEnumerator AnimatePedestalState (bool _targetState, float _duration = 1.0f)
        {
            m_activeState = _targetState;

            if(_targetState)
            {
                // Raising: the offset eases back to zero and the object climbs by the same amount.
                TweenInstance<Vector2> pedestalTween = new TweenInstance<Vector2>(Sprite.Offset, Vector2.Zero, _duration);
                Tween.StartVector2(pedestalTween, 0);

                TweenInstance<Vector2> objectTween = new TweenInstance<Vector2>(PedestalObject.Position, PedestalObject.Position - Sprite.Offset, _duration);
                Tween.StartVector2(objectTween, 0);

                while(!pedestalTween.Complete)
                {
                    Sprite.Offset = pedestalTween.Value;
                    PedestalObject.Position = objectTween.Value;

                    yield return null;
                }
            }
            else
            {
                // Lowering: the offset goes to the pedestal's height plus the object's height. For
                // a 32-tall pedestal and a 16-tall object that is 48, which sinks both out of
                // view.
                TweenInstance<Vector2> pedestalTween = new TweenInstance<Vector2>(Sprite.Offset, new Vector2(0, Sprite.ScaledHeight + PedestalObject.Sprite.Height), _duration);
                Tween.StartVector2(pedestalTween, 0);

                TweenInstance<Vector2> objectTween = new TweenInstance<Vector2>(PedestalObject.Position, PedestalObject.Position + new Vector2(0, Sprite.Height + PedestalObject.Sprite.Height), _duration);
                Tween.StartVector2(objectTween, 0);

                while(!pedestalTween.Complete)
                {
                    Sprite.Offset = pedestalTween.Value;
                    PedestalObject.Position = objectTween.Value;

                    yield return null;
                }
            }

            // Snaps to the exact final state once the tween completes.
            SetPedestalState(_targetState);
        }

        public void SetPedestalState (bool _activeState)
        {
            m_activeState = _activeState;

			if (_activeState)
            {
                m_sprite.Offset = new Vector2(0, 0);
            }
            else
            {
                // Uses the same lowered offset as the animation, so starting lowered looks the
                // same as the end of a lowering.
                m_sprite.Offset = new Vector2(0, m_sprite.ScaledHeight + PedestalObject.Sprite.Height);
            }	

            PlacePedestalObject();
        }

        protected override void HandleEvent (GameEvent _gameEvent)
        {
            base.HandleEvent (_gameEvent);

            switch(_gameEvent.Type)
            {
                case EventType.PedestalActivationEvent:
                    HandlePedestalActivationEvent((PedestalActivationEvent)_gameEvent);
                    break;
            }
        }

        public override void Update ()
        {
            base.Update();

            if(PedestalObject != null)
            {
                // Re-placed every frame from the current offset, using the same formula as
                // PlacePedestalObject.
                PedestalObject.Position = new Vector2(Position.X, m_hitbox.Bounds.Top + Sprite.Offset.Y);
            }
        }

        protected override bool CanDisplayInteractionIndicator ()
        {
            return base.CanDisplayInteractionIndicator() && !Data.Obtained;
        }

        protected virtual void HandlePedestalActivationEvent (PedestalActivationEvent _pedestalActivationEvent)
        {
            if(_pedestalActivationEvent.ID == ID)
            {
                // A newer activation cancels any animation in progress, so the latest request
                // wins.
                StopAllCoroutines();
                StartCoroutine("Activation", AnimatePedestalState(_pedestalActivationEvent.State, _pedestalActivationEvent.Duration));
            }
        }
    }
}
