/*
 * Draws a badge tray with a column of badge sprites and shows or hides each one as badges are
 * gained or lost. The constructor builds every sprite up front, sets each one's first visibility
 * from the inventory, and subscribes to the badge added and removed events. HandleEvent then looks
 * up the sprite for the event's badge type in the dictionary and toggles it.
 */
#region Imports

using Dad.components;
using DadQuest.src.events;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

#endregion Imports

namespace DadQuest.src.hud
{
    public class BadgeBelt : DQGameObject
    {
        #region Private variables

        private Dictionary<BadgeEnum, Sprite> m_badgeSprites;
        private Sprite m_beltSprite;

        #endregion Private variables

        #region Public Properties

        public Vector2 Size
        {
            get
            {
                return new Vector2(m_beltSprite.ScaledWidth, m_beltSprite.ScaledHeight);
            } 
        }
        #endregion

        #region Constructor

        public BadgeBelt()
            : base(null, null)
        {
            m_beltSprite = new Sprite(Assets.GetTexture2D(TextureEnum.InventoryMenu_BadgeTray));
            AddComponent(m_beltSprite);

            m_badgeSprites = new Dictionary<BadgeEnum, Sprite>();
            // The loop casts the integers 0 through count minus two to badges, so the enum value
            // at count minus one gets no sprite and no dictionary entry.
            for (int i = 0; i < Enum.GetValues(typeof(BadgeEnum)).Length - 1; ++i)
            {
                BadgeEnum _enumValue = (BadgeEnum)i;
                Sprite _badgeSprite = new Sprite(Assets.GetTexture2D(GetBadgeTexture(_enumValue)));
                _badgeSprite.CenterOrigin();
                // Scale is set before Offset because the offset reads ScaledHeight, which must
                // already reflect the doubled size.
                _badgeSprite.Scale = Vector2.One * 2;
                // Each badge is centred horizontally and placed a third of the leftover height
                // below the one before it. For a belt 120 high and a badge 24 high, the step is
                // (120-24)/3 = 32, giving y values of 24, 56 and 88.
                _badgeSprite.Offset = new Vector2(m_beltSprite.ScaledWidth / 2.0f, _badgeSprite.ScaledHeight + (i * ((m_beltSprite.ScaledHeight - _badgeSprite.ScaledHeight) / 3.0f)));
                AddComponent(_badgeSprite);
                m_badgeSprites.Add(_enumValue, _badgeSprite);
                // A badge counts as owned when HasBadge returns something other than null.
                _badgeSprite.Visible = Inventory.HasBadge(_enumValue) != null;
            }

            SubscribeToEvent(events.EventType.BadgeAdded);
            SubscribeToEvent(events.EventType.BadgeRemoved);
        }

        #endregion Constructor

        #region Event Overrides methods
        protected override void HandleEvent(events.GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            if (_gameEvent is BadgeEvent)
            {
                BadgeEvent badgeEvent = (BadgeEvent)_gameEvent;
                if (badgeEvent.Type == events.EventType.BadgeAdded)
                {
                    // The indexer needs the badge type to be one created in the constructor;
                    // otherwise the dictionary throws.
                    m_badgeSprites[badgeEvent.Badge.BadgeType].Visible = true;
                }
                else if (badgeEvent.Type == events.EventType.BadgeRemoved)
                    m_badgeSprites[badgeEvent.Badge.BadgeType].Visible = false;
            }
        }

        #endregion Event Overrides methods

        #region Non-Mono methods

        /// <summary>
        /// Any badge value not listed falls back to the forest texture.
        /// </summary>
        private TextureEnum GetBadgeTexture(BadgeEnum _badgeEnum)
        {
            switch (_badgeEnum)
            {
                case BadgeEnum.Badge_Desert:
                    return TextureEnum.Badge_Desert;
                case BadgeEnum.Badge_Mountain:
                    return TextureEnum.Badge_Mountain;
                case BadgeEnum.Badge_Forest:
                    return TextureEnum.Badge_Forest;
                default:
                    return TextureEnum.Badge_Forest;
            }
        }

        #endregion Non-Mono methods
    }
}
