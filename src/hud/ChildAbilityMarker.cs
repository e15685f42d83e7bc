/*
 * Draws an ability icon on a dark bordered square, with a grey box over the top that covers the
 * share of mana not yet filled. The constructor adds the back box, the icon and the front box in
 * that order. SetManaPercent only stores the value, and Update turns it into the front box's
 * height each frame. Update also applies a running scale tween to the back box.
 */
#region Imports

using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion Imports

namespace DadQuest.src.hud
{
    public class ChildAbilityMarker : DQGameObject
    {
        #region Private variables

        private Sprite m_abilityMarker;
        private BorderBox m_backBox;
        private BorderBox m_frontBox;
        private bool m_selected;
        private TweenInstance<Vector2> m_scaleTween;
        private float m_manaPercent;
        
        #endregion

        #region Constructor

        public ChildAbilityMarker(Texture2D _abilityIcon)
            : base(null, null)
        {
            RenderSetting.Type = RenderSettingType.World;

            m_backBox = new BorderBox(new Point(32,32), Assets.GetTexture2D(TextureEnum.Border_Black_1), new Point(4,4));
            AddComponent(m_backBox);

            m_abilityMarker = new Sprite(_abilityIcon);
            m_abilityMarker.CenterOrigin();
            m_abilityMarker.Offset = m_backBox.Size.ToVector2() / 2f;
            AddComponent(m_abilityMarker);

            m_frontBox = new BorderBox(new Point(32, 0), Assets.GetTexture2D(TextureEnum.Border_Black_1), new Point(4, 4));
            m_frontBox.Color = new Color(109, 111, 121);
            AddComponent(m_frontBox);
        }

        #endregion

        #region Public methods

        public void SetManaPercent(float _percent)
        {
            m_manaPercent = _percent;
        }

        #endregion Public methods

        #region Mono Methods

        #region Update Methods

        public override void Update()
        {
            base.Update();

            if (m_scaleTween != null && !m_scaleTween.Complete)
            {
                m_backBox.Size = m_scaleTween.Value.ToPoint();
            }

            // Moving the box up by its extra height keeps its bottom edge at 32. A size of 40
            // gives an offset of -8.
            m_backBox.Offset = new Vector2(0, -(m_backBox.Size.Y - 32));
            // The icon sits a fixed 16,16 from the box's top-left corner, not at half of the
            // current size.
            m_abilityMarker.Offset = m_backBox.Offset + new Vector2(16, 16);

            // With a mana percent of 0.25 and a height of 32, the cover is (int)(32*0.75) = 24
            // pixels high, measured down from the top of the back box.
            m_frontBox.Size = new Point(m_backBox.Size.X, (int)(m_backBox.Size.Y * (1f - m_manaPercent)));
            m_frontBox.Offset = m_backBox.Offset;
        }

        #endregion Update Methods

        #endregion Mono Methods
    }
}
