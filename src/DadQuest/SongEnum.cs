namespace DadQuest
{
    /// <summary>
    /// Songs that Audio.PlaySong plays by name; each is the music track of the same name
    /// (SfxEnum.MUSIC_&lt;name&gt;).
    /// </summary>
    public enum SongEnum
    {
        DadgeShrine,
    }
}
