// Enemies run as the game runs them, through a real enemy in a scene: a blow lowers its health and
// interrupts it, a stun holds it, at zero health it dies, drops what its data says and leaves the
// scene; and its numbers come from its JSON.
using System;
using System.Linq;
using Dad;
using Dad.components;
using DadQuest.src.enemies;
using DadQuest.src.enemies.enemies.bundt;
using DadQuest.src.enemies.enemies.bundt.states;
using DadQuest.src.enemies.enemies.eggchef;
using DadQuest.src.enemies.states;
using DadQuest.src.events;
using DadQuest.src.leveleditor;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.src.player.attack;
using DadQuest.Tests.Player;
using Microsoft.Xna.Framework;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DadQuest.Tests.Enemies
{
    /// <summary>
    /// Each test makes its own scene with PlayerWorld.NewScene, places one Bundt through NewBundt,
    /// and advances the world with PlayerWorld.Run before checking states.
    /// </summary>
    public class EnemyTests
    {
        /// <summary>
        /// A Bundt as a level places one: its data made from its prefab name (EnemyBundt.JSON), then
        /// put on the floor far from the player.
        /// </summary>
        private static EnemyBundt NewBundt(Scene _scene, EnemyDropData _drops = null)
        {
            // The level manager is set up with the Beach region as the current region before enemy
            // data is generated from the prefab.
            LevelManager.Init();
            LevelManager.CurrentRegion = LevelManager.GetLevelData(RegionEnum.Beach);
            ObjectInstanceData instance = new ObjectInstanceData { PrefabName = "Enemy_Bundt", ClassName = "enemies.enemies.bundt.EnemyBundt" };
            // Only AutoGenerateEnemyData is used from the spawn data, so its other arguments are
            // null and zero; it fills in the data from the instance's prefab name.
            new PersistentSpawnData(null, null, null, 0).AutoGenerateEnemyData(instance, out PersistentData data);

            // ClassType comes from the ClassName set above, and the cast fails if that names a
            // class other than EnemyBundt.
            EnemyBundt bundt = (EnemyBundt)Activator.CreateInstance(instance.ClassType);
            ((EnemyData)data).Drops = _drops;
            bundt.Init((EnemyData)data);
            _scene.AddGameObject(bundt, new Vector2(1000, PlayerWorld.FloorY - 32));
            // Two runs let the newly added Bundt take part in updates before a test first checks
            // its state.
            PlayerWorld.Run(2);
            return bundt;
        }

        /// <summary>A player attack from a 16x16 box over the enemy.</summary>
        private static void Attack(Scene _scene, Enemy _enemy, int _damage, AttackEffect _effect = null)
        {
            GameObject attacker = new GameObject(_enemy.Position);
            // The 16x16 box is centred on the attacker, which is placed at the enemy's position,
            // so the box overlaps the enemy.
            HitBox box = attacker.AddComponent(new HitBox(-8, -8, 16, 16));
            box.CollisionLayer = "PlayerAttack";
            _scene.AddGameObject(attacker);
            // The blow reaches the enemy only as a PlayerAttackEvent that carries the box, the
            // damage and an optional effect; the attacker is removed right afterwards, so each
            // call is a single blow.
            EventManager.FireEvent(new AttackEvent(EventType.PlayerAttackEvent,
                new PlayerAttackInstance(PlayerAttackName.MeleeDefault, PlayerAttackType.Melee, box, _damage, 0, null, _effect)));
            _scene.RemoveGameObject(attacker);
        }

        [Fact]
        public void ABlowLowersHealthAndInterruptsTheEnemyAndAStunHoldsItForTheStunTime()
        {
            Scene scene = PlayerWorld.NewScene();
            EnemyBundt bundt = NewBundt(scene);
            Assert.IsType<EnemyBundtStateIdle>(bundt.StateMachine.CurrentState);
            float health = bundt.Health;

            Attack(scene, bundt, 1);
            Assert.Equal(health - 1, bundt.Health);
            // One point of damage moves the Bundt into its hit state, and after twenty runs it is
            // idle again.
            Assert.IsType<EnemyBundtStateHit>(bundt.StateMachine.CurrentState);
            PlayerWorld.Run(20);
            Assert.IsType<EnemyBundtStateIdle>(bundt.StateMachine.CurrentState);

            // Zero damage with a 0.5 second stun leaves health unchanged; because the Bundt is
            // still stunned after 24 runs and idle after 32 in all, the checks bracket the stun
            // time.
            Attack(scene, bundt, 0, new AttackEffectTimed(AttackEffectType.Stun, 0.5f));
            Assert.Equal(health - 1, bundt.Health);
            Assert.IsType<EnemyStateStun>(bundt.StateMachine.CurrentState);
            PlayerWorld.Run(24);
            Assert.IsType<EnemyStateStun>(bundt.StateMachine.CurrentState);
            PlayerWorld.Run(8);
            Assert.IsType<EnemyBundtStateIdle>(bundt.StateMachine.CurrentState);
        }

        [Fact]
        public void AtNoHealthTheEnemyDiesIsRecordedDeadDropsItsGravelAndLeavesTheScene()
        {
            Scene scene = PlayerWorld.NewScene();
            // With both components of Gravel set to 4, the test expects exactly four gravel
            // pickups.
            EnemyBundt bundt = NewBundt(scene, new EnemyDropData { Gravel = new Vector2(4, 4) });
            EnemyData data = bundt.EnemyData;
            EnemyKilledEvent killed = null;
            GameObject listener = scene.AddGameObject(new KillListener(_e => killed = _e));

            // Alive turns false at once, before any run; the dead state, the record in its data
            // and the kill event only show after the runs that follow.
            Attack(scene, bundt, 100);
            Assert.False(bundt.Alive);
            PlayerWorld.Run(20);
            Assert.IsType<EnemyBundtStateDead>(bundt.StateMachine.CurrentState);
            Assert.False(data.Alive);
            Assert.Same(bundt, killed.Enemy);
            Assert.False(killed.AlreadyDead);

            // It lies on the floor for a moment, then bursts.
            Assert.Same(scene, bundt.Scene);
            // After 40 more runs the Bundt has left the scene, leaving behind one explosion and
            // its gravel; the explosion itself is gone 30 runs later.
            PlayerWorld.Run(40);
            Assert.Null(bundt.Scene);
            Assert.Single(scene.GameObjects.OfType<EnemyExplosion>());
            Assert.Equal(4, scene.GameObjects.OfType<GravelPickup>().Count());

            PlayerWorld.Run(30);
            Assert.Empty(scene.GameObjects.OfType<EnemyExplosion>());
        }

        [Fact]
        public void AnEnemysHealthComesFromItsDataFileAndItsMovementFromItsAIFile()
        {
            Scene scene = PlayerWorld.NewScene();
            JObject bundtFile = JObject.Parse(System.IO.File.ReadAllText("Content/Assets/json/enemies/EnemyBundt.JSON"));
            EnemyBundt bundt = NewBundt(scene);
            // Health is checked both as the data's whole number and as the enemy's float health.
            Assert.Equal((int)bundtFile["Health"], bundt.EnemyData.Health);
            Assert.Equal((float)bundtFile["Health"], bundt.Health);
            Assert.Equal(bundtFile["Damage"].Select(_d => (int)_d), bundt.EnemyData.Damage);

            JObject chefFile = JObject.Parse(System.IO.File.ReadAllText("Content/Assets/json/enemies/AI/EggChefAI.JSON"));
            // MoveStats is static, so clearing it first makes the constructor, and not an earlier
            // test, the source of the values checked here.
            EnemyEggChef.MoveStats = null;
            new EnemyEggChef();
            Assert.Equal((float)chefFile["ShootNum"], EnemyEggChef.MoveStats.ShootNum);
            Assert.Equal((float)chefFile["AttackDelay"], EnemyEggChef.MoveStats.AttackDelay);
            // PatrolRange is checked against a fixed vector rather than against the file.
            Assert.Equal(new Vector2(192, 64), EnemyEggChef.MoveStats.PatrolRange);
        }

        /// <summary>Hands every EnemyKilledEvent to a callback.</summary>
        private class KillListener : DadQuest.src.DQGameObject
        {
            private readonly Action<EnemyKilledEvent> m_onKilled;

            public KillListener(Action<EnemyKilledEvent> _onKilled)
            {
                m_onKilled = _onKilled;
                SubscribeToEvent(EventType.EnemyKilled);
            }

            protected override void HandleEvent(GameEvent _gameEvent)
            {
                // The base call keeps DQGameObject's own event handling, and the type check passes
                // only kill events on to the callback.
                base.HandleEvent(_gameEvent);
                if (_gameEvent is EnemyKilledEvent killed)
                    m_onKilled(killed);
            }
        }
    }
}
