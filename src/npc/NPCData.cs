/*
 * A persistent record of an NPC's name and sprite texture, which NPC.Init reads to set up its
 * look. Init overwrites both values, so an existing record can be reused.
 */
using Microsoft.Xna.Framework;

using Dad;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.npc
{
    // NPC data raw
    public class NPCData : PersistentData
    {
        public Name Name { get { return m_name; } set { m_name = value; } }
        public TextureEnum NPCSprite { get { return m_npcSprite; } set { m_npcSprite = value; } }

        private Name m_name;
        private TextureEnum m_npcSprite;


        public string StoredID;

        public NPCData(Name _name, TextureEnum _sprite)
        {
            m_name = _name;
            m_npcSprite = _sprite;
        }

        public void Init(Name _name, TextureEnum _sprite)
        {
            m_name = _name;
            m_npcSprite = _sprite;
        }
    }
}
