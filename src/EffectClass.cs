/// <summary>
/// Lists relative paths to eleven .fx effect files under Assets\effect, in alphabetical order.
/// </summary>
public static class EffectClass
{
    /// <summary>
    /// Backslashes are doubled since regular C# string literals treat one as an escape.
    /// </summary>
    public static string[] pathArray = 
    {
        "Assets\\effect\\blur.fx",
        "Assets\\effect\\circle.fx",
        "Assets\\effect\\colorEdit.fx",
        "Assets\\effect\\fadeToBlack.fx",
        "Assets\\effect\\fadeToWhite.fx",
        "Assets\\effect\\glitch.fx",
        "Assets\\effect\\laser.fx",
        "Assets\\effect\\ripple.fx",
        "Assets\\effect\\screen.fx",
        "Assets\\effect\\spokes.fx",
        "Assets\\effect\\triangle.fx",
    };
}
