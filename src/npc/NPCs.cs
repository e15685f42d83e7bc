/*
 * A static registry of randomly named NPCs. Init must run before anything here is read. It makes
 * the dictionaries, then builds one NPCData for each NPC texture whose second name part is Intel,
 * Loyal, Power, Other or Child. It files that data under its group and in NPCDictionary, and
 * finally fills each group's shuffle bag from its dictionary. Calling Init again replaces all of
 * this with newly drawn names.
 */
using Dad;
using DadQuest.src.levelgeneration;
using System.Collections.Generic;

namespace DadQuest.src.npc
{


    public static class NPCs
    {

        /// <summary>
        /// Holds every grouped NPC; textures of any other kind never reach it.
        /// </summary>
        private static Dictionary<Name, NPCData> m_npcDictionary;
        public static Dictionary<Name, NPCData> NPCDictionary { get { return m_npcDictionary; } set { m_npcDictionary = value; } }

        private static Dictionary<Name, NPCData> m_intelligentNPCs;
        public static Dictionary<Name, NPCData> IntelligentNPCDictionary { get { return m_intelligentNPCs; } set { m_intelligentNPCs = value; } }
        public static ShuffleBag<NPCData> IntelligentNPCBag;

        private static Dictionary<Name, NPCData> m_loyalNPCs;
        public static Dictionary<Name, NPCData> LoyalNPCDictionary { get { return m_loyalNPCs; } set { m_loyalNPCs = value; } }
        public static ShuffleBag<NPCData> LoyalNPCBag;

        private static Dictionary<Name, NPCData> m_powerfulNPCs;
        public static Dictionary<Name, NPCData> PowerfulNPCDictionary { get { return m_powerfulNPCs; } set { m_powerfulNPCs = value; } }
        public static ShuffleBag<NPCData> PowerfulNPCBag;

        private static Dictionary<Name, NPCData> m_otherNPCs;
        public static Dictionary<Name, NPCData> OtherNPCDictionary { get { return m_otherNPCs; } set { m_otherNPCs = value; } }
        public static ShuffleBag<NPCData> OtherNPCBag;

        private static Dictionary<Name, NPCData> m_childrenNPCs;
        public static Dictionary<Name, NPCData> ChildrenNPCDictionary { get { return m_childrenNPCs; } set { m_childrenNPCs = value; } }
        public static ShuffleBag<NPCData> ChildrenNPCBag;

        public static void Init()
        {
            // These numbers are starting capacities only; the dictionaries grow if more NPCs are
            // added.
            m_npcDictionary = new Dictionary<Name, NPCData>(100);
            m_intelligentNPCs = new Dictionary<Name, NPCData>(20);
            m_loyalNPCs = new Dictionary<Name, NPCData>(20);
            m_powerfulNPCs = new Dictionary<Name, NPCData>(20);
            m_otherNPCs = new Dictionary<Name, NPCData>(20);
            m_childrenNPCs = new Dictionary<Name, NPCData>(20);

            // The bags are built after generation because they copy whatever the dictionaries hold
            // at that point.
            GeneratePossibleNPCs();

            CreateShuffleBags();
        }

        private static void CreateShuffleBags()
        {
            // Each bag gets its own array of the values, so replacing or changing a dictionary
            // later does not change the bag.
            var npcs = new NPCData[IntelligentNPCDictionary.Count];
            IntelligentNPCDictionary.Values.CopyTo(npcs, 0);
            IntelligentNPCBag = new ShuffleBag<NPCData>(npcs);

            npcs = new NPCData[LoyalNPCDictionary.Count];
            LoyalNPCDictionary.Values.CopyTo(npcs, 0);
            LoyalNPCBag = new ShuffleBag<NPCData>(npcs);

            npcs = new NPCData[PowerfulNPCDictionary.Count];
            PowerfulNPCDictionary.Values.CopyTo(npcs, 0);
            PowerfulNPCBag = new ShuffleBag<NPCData>(npcs);

            npcs = new NPCData[OtherNPCDictionary.Count];
            OtherNPCDictionary.Values.CopyTo(npcs, 0);
            OtherNPCBag = new ShuffleBag<NPCData>(npcs);

            npcs = new NPCData[ChildrenNPCDictionary.Count];
            ChildrenNPCDictionary.Values.CopyTo(npcs, 0);
            ChildrenNPCBag = new ShuffleBag<NPCData>(npcs);
        }

        private static void GeneratePossibleNPCs()
        {

            //get list of new npcs
            var npcNames = new ShuffleBag<TextureEnum>();
            // Walks the enum's numeric values from 0 to 610 and keeps those whose names start with
            // NPC; a number with no enum member turns into digits and fails the check.
            for (int i = 0; i < 611; i++)
            {
                TextureEnum texenum = (TextureEnum)i;

                if (texenum.ToString().Substring(0, 3) == "NPC")
                {
                    npcNames.Add(texenum);
                }
            }

            // The count is taken before drawing, so Next is called exactly as many times as
            // textures were collected.
            var num = npcNames.Count;
            //take 1 names put it in a name class and an npc class
            for (int i = 0; i < num; i++)
            {
                TextureEnum texture = npcNames.Next();
                // The group is the second part of the name: NPC_Loyal_6 gives Loyal, while
                // NPC_BridgePilot gives BridgePilot, which matches no group and produces no data.
                string type = texture.ToString().Split('_')[1];

                // Names are the dictionary keys, so a name drawn twice makes Add throw an
                // ArgumentException.
                Name name = Names.GetRandomName();
                NPCData npc = null;
                if(type == "Intel")
                {
                    npc = new NPCData(name, texture);
                    IntelligentNPCDictionary.Add(name, npc);
                } else if (type == "Loyal")
                {
                    npc = new NPCData(name, texture);
                    LoyalNPCDictionary.Add(name, npc);
                }
                else if (type == "Power")
                {
                    npc = new NPCData(name, texture);
                    PowerfulNPCDictionary.Add(name, npc);
                }
                else if (type == "Other")
                {
                    npc = new NPCData(name, texture);
                    OtherNPCDictionary.Add(name, npc);
                }
                else if (type == "Child")
                {
                    npc = new NPCData(name, texture);
                    ChildrenNPCDictionary.Add(name, npc);
                }
                // Only a texture that matched a group arrives here with data.
                if(npc != null)
                {
                    NPCDictionary.Add(name, npc);
                }
                
            }


        }
    }
}
