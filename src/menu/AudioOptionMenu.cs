/*
 * A MenuStack of three sliders, for music, effects and pitch, each 256 wide. m_spacing is set to
 * 74 before the options are added.
 */
namespace DadQuest.src.menu
{
    public class AudioOptionMenu : MenuStack
    {
        public AudioOptionMenu()
        {
            m_spacing = 74;
            AddMenuOption(new SliderMenuOption("Music Volume", 256));
            AddMenuOption(new SliderMenuOption("SFX Volume", 256));
            AddMenuOption(new SliderMenuOption("Sound Pitch", 256));
        }
    }
}
