/// <summary>
/// Numbers nineteen layers from 0 to 18, so ordering by value puts Background_Sky lowest and
/// DebugOverlay highest. RenderLayer_Num equals their count.
/// </summary>
public enum RenderLayerEnum
{
    Background_Sky = 0,
    Background_Parallax = 1,
    BackgroundTiles = 2,
    Building = 3,
    Door = 4,
    NPC = 5,
    Enemy = 6,
    Player = 7,
    PlayerChild = 8,
    PlayerArm = 9,
    Ground = 10,
    InteractionIndicator = 11,
    PassiveMessagebox = 12,
    HUD = 13,
    HudMenu = 14,
    FullscreenMessageboxTint = 15,
    FullscreenMessagebox = 16,
    FullscreenPortraits = 17,
    DebugOverlay = 18,
    RenderLayer_Num = 19,
}
