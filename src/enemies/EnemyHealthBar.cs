/*
 * Per-enemy health bar built from a darker backing box and a fill inset by one unit, both tinted
 * by difficulty. Each Update applies any running size tween to the backing box, re-centres it and
 * sizes the fill by the enemy's health fraction. HitAnim is called with the new and previous
 * fractions whenever the fraction drops between frames.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;
using Dad.tween;

namespace DadQuest.src.enemies
{
    public partial class EnemyHealthBar : GameObject
    {
        protected Enemy m_enemy;
        private Box m_topBox;
        private Box m_bottomBox;
        private Point m_defaultSize;

        /// <summary>
        /// Starts at 1, so the first Update calls HitAnim only if the enemy is already below full
        /// health.
        /// </summary>
        private float m_prevHealth = 1.0f;
        private TweenInstance<Vector2> m_tween;

        public Enemy Enemy { get { return m_enemy; } }
        public Vector2 Size { get { return m_bottomBox.Size.ToVector2(); } }

        public EnemyHealthBar(Enemy _enemy)
        {
            RenderLayer = _enemy.RenderLayer;

            m_enemy = _enemy;

            m_defaultSize = new Point(48, 8);

            Color difficultyColor = GetColor(_enemy.EnemyData.Difficulty);

            m_bottomBox = new Box(m_defaultSize, Color.Lerp(difficultyColor, Color.Black, 0.68f));
            // Offsets by half the size so the box is centred on the object; 48x8 gives (-24,-4).
            m_bottomBox.Offset = new Vector2(-m_bottomBox.Size.X / 2, -m_bottomBox.Size.Y / 2);

            // The fill is 2 smaller in each dimension and offset by 1, leaving a one-unit border
            // of backing colour.
            m_topBox = new Box(m_bottomBox.Size - new Point(2, 2), difficultyColor);
            m_topBox.Offset = m_bottomBox.Offset + new Vector2(1.0f, 1.0f);

            AddComponent(m_bottomBox);
            AddComponent(m_topBox);
        }

        

        public override void Added()
        {
            base.Added();
        }

        public override void Update()
        {
            base.Update();

            if(m_tween != null)
            {
                m_bottomBox.Size = m_tween.Value.ToPoint();
                m_bottomBox.Offset = new Vector2(-m_bottomBox.Size.X / 2, -m_bottomBox.Size.Y / 2);
                if(m_tween.Complete)
                {
                    m_tween = null;
                }
            }

            float healthPercentage = m_enemy.Health / m_enemy.EnemyData.Health;

            m_topBox.Offset = m_bottomBox.Offset + new Vector2(1.0f, 1.0f);
            // With a fraction of 0.25 and the default 48-wide backing box, the fill is
            // (int)(0.25*46) = 11 units wide.
            m_topBox.Size = new Point((int)(healthPercentage * (m_bottomBox.Size.X - 2)), m_bottomBox.Size.Y - 2);

            if (healthPercentage < m_prevHealth)
            {
                HitAnim(healthPercentage, m_prevHealth);
            }

            m_prevHealth = healthPercentage;
        }

        public Color GetColor(EnemyDifficulty _difficulty)
        {
            switch (_difficulty)
            {
                case EnemyDifficulty.Green: return Color.LightGreen;
                case EnemyDifficulty.Yellow: return Color.Yellow;
                case EnemyDifficulty.Red: return Color.Red;
                case EnemyDifficulty.Purple: return Color.Purple;
            }
            // Any difficulty not listed falls back to green.
            return Color.Green;
        }
    }
}
