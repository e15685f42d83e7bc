/*
 * A HUD marker showing a background sprite with a copy of the player child's current frame on top.
 * While visible, each update copies the live child sprite's texture and source rect so the marker
 * follows its animation. When the player has no child, the last frame stays. The constructor reads
 * ChildStats.Child, which must be set by then.
 */
#region Imports

using Dad.components;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;

#endregion Imports

namespace DadQuest.src.hud
{
    public class ChildLocator : DQGameObject
    {
        #region Private variables

        private Sprite m_backSprite;
        private Sprite m_childSprite;

        #endregion Private variables

        #region Public Properties

        public Sprite BackSprite
        {
            get { return m_backSprite; }
        }

        public Sprite ChildSprite
        {
            get { return m_childSprite; }
            set { m_childSprite = value; }
        }

        #endregion Public Properties

        #region Constructor

        public ChildLocator()
            : base(null, null)
        {
            m_backSprite = new Sprite(Assets.GetTexture2D(TextureEnum.HUD_ChildLocator), Rectangle.Empty);
            // The background is anchored at the fixed pixel 23,22 of its texture.
            m_backSprite.Origin = new Vector2(23f, 22f);
            AddComponent(m_backSprite);

            m_childSprite = new Sprite(ChildStats.Child.GetTexture());
            m_childSprite.CenterOrigin();
            AddComponent(m_childSprite);
        }

        #endregion Constructor

        #region Mono Methods

        public override void Update()
        {
            base.Update();

            if (Visible)
            {
                PlayerChild child = PlayerManager.Player.Child;
                if (child != null)
                {
                    m_childSprite.SourceTexture = child.Sprite.SourceTexture;
                    m_childSprite.SourceRect = child.Sprite.SourceRect;
                    // The origin is re-centred after each copy because animation frames may differ
                    // in size.
                    m_childSprite.CenterOrigin();
                }
            }
        }

        #endregion Mono Methods
    }
}
