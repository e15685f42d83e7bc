/*
 * Looks up loaded game content by enum. Each getter turns the enum value into its name and uses
 * that name as the key into a name-keyed dictionary inherited from the base class, so an enum
 * member with no loaded entry throws KeyNotFoundException. The NPC, chunk, level, tower and
 * child-class getters first re-parse the name into TextureEnum or JsonEnum. That step requires
 * both enums to share the member name exactly, and Enum.Parse throws ArgumentException when they
 * don't.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using DadQuest.Data;


namespace DadQuest
{
    class Assets : Dad.Assets
    {
        /// <summary>
        /// Paths use backslash separators and have no drive or root, so they are resolved against
        /// the working directory; the derived paths below are built by plain string concatenation
        /// onto this one.
        /// </summary>
        public const string JSONDirectory = "Content\\Assets\\json\\";
        public const string TextureDirectory = "Content\\Assets\\texture\\";
        public const string SceneDirectory = JSONDirectory + "levels\\scenes\\";
        public const string LevelChunkDirectory = JSONDirectory + "levelchunks\\";
        public const string ChildClassDirectory = JSONDirectory + "player\\child\\classes\\";
        public const string BGChunkDirectory = JSONDirectory + "background\\chunks";

        //Active directories for modified play
        //You could alter these to have this moddified gameplay code reference different directories for your own modding purposes if you wished
        public const string ActiveJSONDirectory = JSONDirectory;
        /// <summary>
        /// Each Active path is currently the same constant as its fixed counterpart.
        /// </summary>
        public const string ActiveTextureDirectory = TextureDirectory;
        public const string ActiveSceneDirectory = SceneDirectory;
        public const string ActiveLevelChunkDirectory = LevelChunkDirectory;
        public const string ActiveChildClassDirectory = ChildClassDirectory;
        public const string ActiveBGChunkDirectory = BGChunkDirectory;




        public static Texture2D GetTexture2D(TextureEnum _textureEnum)
        {
            return m_texture2DList[_textureEnum.ToString()];
        }

        public static Texture2D GetNPCTexture2D(NPCEnum _npcEnum)
        {
            // An NPC texture is found through the TextureEnum member of the same name, e.g.
            // NPCEnum.X resolves through TextureEnum.X.
            return GetTexture2D((TextureEnum)Enum.Parse(typeof(TextureEnum), _npcEnum.ToString() ) );
        }

        public static SpriteFont GetSpriteFont(FontEnum _fontEnum)
        {
            return m_spriteFontList[_fontEnum.ToString()];
        }

        public static SoundEffect GetSoundEffect(SfxEnum _sfxEnum)
        {
            return m_sfxList[_sfxEnum.ToString()];
        }

        public static Effect GetEffect(EffectEnum _effectEnum)
        {
            return m_effectList[_effectEnum.ToString()];
        }

        /// <summary>
        /// Clone gives the caller its own Effect instance, so parameters set on it do not change
        /// the shared instance that GetEffect returns.
        /// </summary>
        public static Effect GetEffectCopy(EffectEnum _effectEnum)
        {
            return m_effectList[_effectEnum.ToString()].Clone();
        }

        public static string GetJSON(JsonEnum _jsonEnum)
        {
            return m_stringList[_jsonEnum.ToString()];
        }

        /// <summary>
        /// This overload accepts any key, including names that have no JsonEnum member.
        /// </summary>
        public static string GetJSON(string _name)
        {
            return m_stringList[_name];
        }

        


        public static string GetChunk(ChunkEnum _chunkEnum)
        {
            // Chunks, levels, towers and child classes are all stored as JSON strings under the
            // JsonEnum member that has the same name.
            return GetJSON((JsonEnum)Enum.Parse(typeof(JsonEnum), _chunkEnum.ToString()));
        }

        public static string GetLevelJson(PreloadedLevelEnum _levelEnum)
        {
            return GetJSON((JsonEnum)Enum.Parse(typeof(JsonEnum), _levelEnum.ToString()));
        }

        public static string GetTowerJson(TowerEnum _towerEnum)
        {
            return GetJSON((JsonEnum)Enum.Parse(typeof(JsonEnum), _towerEnum.ToString()));
        }

        public static string GetChildClassJson(ChildClassEnum _childClassEnum)
        {
            return GetJSON((JsonEnum)Enum.Parse(typeof(JsonEnum), _childClassEnum.ToString()));
        }
    }
}
