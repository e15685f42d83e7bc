namespace DadQuest
{
    /// <summary>
    /// Regular is 0 and is the default value for this type.
    /// </summary>
    public enum TextSequenceType
    {
        Regular,
        Fullscreen
    }
    /// <summary>
    /// Active is 0, so a default TextSequencePriorityType value is Active.
    /// </summary>
    public enum TextSequencePriorityType
    {
        Active,
        Passive
    }
}
