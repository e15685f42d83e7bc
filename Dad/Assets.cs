/*
 * Keeps textures, fonts, sound effects, effects and strings in static tables keyed by name, shared
 * across the program. The Add methods fill these tables, and the sound-effect methods read them
 * back.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>Loaded assets, by name.</summary>
    public class Assets
    {
        protected static Dictionary<string, Texture2D> m_texture2DList = new Dictionary<string, Texture2D>();
        protected static Dictionary<string, SpriteFont> m_spriteFontList = new Dictionary<string, SpriteFont>();
        protected static Dictionary<string, SoundEffect> m_sfxList = new Dictionary<string, SoundEffect>();
        protected static Dictionary<string, Effect> m_effectList = new Dictionary<string, Effect>();
        protected static Dictionary<string, string> m_stringList = new Dictionary<string, string>();

        /// <summary>
        /// Adding under a name that is already used replaces the earlier asset instead of throwing,
        /// because the indexer is used rather than Dictionary.Add.
        /// </summary>
        public static void AddTexture2D(string _name, Texture2D _texture) { m_texture2DList[_name] = _texture; }
        public static void AddSpriteFont(string _name, SpriteFont _font) { m_spriteFontList[_name] = _font; }
        public static void AddSoundEffect(string _name, SoundEffect _sound) { m_sfxList[_name] = _sound; }
        public static void AddEffect(string _name, Effect _effect) { m_effectList[_name] = _effect; }
        public static void AddString(string _name, string _text) { m_stringList[_name] = _text; }

        public static bool HasSoundEffect(string _name) { return m_sfxList.ContainsKey(_name); }

        public static SoundEffect GetSoundEffect(string _name)
        {
            // An unknown name leaves sound null, so callers get null instead of a
            // KeyNotFoundException. Names are matched case-sensitively.
            m_sfxList.TryGetValue(_name, out SoundEffect sound);
            return sound;
        }
    }
}
