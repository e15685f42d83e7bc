/*
 * Command that stores the BGSpriteData it was built with.
 */
namespace DadQuest.src.bgeditor.commands
{
    public class CreateSpriteCommand : Dad.Command
    {
        BGSpriteData m_spriteData;

        public CreateSpriteCommand(BGSpriteData data)
        {
            m_spriteData = data;
        }
    }
}
