// ScreenOverlay: an object drawn in screen pixels over the whole level, just behind the HUD, for
// effects that cover the screen such as a fade.
using Dad;

namespace DadQuest.src.particles
{
    public class ScreenOverlay : DQGameObject
    {
        public ScreenOverlay() : base("ScreenOverlay", null)
        {
            RenderSetting.Type = RenderSettingType.Interface;
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HUD) + 1;
        }
    }
}
