/*
 * Toy handlers whose effects run in Update. Scissors logs to the console when the child collides
 * with Enemy objects. Cookie heals 2 when health is under half the true maximum, and Sandwich
 * heals 4 when health is under 2, each spending a use; DisposableCamera keeps only the base
 * behaviour.
 */
using System.Collections.Generic;
using Dad;
using DadQuest.src.inventory;

namespace DadQuest.src.toys
{
    public class ToyScissors : ToyAbilityHandler
    {
        public override void Update(ToyData _toy)
        {
            List<Collision> scissorsCollisions = ToyManager.CheckChildCollide("Enemy");
            if (scissorsCollisions != null && scissorsCollisions.Count > 0)
            {
                System.Console.WriteLine("HIT WITH SCISSORS!");
            }
        }
    }

    public class ToyCookie : ToyAbilityHandler
    {
        public override void Init(ToyEnum _type)
        {
            base.Init(_type);
            // Cookie and Sandwich also subscribe to FireNodeEvent when they are initialised.
            SubscribeToEvent(DadQuest.src.events.EventType.FireNodeEvent);
        }

        public override void Update(ToyData _toy)
        {
            // With a true maximum of 10, health 4 is under 5 and triggers the heal, while health 5
            // does not.
            if (DadQuest.src.player.DadStats.Dad.Health < DadQuest.src.player.DadStats.Dad.GetTrueMaxHealth() / 2)
            {
                DadQuest.src.player.DadStats.Dad.Heal(2);
                _toy.Use();
            
                System.Console.WriteLine("ATE Cookie");
            }
        }
    }
    
    public class ToySandwich : ToyAbilityHandler
    {
        public override void Init(ToyEnum _type)
        {
            base.Init(_type);
            SubscribeToEvent(DadQuest.src.events.EventType.FireNodeEvent);
        }

        public override void Update(ToyData _toy)
        {
            if (DadQuest.src.player.DadStats.Dad.Health < 2 )
            {
                DadQuest.src.player.DadStats.Dad.Heal(4);
                _toy.Use();
            
                System.Console.WriteLine("ATE SANDWICH");
            }
        }
    }
    
    public class ToyDisposableCamera : ToyAbilityHandler
    {
        
    }
}
