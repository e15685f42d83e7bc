/*
 * Plain data holder for an enemy's drops: lists of heirloom and toy entries, an experience amount
 * and a Vector2 gravel value.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.enemies
{
    public class EnemyDropData
    {
        public List<HeirloomDropData> Heirlooms;
        public List<ToyDropData> Toys;
        public int Experience;
        public Vector2 Gravel;
    }
}
