using System;
using System.Globalization;
using System.Text;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.cutscenes;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.src.npc
{
    public partial class MeteorologistNPC : TalkingNPC
    {
        /// <summary>
        /// Horizontal shift passed to the run across the field and also added on load when he was
        /// saved, so both end 1100 units to the left.
        /// </summary>
        private float m_walkDistance = -1100;
        private bool m_damaged = false;
        public override void Init(NPCData _data)
        {
            // Init does not call base.Init; it stores the data, sizes the sprite and hitbox from
            // the texture, and subscribes to its events itself.
            m_data = _data;
            m_data.Init(new Name("Meteo", "Man"), TextureEnum.NPC_Loyal_1);
            
            Texture2D sourceTexture = Assets.GetTexture2D(m_data.NPCSprite);
            m_sprite.SourceTexture = sourceTexture;
            m_sprite.SourceRect = sourceTexture.Bounds;
            // Bottom-center origin: a 32 by 48 texture gives an origin of (16, 48), and the hitbox
            // offset of (-16, -48) makes the hitbox cover the sprite above the position.
            m_sprite.Origin = new Vector2(m_sprite.Width / 2, m_sprite.Height);

            m_hitbox.Offset = -m_sprite.Origin;
            m_hitbox.Width = m_sprite.Width;
            m_hitbox.Height = m_sprite.Height;

            SubscribeToEvent(EventType.ConversationOverEvent);
            SubscribeToEvent(EventType.FireNodeEvent);
        }

        protected override Sprite CreateSprite()
        {
            return base.CreateSprite();
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);

            if (_stateName == "Starting")
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_Meteorologist_NaturalWorld, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
            }
            else if (_stateName == "Help")
            {
                // The Monologue string passed here is the same text HandleFireNodeEvent compares
                // against the tag while StoredID is null.
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_Meteorologist_Monologue, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, "Monologue", 0f, false);
                DirectionDef = -1;
                UpdateFacingDirection();
                SubscribeToEvent(EventType.EnemyAttack);
            }
        }

        public override void PostInit()
        {
            base.PostInit();
            // Anchors conversations 7 units above the top of the hitbox; a 48-high hitbox gives
            // (0, -55).
            DefaultConversationOffset = new Vector2(0, -m_hitbox.Height - 7);
            
            if (Flags.GetBool(FlagType.MeteorologistSequenceStarted))
            {
                // SavedMeteorologist is read as a bool here and as an x|y string in the other
                // branch.
                if (Flags.GetBool(FlagType.SavedMeteorologist) == true)
                {
                    ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_Meteorologist_NoArms, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
                    Position += new Vector2(m_walkDistance, 0);
                }
                else
                {
                    ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_Meteorologist_Sarah_1, TextSequenceType.Regular, TextSequencePriorityType.Passive);
                    string[] splitString = Flags.GetString(FlagType.SavedMeteorologist).Split('|');
                    // Both parts are parsed with the invariant culture, then truncated to
                    // integers; 120.7|-35.2 gives (120, -35).
                    int x = (int)float.Parse(splitString[0], CultureInfo.InvariantCulture);
                    int y = (int)float.Parse(splitString[1], CultureInfo.InvariantCulture);
                    Position = new Vector2(x, y);

                    // Rotating 90 degrees lays him on his side, so the hitbox is rebuilt with
                    // width and height swapped and the conversation anchor is moved by half the
                    // sprite height.
                    m_sprite.Rotation = MathHelper.ToRadians(90);
                    m_sprite.Offset = new Vector2(m_sprite.Offset.X, -m_sprite.Width);
                    m_hitbox.Reset((m_hitbox.Offset + new Vector2(m_sprite.HalfWidth, 0)), new Vector2(m_sprite.Height, m_sprite.Width));
                    DefaultConversationOffset += new Vector2(m_sprite.HalfHeight, 0);
                }
            }

            m_canHit = false;
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);

            if (Flags.GetBool(FlagType.MeteorologistSequenceStarted) == false)
            {
                if (_event.GameObject == this)
                {
                    if (_event.LastDialogue.Title == "Help")
                    {
                        StartCoroutine("Run", RunAcrossField(50, -150, m_walkDistance));
                    }
                    else if (_event.LastDialogue.Title == "I")
                    {
                        ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_Meteorologist_Quest, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, "Quest");
                    }
                }
            }
        }

        protected override void HandleFireNodeEvent(FireNodeEvent _fireNodeEvent)
        {
            // StoredID works as a step counter: null accepts only the Monologue tag and moves to
            // Quest, Quest accepts only the Quest tag and moves to ProtectQuestAttempted, and any
            // other value passes nothing to the base handler.
            if (m_data.StoredID == null)
            {
                if (_fireNodeEvent.Tag == "Monologue")
                {
                    base.HandleFireNodeEvent(_fireNodeEvent);
                    m_data.StoredID = "Quest";
                }
            }
            else
            {
                if (m_data.StoredID == "Quest" && _fireNodeEvent.Tag == "Quest")
                {
                    base.HandleFireNodeEvent(_fireNodeEvent);
                    m_data.StoredID = "ProtectQuestAttempted";
                }
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            if (_gameEvent.Type == EventType.EnemyAttack)
            {
                HandleEnemyAttack(_gameEvent as AttackEvent);
            }
        }

        private void HandleEnemyAttack(AttackEvent _event)
        {
            if (_event.Attack.Collider.CollideHitBox(m_hitbox) != null)
            {
                m_damaged = true;
            }
        }

        protected override void CreateInteractionIndicator()
        {
            // Upright when saved or before the sequence starts, otherwise lying down; for a 32 by
            // 48 sprite the indicator offset is (0, -24) upright and (24, -32) lying.
            bool upright = Flags.GetBool(FlagType.SavedMeteorologist) || !Flags.GetBool(FlagType.MeteorologistSequenceStarted);
            CreateDefaultInteractionIndicator(new Vector2(upright ? 0: m_sprite.HalfHeight, upright ? -m_sprite.HalfHeight : -m_sprite.Width));
        }
    }
}
