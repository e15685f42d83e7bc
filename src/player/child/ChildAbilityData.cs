/*
 * Plain data for one child ability: its identity, type, level, description, charge time and mana
 * cost, the child and dad states used while charging, its diagram and icon textures, and a list of
 * damage values.
 */
using System;
using System.Collections.Generic;

namespace DadQuest.src.player.child
{
    public class ChildAbilityData
    {
        public ChildAbilityEnum ID;
        public String Name;
        public ChildAbilityType Type;
        public int Level;
        public String Description;
        public float ChargeTime;
        public float ManaCost;

        //Anims
        public PlayerChildStateName ChildChargeState;
        public PlayerStateName DadChargeState;
        public TextureEnum Diagram;
        public TextureEnum Icon;

        public List<int> Damage;
    }
}
