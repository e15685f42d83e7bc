/*
 * Makes the owning object's graphic pulse in size by adding a sine wave to its scale. Each update
 * looks the graphic up again and does nothing if there is none. Otherwise it removes the previous
 * offset before adding the new one, so the base scale is kept rather than drifting.
 */
using System;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.components
{
    public class TrigScale : Component
    {
        private Graphic m_graphic;
        private Microsoft.Xna.Framework.Vector2 m_amount;
        private Microsoft.Xna.Framework.Vector2 m_offset;
        private float m_rate;
        private float m_timer;

        public TrigScale(float _rate, Microsoft.Xna.Framework.Vector2 _amount)
        {
            m_rate = _rate;
            m_amount = _amount;
        }

        public override void Update()
        {
            m_graphic = (Graphic)GameObject.GetComponent(typeof(Graphic));

            if (m_graphic != null)
            {
                ScaleUpdate();
            }
        }

        private void ScaleUpdate()
        {
            m_timer += Time.DeltaTime * m_rate;

            // Undo last frame's offset first; with an amount of (0.1,0.1), the scale swings
            // between 0.1 below and 0.1 above its base.
            m_graphic.Scale -= m_offset;

            var amount = (float)Math.Sin(m_timer);

            m_offset = m_amount * amount;

            m_graphic.Scale += m_offset;
        }
    }
}
