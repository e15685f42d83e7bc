/*
 * Shows the child's experience as a bar filled in proportion to ExpPercentage, with a framed
 * portrait of the child beside it. The constructor and ResetPortrait both read ChildStats.Child
 * without a null check, so a child must exist when they run. Update skips its resize while the
 * child is null.
 */
#region Imports

using Dad;
using Dad.components;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

#endregion Imports

namespace DadQuest.src.hud
{
    public class ChildExpBar : GameObject
    {
        #region Private variables

        protected BorderBox m_expBackBox;
        protected Box m_barBack;
        protected Box m_barFront;
        private BorderBox m_portraitBack;
        private Sprite m_portrait;
        private Color m_barFrontColor = Color.LightBlue;
        private Color m_barBackColor = Color.MidnightBlue;

        #endregion Private variables

        #region Constructor

        public ChildExpBar()
            : base()
        {

            m_portraitBack = new BorderBox(new Point(27,27), Assets.GetTexture2D(TextureEnum.Border_ExpPortrait), new Point(4,4));
            // The portrait frame starts at x 110, so it overlaps the last 3 pixels of the 113-wide
            // bar border.
            m_portraitBack.Offset = new Vector2(110f, 0f);
            AddComponent(m_portraitBack);
            m_expBackBox = new BorderBox(new Point(113, 15), Assets.GetTexture2D(TextureEnum.Border_ExpBar), new Point(5,5));
            AddComponent(m_expBackBox);

            m_barBack = new Box(new Point(105, 7), Color.MidnightBlue);
            // The 105 by 7 bar sits at 5,4 inside the border, leaving 3 pixels to its right and 4
            // below it.
            m_barBack.Offset = new Vector2(5, 4);
            AddComponent(m_barBack);
            // This first width truncates, while Update rounds up.
            m_barFront = new Box(new Point((int)(m_barBack.Size.X * ChildStats.Child.ExpPercentage), m_barBack.Size.Y), Color.LightBlue);
            m_barFront.Offset = m_barBack.Offset;
            AddComponent(m_barFront);

            UpdateBarColors(ChildStats.Child.ClassType);
            ResetPortrait();
        }

        #endregion Constructor

        #region Mono Methods

        #region Mono Methods

        public override void Update()
        {
            base.Update();

            if (ChildStats.Child != null)
            {
                float expPercent = ChildStats.Child.ExpPercentage;
                // Rounding up shows any progress at all. At 0.5 percent, 105*0.005 = 0.525 becomes
                // 1 pixel rather than 0.
                int xSize = (int)Math.Ceiling(m_barBack.Size.X * expPercent);
                m_barFront.Size = new Point(xSize, m_barBack.Size.Y);
            }
        }

        #endregion Mono Methods

        #endregion

        #region Public Methods

        public void UpdateBarColors(ChildClassType _classType)
        {
            // The front is set to white and the back to black, replacing the LightBlue and
            // MidnightBlue set earlier.
            m_barFrontColor = new Color(255,255,255);
            m_barBackColor = new Color(000,000,000);
            m_barFront.Color = m_barFrontColor;
            m_barBack.Color = m_barBackColor;
        }

        #endregion Public Methods

        /// <summary>
        /// Call this again after the child's texture changes. The sprite is created on the first
        /// call; later calls only swap its texture.
        /// </summary>
        internal void ResetPortrait()
        {
            Texture2D texture = ChildStats.Child.GetTexture();
            if (m_portrait == null)
            {
                m_portrait = new Sprite(texture);
                AddComponent(m_portrait);
            }
            else
                m_portrait.SourceTexture = texture;

            // A bottom-centre origin anchors the portrait by its feet.
            m_portrait.Origin = new Vector2(texture.Width / 2, texture.Height);
            // With the frame at (110,0) and 27 on each side, the feet land at (110+13, 27-4) =
            // (123,23), since 27/2 is integer division.
            m_portrait.Offset = m_portraitBack.Offset + new Vector2((m_portraitBack.Size.X / 2), ((float)m_portraitBack.Size.Y - 4));
            m_portrait.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
        }
    }
}
