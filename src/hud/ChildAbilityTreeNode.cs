/*
 * A skill-tree node made of a highlight frame, a back box and an icon, all centred on the node's
 * position. The constructor adds only the highlight. Init creates the back box and icon, so it
 * must run before SetRevealed, SetSelected or SetUnlocked, which use them. Three flags (revealed,
 * unlocked and selected) decide the box texture through GetBoxTexture and the icon tint through
 * UpdateIconColor. SetSelected starts a size tween, and Update applies it each frame.
 */
#region Imports

using Dad.components;
using Dad.tween;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion Imports

namespace DadQuest.src.hud
{
    public class ChildAbilityTreeNode : DQGameObject
    {
        #region Private members

        private bool m_unlocked;
        private bool m_selected;
        private bool m_revealed;
        private BorderBox m_backBox;
        private Sprite m_icon;
        private BorderBox m_highlightBox;
        private TweenInstance<Vector2> m_scaleTween;
        private ChildAbilityData m_ability;

        #endregion Private members

        #region Public properties

        public ChildAbilityData Ability
        {
            get { return m_ability; }
        }

        public Rectangle Bounds
        {
            get
            {
                // The bounds are centred on the position. At position (100,100) with a 48 box,
                // this gives (76,76,48,48).
                return new Rectangle(Position.ToPoint() - new Point(m_backBox.Size.X / 2, m_backBox.Size.Y / 2), m_backBox.Size);
            }
        }

        #endregion Public properties

        #region Constructor

        public ChildAbilityTreeNode()
            : base(null, null)
        {
            m_highlightBox = new BorderBox(new Point(64,64), Assets.GetTexture2D(TextureEnum.Border_SkillTree_Highlight), new Point(8,8));
            // A negative half-size offset centres the 64 frame on the node: -32,-32.
            m_highlightBox.Offset = -m_highlightBox.Size.ToVector2() / 2f;
            // m_selected is still false here, so the highlight starts hidden.
            m_highlightBox.Visible = m_selected;
            AddComponent(m_highlightBox);
        }

        #endregion Constructor

        #region Public methods


        public void Init(ChildAbilityData _ability)
        {
            m_ability = _ability;
            // Init may be called again with another ability. The back box and icon are created
            // only once and then reused.
            if (m_backBox == null)
            {
                m_backBox = new BorderBox(new Point(48, 48), GetBoxTexture(), new Point(8, 8));
                m_backBox.Offset = -m_backBox.Size.ToVector2() / 2f;
                AddComponent(m_backBox);
            }
            
            if (m_icon == null)
            {
                m_icon = new Sprite(Assets.GetTexture2D(_ability.Icon));
                m_icon.CenterOrigin();
                AddComponent(m_icon);
            }
            else
            {
                m_icon.SourceTexture = Assets.GetTexture2D(_ability.Icon);
                // The source rect is reset to the new texture's full bounds so that CenterOrigin
                // centres on the whole image, since textures may differ in size.
                m_icon.SourceRect = m_icon.SourceTexture.Bounds;
                m_icon.CenterOrigin();
            }
        }

        public void SetRevealed(bool _revealed)
        {
            m_revealed = _revealed;
            m_backBox.SourceTexture = GetBoxTexture();
            UpdateIconColor();
        }

        /// <summary>
        /// A hidden node's icon is black. A revealed node's icon is white if it is unlocked or
        /// selected, and dark grey otherwise.
        /// </summary>
        private void UpdateIconColor()
        {
            if (m_revealed)
            {
                if (m_unlocked)
                {
                    m_icon.Color = Color.White;
                }
                else
                {
                    if (m_selected)
                    {
                        m_icon.Color = Color.White;
                    }
                    else
                    {
                        m_icon.Color = Color.DarkGray;
                    }
                }
            }
            else
            {
                m_icon.Color = Color.Black;
            }
        }

        #endregion Public methods

        #region Mono Methods
                
        public override void Update()
        {
            base.Update();

            // The tween is applied whenever one exists, even after it finishes, so the box holds
            // the final size. The offset is recomputed each time to keep the box centred.
            if (m_scaleTween != null)
            {
                m_backBox.Size = m_scaleTween.Value.ToPoint();
                m_backBox.Offset = -m_backBox.Size.ToVector2() / 2f;
            }
        }
        
        #endregion Mono Methods

        #region Non-Mono fucntions
        /// <summary>
        /// A selected node shows its highlight and its box grows from 48 to 56 pixels over a tenth
        /// of a second (shrinking back when deselected); the box texture and icon tint follow.
        /// </summary>
        public void SetSelected(bool _selected)
        {
            m_selected = _selected;
            m_highlightBox.Visible = m_selected;
            m_backBox.SourceTexture = GetBoxTexture();
            UpdateIconColor();

            // The tween starts from the box's current size, so toggling selection mid-animation
            // continues from wherever it is.
            m_scaleTween = new TweenInstance<Vector2>(m_backBox.Size.ToVector2(), Vector2.One * (m_selected ? 56 : 48), 0.1f);
            Tween.StartVector2(m_scaleTween, 0f);
        }

        public void SetUnlocked(bool _unlocked)
        {
            m_unlocked = _unlocked;
            // Only the box texture is refreshed here; the icon tint is not recomputed.
            m_backBox.SourceTexture = GetBoxTexture();
        }

        public Texture2D GetBoxTexture()
        {
            if (m_revealed)
            {
                if (m_unlocked)
                {
                    return Assets.GetTexture2D(TextureEnum.Border_SkillTreeNode_Unlocked);
                }
                else
                {
                    if (m_selected)
                    {
                        return Assets.GetTexture2D(TextureEnum.Border_SkillTreeNode_Locked_Selected);
                    }

                    return Assets.GetTexture2D(TextureEnum.Border_SkillTreeNode_Locked);
                }
            }
            else
            {
                // An unrevealed node uses the same texture as a locked, selected one.
                return Assets.GetTexture2D(TextureEnum.Border_SkillTreeNode_Locked_Selected);
            }
        }
        #endregion Non-Mono fucntions
    }
}
