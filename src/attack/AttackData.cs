/*
 * Plain data holders describing an attack: its damage, crit chance and duration, one collider
 * shape, and a list of effects, each with its own type, duration and damage.
 */
using System;

namespace DadQuest.src.attack
{
    public class ColliderData
    {
        public string Type;

        public float OffsetX;
        public float OffsetY;

        public float SizeX;
        public float SizeY;

        public float Radius;
    }

    public class EffectData
    {
        public string Type;
        public float Duration;
        public float Damage;
    }


    public class AttackData
    {
        public string Name;
        public int Damage;
        public float CritChance;

        public float Duration;

        public ColliderData Collider;

        public EffectData[] Effects;

        /// <summary>
        /// Only Name gets a default value.
        /// </summary>
        public AttackData()
        {
            Name = "New Attack";
        }
    }
}
