// Health objects: attacks that reach them take their health down; at zero they break once,
// report it, and stay broken in the state the level keeps for them.
using System.Collections.Generic;
using Dad;
using Dad.components;
using DadQuest.src;
using DadQuest.src.events;
using DadQuest.src.objects;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using DadQuest.Tests.Player;
using Xunit;

namespace DadQuest.Tests.World
{
    /// <summary>
    /// Punches a HealthObject with player attack events and watches its data and the ButtonEvents
    /// it sends.
    /// </summary>
    public class HealthObjectTests
    {
        [Fact]
        public void HealthReachesZeroOnceAndTheDeathIsReportedOnce()
        {
            Scene scene = PlayerWorld.NewScene();
            List<GameObject> reports = new List<GameObject>();
            // Records the Source of every ButtonEvent, which is how the test expects the break to
            // be reported.
            EventListener listener = new EventListener(_e => reports.Add(((ButtonEvent)_e).Source));
            listener.SubscribeToEvent(EventType.ButtonEvent);

            HealthObjectData data = new HealthObjectData();
            HealthObject target = new HealthObject();
            // The "2" gives a starting health of 2, as the first assertion below shows.
            target.InitState("2", "", null);
            target.Init(data);
            scene.AddGameObject(target, new Vector2(100, 100));

            GameObject fist = new GameObject();
            HitBox fistBox = new HitBox(-8, -8, 16, 16);
            fist.AddComponent(fistBox);
            // This box is centred 10 px above the target at (100, 100). The far one is 500 px to
            // the right.
            scene.AddGameObject(fist, new Vector2(100, 90));
            GameObject farFist = new GameObject();
            HitBox farBox = new HitBox(-8, -8, 16, 16);
            farFist.AddComponent(farBox);
            scene.AddGameObject(farFist, new Vector2(600, 90));

            void Punch(HitBox _box)
            {
                EventManager.FireEvent(new AttackEvent(EventType.PlayerAttackEvent, new PlayerAttackInstance(PlayerAttackName.MeleeDefault, PlayerAttackType.Melee, _box, 1)));
                // 18 frames (0.3 s at 1/60 s a frame) run after each attack, before the checks and
                // the next punch.
                PlayerWorld.Run(18);
            }

            Punch(farBox);
            // The far box reaches nothing, so health stays 2.
            Assert.Equal(2, data.Health);

            Punch(fistBox);
            Assert.Equal(1, data.Health);
            Assert.Empty(reports);
            Assert.Same(scene, target.Scene);

            Punch(fistBox);
            Assert.Equal(0, data.Health);
            Assert.Equal(new GameObject[] { target }, reports);
            // At zero the target reports once, with itself as the source, and leaves the scene.
            Assert.Null(target.Scene);

            Punch(fistBox);
            Assert.Single(reports);
            // A further hit neither reports again nor takes health below zero.
            Assert.Equal(0, data.Health);
        }
    }
}
