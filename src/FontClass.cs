/// <summary>
/// Lists relative paths to the three sprite font files under Assets\font.
/// </summary>
public static class FontClass
{
    public static string[] pathArray = 
    {
        "Assets\\font\\Calibri_10px.spritefont",
        "Assets\\font\\Default.spritefont",
        "Assets\\font\\Default_Bold.spritefont",
    };
}
