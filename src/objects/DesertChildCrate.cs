/*
 * A crate holding the DesertChildNPC that drives the rescue progress stored in
 * FlagType.SavedDesertChild. FireNodeEvents play escalating calls for help and raise the int
 * progress from 1 to 4. Interacting plays a debris line through a SpeakerComponent and marks the
 * flag "SpokenTo". Breaking the crate before the rescue is complete makes the child talk. The
 * child's own conversation-over handling then starts the walk home and sets progress to 5. Once
 * progress reaches 5, PostInit marks the child saved and removes the crate on load.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.player;
using DadQuest.src.npc;
using DadQuest.src.levelgeneration;
using DadQuest.Data;

namespace DadQuest.src.objects
{
    public class DesertChildCrate : BreakableCrate
    {
        private HitBox m_interactHitBox;
        public SpeakerComponent SpeakerComponent;
        private DesertChildNPC m_desertChild;

        public DesertChildCrate() : base()
        {
            // Base subscriptions are dropped, so this crate reacts only to FireNodeEvent.
            UnsubscribeFromAllEvents();
            SubscribeToEvent(EventType.FireNodeEvent);

            m_canHit = false;
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);

            // The first held object must be the DesertChildNPC. Otherwise the field is null and
            // Destroy fails when the child is meant to talk.
            m_desertChild =  m_heldObjects[0] as DesertChildNPC;
        }

        public override void PostInit()
        {
            base.PostInit();
            // Below progress 5 the crate gets its speaker. At 5 or more the child has already
            // left, so the saved bool is set and the crate is removed without a speaker.
            if (Flags.GetInt(FlagType.SavedDesertChild) < 5)
            {
                SpeakerComponent = new SpeakerComponent(new ConversationInfo(ConversationTextEnum.NPC_DesertChild_HeardDebris, TextSequenceType.Regular, TextSequencePriorityType.Active, false));
                AddComponent(SpeakerComponent);
            }
            else
            {
                Flags.SetBool(FlagType.SavedDesertChild, true);
                SceneManager.CurrentScene.RemoveGameObject(this);
            }
        }

        protected override void CreateInteraction()
        {
            base.CreateInteraction();

            // An already-saved child gets no interaction box. The box matches the sprite but is
            // raised 2 units and sits on an empty collision layer.
            if (!Flags.GetBool(FlagType.SavedDesertChild))
            {
                m_interactHitBox = new HitBox(new Microsoft.Xna.Framework.Vector2(-Sprite.HalfWidth, -Sprite.HalfHeight - 2), Sprite.Size);
                m_interactHitBox.CollisionLayer = "";

                AddComponent(m_interactHitBox);

                m_interact = new PlayerInteractBox(m_interactHitBox, new Interaction(this, HandleInteraction, InteractionType.Normal), CanInteract);
                AddComponent(m_interact);
            }
        }

        protected override void HandleInteraction()
        {
            StartBoxConversation();
        }

        public void StartBoxConversation()
        {
            // The text is anchored 75 units below the crate (positive Y is downward).
            SpeakerComponent.StartAnchoredConversation(new Microsoft.Xna.Framework.Vector2(0, 75), true);

            Flags.SetString(FlagType.SavedDesertChild, "SpokenTo");
        }

        public void HeardDebrisBroken()
        {
            // The speech plays only if the crate is still intact and has a speaker. The "SpokenTo"
            // mark is written in every case.
            if (!m_destroyed)
            {
                if (SpeakerComponent != null)
                {
                    SpeakerComponent.ConversationInfo = new ConversationInfo(ConversationTextEnum.NPC_DesertChild_HeardDebris, TextSequenceType.Regular, TextSequencePriorityType.Active, false);
                    SpeakerComponent.StartAnchoredConversation(new Microsoft.Xna.Framework.Vector2(0, 75), true);
                }
            }
            Flags.SetString(FlagType.SavedDesertChild, "SpokenTo");
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_Crate_Breakable));
            m_sprite.CenterOrigin();

            return m_sprite;
        }

        protected override int SetHealth()
        {
            return 2;
        }

        protected override void PlayDestroySound()
        {
            Audio.PlaySound(SfxEnum.ENV_CrateBreak, 0.5f, 0f, 0, 0.5f);
        }

        public override void Destroy()
        {
            base.Destroy();

            // Only an unrescued child is asked to talk. Its conversation ending then triggers the
            // walk home coroutine in DesertChildNPC.
            if (!Flags.GetBool(FlagType.SavedDesertChild))
            {
                m_desertChild.TryTalk();
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            switch (_gameEvent.Type)
            {
                case EventType.FireNodeEvent:
                    HandleFireNodeEvent((FireNodeEvent)_gameEvent);
                    break;
            }
        }

        private void HandleFireNodeEvent(FireNodeEvent _event)
        {
            if (!Flags.GetBool(FlagType.SavedDesertChild))
            {
                // Each step plays once and only while progress is below it, so the steps can't
                // repeat. A later tag firing first skips the earlier ones. For example, at
                // progress 0, "DesertChild_Scared_0" sets 3, and a later "DesertChild_NeedHelp_0"
                // (which needs progress below 1) is ignored.
                if (_event.Tag == "DesertChild_NeedHelp_0" && Flags.GetInt(FlagType.SavedDesertChild) < 1)
                {
                    Sequence.Start(new AnchoredTextSequence(ConversationTextEnum.NPC_DesertChild_NeedHelp_0, TextSequenceType.Regular, TextSequencePriorityType.Active, this, new Microsoft.Xna.Framework.Vector2(0, -50), true));
                    Flags.SetInt(FlagType.SavedDesertChild, 1);
                }
                else if (_event.Tag == "DesertChild_NeedHelp_1" && Flags.GetInt(FlagType.SavedDesertChild) < 2)
                {
                    Sequence.Start(new AnchoredTextSequence(ConversationTextEnum.NPC_DesertChild_NeedHelp_1, TextSequenceType.Regular, TextSequencePriorityType.Active, this, new Microsoft.Xna.Framework.Vector2(0, -50), true));
                    Flags.SetInt(FlagType.SavedDesertChild, 2);
                }
                else if (_event.Tag == "DesertChild_Scared_0" && Flags.GetInt(FlagType.SavedDesertChild) < 3)
                {
                    Sequence.Start(new AnchoredTextSequence(ConversationTextEnum.NPC_DesertChild_Scared_0, TextSequenceType.Regular, TextSequencePriorityType.Active, this, new Microsoft.Xna.Framework.Vector2(0, -50), true));
                    Flags.SetInt(FlagType.SavedDesertChild, 3);
                }
                else if (_event.Tag == "DesertChild_Scared_1" && Flags.GetInt(FlagType.SavedDesertChild) < 4)
                {
                    Sequence.Start(new AnchoredTextSequence(ConversationTextEnum.NPC_DesertChild_Scared_1, TextSequenceType.Regular, TextSequencePriorityType.Active, this, new Microsoft.Xna.Framework.Vector2(0, -50), true));
                    Flags.SetInt(FlagType.SavedDesertChild, 4);
                }
            }
        }

        protected override void CreateInteractionIndicator()
        {
            CreateDefaultInteractionIndicator(new Microsoft.Xna.Framework.Vector2(0, -44));
        }

        protected override void InteractIndicatorAppear()
        {
            base.InteractIndicatorAppear();
        }

        protected override bool CanInteract()
        {
            // Interaction is blocked while the speaker is mid-line, so the debris conversation
            // can't be restarted over itself.
            return base.CanInteract() && !SpeakerComponent.IsSpeaking;
        }
    }
}
