/*
 * Names the level editor tileset textures and the steps of the bridge sequence.
 */
namespace DadQuest.src.scenes
{
    public enum LevelEditorTexture { TilesetForest, TilesetDesert, TilesetMountain, TilesetUnderworld };
    public enum BridgeSequence { ToDadIsland, ToBridge, End, FLY, TAKE_OFF}
}
