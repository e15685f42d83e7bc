/*
 * Pairs one heirloom with a float rate as an entry in an enemy's drop list.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.enemies
{
    public class HeirloomDropData
    {
        public HeirloomEnum Name;
        public float Rate;
    }
}
