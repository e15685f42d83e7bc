/*
 * Each update writes a line to the console and does nothing else.
 */
using System;
using DadQuest.src.inventory;
using DadQuest.src.player;

namespace DadQuest.src.toys
{
    public class ToyPowerLine : ToyAbilityHandler
    {
        public override void Update(ToyData _toy)
        {
            System.Console.WriteLine("Emit Electricity");
        }
    }
}
