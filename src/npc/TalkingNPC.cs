/*
 * Holds one ConversationInfo per NPC and turns it into an AnchoredTextSequence when the player
 * interacts, or when a FireNodeEvent tag matches its trigger. InitState fills ConversationInfo
 * from level tags, falling back to the region's generic dialogue. StartConversation and
 * StopConversation bracket each talk through m_talking and the saved wander state. A
 * ConversationOverEvent for this NPC resets that state. Active-priority conversations also shove
 * the player aside, and fullscreen ones add portraits.
 */
using Dad;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace DadQuest.src.npc
{
    public class TalkingNPC : NPC
    {
        /// <summary>
        /// A null value disables interaction (CanInteract), the interaction start and the
        /// FireNodeEvent start.
        /// </summary>
        public NPCConversationInfo ConversationInfo;
        /// <summary>
        /// Hidden and closed when the NPC is removed.
        /// </summary>
        protected MessageBox m_messageBox;

        protected AnchoredTextSequence m_conversation;

        /// <summary>
        /// While true, StartConversation returns the current sequence without starting another.
        /// Only StopConversation clears it.
        /// </summary>
        protected bool m_talking = false;

        public Microsoft.Xna.Framework.Vector2 DefaultConversationOffset;

        public TalkingNPC() : base()
        {
            // Places text above the hitbox. For example, a 40-high hitbox gives an offset of (0,
            // -38).
            DefaultConversationOffset = new Vector2(0, -(m_hitbox.Height * 0.5f) - 18);
        }

        public override void Init(NPCData _data)
        {
            base.Init(_data);

            // HandleEvent only receives what is subscribed here, so both events must be registered
            // for conversation end and node triggers to work.
            SubscribeToEvent(EventType.ConversationOverEvent);
            SubscribeToEvent(EventType.FireNodeEvent);
        }

        protected override void CreateInteractionIndicator()
        {
            CreateDefaultInteractionIndicator(TextureEnum.DialogueMarker, null);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            bool specifiedConversation = false;
            base.InitState(_stateName, _tags, _connections);
            // _tags may be null, which means no tags. Tags are comma-separated.
            string[] split = _tags != null ? _tags.Split(',') : new string[0];

            foreach (string tag in split)
            {
                // A tag qualifies if it contains '|' or "NPC_". Its fields are
                // conversation|sequenceType|priority|canMove|trigger|delay. For example,
                // "NPC_X|Regular|Passive|true|Node1|1.5" fills all six. Missing or unparsable
                // fields fall back to the enum's default value, Fullscreen, Active, false, null
                // and 0. A malformed delay makes float.Parse throw. A later qualifying tag
                // overwrites an earlier one.
                if (tag.Contains('|') || tag.Contains("NPC_"))
                {
                    string[] arguments = tag.Split('|');

                    ConversationTextEnum conversation;
                    Enum.TryParse(arguments.Length > 0 ? arguments[0] : string.Empty, out conversation);

                    TextSequenceType sequenceType;
                    if (!Enum.TryParse(arguments.Length > 1 ? arguments[1] : string.Empty, out sequenceType))
                    {
                        sequenceType = TextSequenceType.Fullscreen;
                    }

                    TextSequencePriorityType priorityType;
                    if (!Enum.TryParse(arguments.Length > 2 ? arguments[2] : string.Empty, out priorityType))
                    {
                        priorityType = TextSequencePriorityType.Active;
                    }

                    bool canMove;
                    bool.TryParse(arguments.Length > 3 ? arguments[3] : string.Empty, out canMove);

                    string eventTriggerString = arguments.Length > 4 ? arguments[4] : null;

                    float triggerDelay = arguments.Length > 5 ? float.Parse(arguments[5], CultureInfo.InvariantCulture) : 0;

                    ConversationInfo = new NPCConversationInfo(conversation, sequenceType, priorityType, canMove, eventTriggerString, triggerDelay);
                    specifiedConversation = true;
                }
            } 

            // ConversationText_Num marks "no generic dialogue" for the region. In that case
            // ConversationInfo is left as it was.
            if (!specifiedConversation)
            {
                ConversationTextEnum genericDialogue = TextManager.GetGenericDialogue(LevelManager.CurrentRegion.Region);
                if (genericDialogue != ConversationTextEnum.ConversationText_Num)
                {
                    ConversationInfo = new NPCConversationInfo(genericDialogue, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
                }
            }
        }

        protected override void HandleInteraction()
        {
            base.HandleInteraction();

            if (ConversationInfo != null)
            {
                // This path passes no turn or fade flags, so both use the StartConversation
                // defaults (true).
                StartConversation(ConversationInfo.Conversation, ConversationInfo.SequenceType, ConversationInfo.PriorityType, ConversationInfo.CanMove);
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            switch (_gameEvent.Type)
            {
                case EventType.ConversationOverEvent:
                    HandleConversationOverEvent((ConversationOverEvent)_gameEvent);
                    break;
                case EventType.FireNodeEvent:
                    HandleFireNodeEvent((FireNodeEvent)_gameEvent);
                    break;
            }
        }

        protected virtual void HandleFireNodeEvent(FireNodeEvent _fireNodeEvent)
        {
            // A FireNodeEvent whose tag equals the trigger string starts the talk. A zero delay
            // starts it at once; otherwise it runs through a named coroutine after the delay.
            if (ConversationInfo != null && _fireNodeEvent.Tag == ConversationInfo.EventTriggerString)
            {
                if (ConversationInfo.TriggerDelay == 0)
                {
                    TryTalk();
                }
                else
                {
                    StartCoroutine("TryTalkDelayed", TryTalkAfterDelay(ConversationInfo.TriggerDelay));
                }
            }
        }

        public IEnumerator TryTalkAfterDelay(float _delay)
        {
            yield return Coroutine.Wait(_delay);
            TryTalk();
        }

        public virtual void TryTalk()
        {
            // Any current conversation is cut off first, which clears m_talking so the new one is
            // not blocked.
            StopConversation(true);
            if (ConversationInfo != null)
            {
                StartConversation(ConversationInfo.Conversation, ConversationInfo.SequenceType, ConversationInfo.PriorityType, ConversationInfo.CanMove,true, ConversationInfo.TurnTowardsPlayer);
            }
        }

        protected override bool CanDisplayInteractionIndicator()
        {
            // The indicator is hidden while a conversation is running.
            return base.CanDisplayInteractionIndicator() && !m_talking;
        }

        protected virtual void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            // Conversation-over events for other objects are ignored.
            if (_event.GameObject == this)
            {
                StopConversation();
            }
        }

        public AnchoredTextSequence StartConversation(ConversationTextEnum _textEnum, TextSequenceType _sequenceType = TextSequenceType.Regular, TextSequencePriorityType _priorityType = TextSequencePriorityType.Passive, bool _canMove = false, bool _fullscreenFade = true, bool _turnTowardsPlayer = true, Vector2? _anchorOffset = null, float _volume = 1f)
        {
            if (!m_talking)
            {
                bool canBegin = true;
                if (_priorityType == TextSequencePriorityType.Active)
                {
                    // An active sequence starts only when no other active one is allowed to block
                    // it. If it can't start, null is returned and no NPC state changes.
                    canBegin = TextSequence.CanBeginActiveTextSequence;
                }

                if (canBegin)
                {
                    Vector2 offset = _anchorOffset.HasValue ? _anchorOffset.Value : DefaultConversationOffset;
                    m_conversation = new AnchoredTextSequence(_textEnum, _sequenceType, _priorityType, this, offset, _fullscreenFade);
                    m_conversation.Volume = _volume;

                    Sequence.Start(m_conversation);

                    if (_turnTowardsPlayer)
                    {
                        TurnTowardsPlayer();
                    }

                    if (_priorityType == TextSequencePriorityType.Active)
                    {
                        PositionPlayerForConversation();
                    }

                    // The wander state is stored so StopConversation can restore it.
                    WasWandering = CanWander;
                    if (!_canMove)
                    {
                        CanWander = false;
                    }

                    m_talking = true;
                }
                else
                {
                    return null;
                }

                // Fullscreen conversations show the dad's portrait and this NPC's portrait. The
                // NPC portrait is found by matching the sprite enum's name to an NPCEnum name, and
                // falls back to the default value if no name matches.
                if (m_conversation != null && _sequenceType == TextSequenceType.Fullscreen)
                {
                    NPCEnum npcEnum;
                    Enum.TryParse(m_data.NPCSprite.ToString(), out npcEnum);

                    m_conversation.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, npcEnum, 0.2f, true, PortraitSide.Right);
                }
            }

            return m_conversation;
        }

        public void StopConversation(bool _abruptEnd = false)
        {
            if (m_conversation != null)
            {
                if (_abruptEnd)
                {
                    m_conversation.StopTextSequence();
                }
                m_conversation = null;
            }

            // Runs even when no conversation exists. Wandering resumes only if the NPC wandered
            // before and CanMove allows it.
            CanWander = WasWandering && CanMove;
            m_talking = false;
        }

        protected override bool CanInteract()
        {
            return ConversationInfo != null && Visible;
        }

        public override void Removed()
        {
            base.Removed();

            if (m_messageBox != null)
            {
                m_messageBox.Visible = false;
                m_messageBox.Close();
            }
        }

        public void PositionPlayerForConversation()
        {
            Player player = LevelManager.CurrentLevelScene.Player;
            // The player is nudged away from the NPC, and the push shrinks with the horizontal gap.
            float xDiff = Position.X - player.Position.X;
            // Worked example: the NPC is at X=100, the player at 92, and both are 32 wide. Then
            // xDiff is 8 and checkWidth is 32, so the influence is 0.75. The velocity becomes
            // (-243.75, -150), pushing the player away and up. At a gap of 32 or more the velocity
            // is set to zero. The player's sprite is unflipped only when the NPC lies to their
            // right.
            float negRelative = -Math.Sign(xDiff);
            float checkWidth = (Sprite.ScaledWidth + player.Sprite.ScaledWidth) * 0.5f;
            float turnInfluence = MathHelper.Clamp(1 - Math.Abs(xDiff / checkWidth), 0, 1);
            player.Physics.Velocity = new Vector2(325f * turnInfluence * negRelative, -200f * turnInfluence);
            player.Sprite.Flippage = -negRelative == 1 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
        }
    }
}
