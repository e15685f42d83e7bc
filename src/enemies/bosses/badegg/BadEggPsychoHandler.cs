// BadEggPsychoHandler: the bad egg fight's psychotic backdrop, a throbbing dark colour over the
// sky and behind the rest of the level while the egg lives.
using System;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.bosses.badegg
{
    public class BadEggPsychoHandler : GameObject
    {
        private static readonly Color s_dark = new Color(27, 2, 5);
        private static readonly Color s_bright = new Color(90, 10, 60);

        private readonly EnemyBadEgg m_egg;
        private readonly Box m_box;
        private float m_time;

        public BadEggPsychoHandler(EnemyBadEgg _egg) : base("BadEggPsychoHandler")
        {
            m_egg = _egg;
            RenderSetting.Type = RenderSettingType.Screen;
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Background_Parallax);
            m_box = AddComponent(new Box(Screen.Dimensions.ToPoint(), s_dark));
        }

        /// <summary>Puts the backdrop into the egg's scene; it leaves once the egg is dead.</summary>
        public void ActivatePsychoticBackground()
        {
            if (Scene == null)
            {
                m_egg.Scene.AddGameObject(this);
            }
        }

        public override void Update()
        {
            base.Update();
            m_time += Time.DeltaTime;
            m_box.Color = Color.Lerp(s_dark, s_bright, 0.5f + 0.5f * (float)Math.Sin(m_time * 4f));
            if (!m_egg.Alive)
            {
                Scene.RemoveGameObject(this);
            }
        }
    }
}
