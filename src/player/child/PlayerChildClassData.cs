using Dad;
using DadQuest.src.components;
using DadQuest.src.objects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DadQuest.src.player.child
{
    /// <summary>
    /// Child class data read from JSON. String fields hold enum names that are parsed when used.
    /// </summary>
    public class PlayerChildClassData
    {
        public string Name;
        public string ClassType; // The class type (weapon type)
        public string Description; // Ingame description
        public int StartLevel; // The level a new class should spawn at
        public int MaxLevel; // The max level this child can reach
        public int StartAbilityLevel; // The ability level a new child should spawn at.
        public int MaxAbilityLevel; // The max ability level a child can reach.
        public float ExpGrowth; // Exp growth rate
        public int MeleeDamage; // The melee damage this class starts with (before level scale)
        public int ThrowDamage; // The throw attack damage this class starts with (before level scale)
        public int SummonDamage; // The summon damage this class starts with (before level scale)
        public float MeleeCritChance; // Base melee crit chance
        public float ThrowCritChance; // Base throw attack crit chance (weapon and ability)
        public float SummonCritChance; // Base summon crit chance

        public string FavoriteToy; // Name of toy enum it likes best

        public List<string> Images;

        public PlayerChildClassData()
        {
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        public ChildClassType GetClassType()
        {
            // Enum.Parse throws if ClassType is not a ChildClassType name, and the match is
            // case-sensitive.
            return (ChildClassType)Enum.Parse(typeof(ChildClassType), ClassType);
        }

        public ToyEnum GetToyEnum()
        {
            // Enum.Parse throws if the string is not a ToyEnum name.
            return (ToyEnum)Enum.Parse(typeof(ToyEnum), FavoriteToy);
        }

        public Microsoft.Xna.Framework.Graphics.Texture2D GetTexture(int _level)
        {
            TextureEnum texture;
            // _level is 1-based, so level 1 uses Images[0]. An index outside Images throws. If the
            // entry is not a TextureEnum name, the first image is used.
            if (Enum.TryParse(Images[_level - 1], out texture)) { return Assets.GetTexture2D(texture); }
            else if (Enum.TryParse(Images[0], out texture)) { return Assets.GetTexture2D(texture); }
            // Null when neither entry parses.
            return null;
        }

        public TextureEnum GetTextureEnum(int _level)
        {
            TextureEnum texture;
            if (Enum.TryParse(Images[_level - 1], out texture)) { return texture; }
            // If this also fails, texture holds the enum value 0.
            Enum.TryParse(Images[0], out texture); // Just take the first if fail
            return texture;
        }
    }
}
