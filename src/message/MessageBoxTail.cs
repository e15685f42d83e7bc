/*
 * A tail sprite that points from a message box toward a target object. Its offset is recomputed at
 * construction and in each LateUpdate, so it follows both the box and the target after they have
 * moved. On removal it drops both references.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.message
{
    public class MessageBoxTail : Sprite
    {
        private MessageBox m_parentMessageBox;
        public MessageBox ParentMessageBox { get { return m_parentMessageBox; } }
        private GameObject m_target;
        public GameObject Target { get { return m_target; } set { m_target = value; } }
        private Vector2 m_targetOffset;

        private float m_bufferRoom;

        public MessageBoxTail(MessageBox _parentMessageBox, GameObject _target, float _scale, float _bufferRoom = 8) : base(Assets.GetTexture2D(TextureEnum.MessageBoxTail), default(Microsoft.Xna.Framework.Rectangle))
        {
            m_parentMessageBox = _parentMessageBox;
            m_target = _target;
            m_bufferRoom = _bufferRoom;
            Scale = Vector2.One * _scale;
            CenterOrigin();
            // The origin is centred horizontally but sits on the top edge, so the Y offsets below
            // measure from the tail's top.
            m_origin.Y = 0;

            MoveToTargetPosition();
        }

        public override void LateUpdate()
        {
            base.LateUpdate();

            MoveToTargetPosition();
        }

        private void MoveToTargetPosition()
        {
            SpriteEffects flippage = SpriteEffects.None;

            Rectangle mR = m_parentMessageBox.CurrentMessageRect;
            bool faceUp = false;
            float x = mR.Width * 0.5f;

            if (m_target != null)
            {
                // A target above the box centre puts the tail on the top edge, flipped to point
                // up; otherwise the tail hangs below. With no target, it stays centred below.
                faceUp = m_target.Position.Y < mR.Center.Y;

                Vector2 targetDir = m_target.Position - mR.Center.ToVector2();
                flippage = faceUp ? SpriteEffects.FlipVertically : SpriteEffects.None;

                x = m_target.Position.X - mR.Left;
            }

            // Keeps the tail inside the box with a scaled buffer; for a width of 200, scaled width
            // 16 and buffer 8 at scale 1, the range is 8 to 176.
            x = MathHelper.Clamp(x,
                0 + m_bufferRoom * Scale.X,
                mR.Width - ScaledWidth - m_bufferRoom * Scale.X);

            var v = (faceUp ? 1 : -1);

            // v is +1 facing up and -1 facing down, so either way the tail overlaps the box edge
            // by 3 scaled units; at scale 2 with scaled height 20 facing up, Y = 6 - 20 = -14.
            var forwardPosition = new Vector2(x, (3 * v * Scale.Y) - ScaledHeight);
            var backwardPosition = new Vector2(x, mR.Height + 3 * v * Scale.Y);

            m_targetOffset = faceUp ? forwardPosition : backwardPosition;

            Offset = m_targetOffset;
            Flippage = flippage;
        }

        public override void Removed()
        {
            base.Removed();
            m_target = null;
            m_parentMessageBox = null;
        }
    }
}
