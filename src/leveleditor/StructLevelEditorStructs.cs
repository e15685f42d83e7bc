using System;
namespace DadQuest.src.leveleditor
{
    /// <summary>
    /// Describes one tileset: its name, the texture it is cut from, and the tile size.
    /// </summary>
    public struct TilesetData
    {
        // Meta data
        public String Name;
        public String SourceTexture;
        // The size of the tiles in pixels
        public int TileWidth;
        public int TileHeight;
    }

    /// <summary>
    /// Properties of one level chunk as stored by the level editor.
    /// </summary>
    public struct ChunkProperties
    {
        public String Name;
        public String Tag;
        public String Region;
        public int Act;
        public String Abilities;
        public int Difficulty;

        /// <summary>
        /// Vertical positions on the left and right edges of the chunk.
        /// </summary>
        public int LeftY;
        public int RightY;

        // The size of the level in pixels
        public int Width;
        public int Height;
        // The size of the map in tiles
        public int NumColumns;
        public int NumRows;
        // Size of each tile in pixels
        public int TileWidth;
        public int TileHeight;
    }

}
