/*
 * Shows one Choice as a clickable message box. A click inside the box passes the choice to the
 * owning TextSequence. While the box is highlighted, a bordered select box pulses around it.
 * Choice and Sequence are public fields set after construction, and Sequence must be set before
 * the first click.
 */
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest
{
    public class ChoiceBox : MessageBox
    {
        public Choice Choice;
        public TextSequence Sequence;
        public src.components.MouseClickListener ClickListener;

        private Dad.components.BorderBox m_selectBox;
        private bool m_highlighted = false;
        public bool Highlighted { get { return m_highlighted; } }

        public ChoiceBox()
        {
            ClickListener = new DadQuest.src.components.MouseClickListener(Vector2.Zero, TargetMessageRect.Size.ToVector2());
            ClickListener.Clicked = new MouseClickHandler(Clicked);
            AddComponent(ClickListener);

            m_selectBox = new Dad.components.BorderBox(TargetMessageRect.Size + new Point(12, 8), Assets.GetTexture2D(TextureEnum.Border_Select_0), new Point(16, 16));
            m_selectBox.Visible = m_highlighted;
            AddComponent(m_selectBox);
        }

        public override void Update()
        {
            base.Update();

            // Resizes the hit area every frame so clicks follow the box's current target size.
            if (ClickListener != null) { ClickListener.Size = TargetMessageRect.Size.ToVector2(); }

            if (m_highlighted)
            {
                // Cos of TotalTime*3 scaled by 6 and truncated to int swings between -6 and 6; at
                // cos 0.5, bounce is 3 and the border grows 15 px on each axis.
                var bounce = (int)(System.Math.Cos(Time.TotalTime * 3) * 6);
                m_selectBox.Size = TargetMessageRect.Size + new Point(12, 12) + new Point(bounce, bounce);
                // Offsetting by minus half the extra size centres the border on the message rect,
                // e.g. extra 15 gives -7.5.
                m_selectBox.Offset = -(m_selectBox.Size - TargetMessageRect.Size).ToVector2() / 2;
            }
        }

        private void Clicked()
        {
            Sequence.SelectChoice(Choice);
        }

        public void SetHighlighted(bool _value)
        {
            m_highlighted = _value;
            m_selectBox.Visible = m_highlighted;
        }
    }
}
