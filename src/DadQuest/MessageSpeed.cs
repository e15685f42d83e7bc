// MessageSpeed: the named speeds a message box types its text at.
namespace DadQuest
{
    /// <summary>Normal types a letter every 0.05 seconds, Fast one every 0.02.</summary>
    public enum MessageSpeed
    {
        Normal,
        Fast,
    }
}
