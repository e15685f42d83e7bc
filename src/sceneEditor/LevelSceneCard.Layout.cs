// LevelSceneCard (layout half): lines the scene's chunk cards up left to right and fits the scene
// bounds around them.
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.sceneEditor
{
    public partial class LevelSceneCard
    {
        /// <summary>
        /// Works out each chunk card's place, in list order from the card's position rightwards
        /// with m_chunkSeparation between them, and the bounds that hold them all. Cards already in
        /// the scene, and the bounds box, ease to their new places over the given seconds.
        /// </summary>
        private void PositionChunks(float _duration)
        {
            m_chunkOffsets.Clear();

            float x = 0;
            int height = 0;
            for (int i = 0; i < m_chunkCards.Count; i++)
            {
                m_chunkOffsets.Add(new Vector2(x, 0));
                x += m_chunkCards[i].Size.X + m_chunkSeparation;
                height = System.Math.Max(height, m_chunkCards[i].Size.Y);
            }
            if (m_chunkCards.Count > 0)
            {
                x -= m_chunkSeparation;
            }

            Rectangle oldBounds = m_sceneBounds;
            m_sceneBounds = new Rectangle(Position.ToPoint(), new Point((int)x, height));

            for (int i = 0; i < m_chunkCards.Count; i++)
            {
                LevelChunkCard card = m_chunkCards[i];
                if (card.Scene != null)
                {
                    card.TweenPosition(new TweenInstance<Vector2>(card.Position, Position + m_chunkOffsets[i], _duration, Ease.QuadOut));
                }
            }

            // The box eases from where it was (from the bounds' own place the first time, when it
            // has none yet) to the new bounds; its Offset is relative to this card.
            Vector4 from = oldBounds.IsEmpty
                ? new Vector4(0, 0, m_sceneBounds.Width, m_sceneBounds.Height)
                : new Vector4(oldBounds.X - Position.X, oldBounds.Y - Position.Y, oldBounds.Width, oldBounds.Height);
            m_boundsTween = new TweenInstance<Vector4>(from, new Vector4(0, 0, m_sceneBounds.Width, m_sceneBounds.Height), _duration, Ease.QuadOut);
            TweenManager.AddTween(m_boundsTween);
        }
    }
}
