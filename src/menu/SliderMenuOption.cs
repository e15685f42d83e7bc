/*
 * A menu option that draws a horizontal slider from Box components. It has a line, a 12x16 handle
 * and three 2x16 tick marks. While the option is selected, holding left or right moves a value
 * clamped to 0–1 at one unit per second of frame time. The handle's position is recomputed from
 * that value every frame. Selecting the option turns every Box component red, and deselecting
 * turns them back to black.
 */
using System;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.menu
{
    public class SliderMenuOption : MenuOption
    {
        private int m_width;
        private Box m_sliderBox;
        private Box m_sliderLine;
        private float m_sliderValue = 0.5f;
        public SliderMenuOption(string _title, int _width) : base(_title, null)
        {
            m_width = _width;
            // The offsets use integer division, so a width of 256 puts the line at x −64 and the
            // ticks at −64, +64 and −1 (a 2-wide mark around 0).
            m_sliderLine = new Box(new Point(m_width, 4), Color.Black, new Vector2(-m_width/4, 16));
            m_sliderBox = new Box(new Point(12, 16), Color.Black, new Vector2(0, 12));

            AddComponent(m_sliderLine);
            AddComponent(m_sliderBox);
            AddComponent(new Box(new Point(2, 16), Color.Black, new Vector2(-m_width / 4, 12)));
            AddComponent(new Box(new Point(2, 16), Color.Black, new Vector2(m_width / 4, 12)));
            AddComponent(new Box(new Point(2, 16), Color.Black, new Vector2(-1, 12)));
        }

        public override void Update()
        {
            base.Update();

            if(m_selected)
            {
                if (GameInput.GetInput(GameInput.SpecialInput.Left))
                {
                    // Scaling by DeltaTime makes a full sweep take one second of holding,
                    // independent of frame rate.
                    m_sliderValue = Math.Max(0, m_sliderValue - Time.DeltaTime);
                }
                if (GameInput.GetInput(GameInput.SpecialInput.Right))
                {
                    m_sliderValue = Math.Min(1, m_sliderValue + Time.DeltaTime );
                }
            }


            // The handle moves from −width/4 across (width/2 − 6) pixels; with width 256 and value
            // 0.5 that is −64 + 122·0.5 = −3.
            m_sliderBox.Offset = new Vector2(-m_width/4 + (m_width/2 - 6)* m_sliderValue, 12);
        }

        public override void SetSelected(bool _selected)
        {
            base.SetSelected(_selected);

            if (_selected)
            {
                // Every Box component is recoloured, including the line, the handle and the three
                // ticks.
                foreach (Box box in GetComponents<Box>())
                {
                    box.Color = Color.Red;
                }
            }
            else
            {
                foreach(Box box in GetComponents<Box>())
                {
                    box.Color = Color.Black;
                }
            }
        }

    }
}
