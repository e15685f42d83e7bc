// Jobs 4 and 6: the test region's moves room past its first enemies (goto TestRegion TestObjects)
// holds the level objects and enemies no other level places, each by what it works with: a push
// box, a one-way and a crumbling platform, a sleeping totem and the trigger whose prophecy flag
// wakes it through a flag check node, a try button locked by that node toggling a switch door, a
// key door with its key's chest and heirloom check node leading into a vault up high, a teleport
// door into the vault that opens at child level 2, triggers that take down a wall and open a gate,
// a big crate; and the armoured pig, the bounce roller, the egg chef and the egg dad.
using System;
using System.Linq;
using Dad;
using Dad.components;
using DadQuest.src;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.hud;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.player.attack;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class ObjectsRoomTests : IDisposable
    {
        public void Dispose()
        {
            ItemRoom.Leave();
        }

        /// <summary>A new game at the objects, the camera zoomed out to a player's view, where enemies act.</summary>
        private static LevelScene Enter()
        {
            JobWorld.NewGame(0);
            LevelScene level = JobWorld.Goto(RegionEnum.TestRegion, "TestObjects");
            level.MainCamera.Zoom = 0.05f;
            return level;
        }

        private static T Get<T>(LevelScene _level, string _id) where T : DQGameObject
        {
            return (T)_level.FindGameObjectWithID(_id);
        }

        private static void Put(LevelScene _level, float _x, float? _y = null)
        {
            _level.Player.Position = new Vector2(_x, _y ?? _level.Player.Position.Y);
            _level.Player.Physics.Velocity = Vector2.Zero;
            ItemRoom.Run(2);
        }

        /// <summary>Runs on until the scene the level left for is current.</summary>
        private static LevelScene Arrive(LevelScene _from)
        {
            JobWorld.RunUntil(() => LevelManager.CurrentLevelScene != _from, "the level left");
            LevelScene level = JobWorld.RunUntil<LevelScene>();
            level.MainCamera.Zoom = 0.05f;
            ItemRoom.Run(2);
            return level;
        }

        private static int Slot(HeirloomEnum _heirloom)
        {
            return Inventory.MyHeirlooms.FindIndex(_h => _h.HeirloomType == _heirloom);
        }

        /// <summary>
        /// E at the door; in its request, D moves the selection along _right slots from where it
        /// was last left, and Space gives the heirloom there.
        /// </summary>
        private static void Give(LevelScene _level, string _door, int _right)
        {
            ItemRoom.StandAt(_level, _door);
            ItemRoom.Press(Keys.E, 60);
            for (int i = 0; i < _right; i++)
                ItemRoom.Press(Keys.D, 10);
            ItemRoom.Press(Keys.Space, 10);
        }

        private static void Take(HeirloomEnum _heirloom)
        {
            // As a pick-up gives it: added, then equipped.
            HeirloomData heirloom = Inventory.CreateHeirloomInfo(_heirloom);
            Inventory.AddHeirloom(heirloom);
            Inventory.TryEquipHeirloom(heirloom);
        }

        /// <summary>Full exp; the level-up menu's ability tree, D and Space pick one, and it closes.</summary>
        private static void LevelUp(LevelScene _level)
        {
            ChildStats.Child.AddExp(ChildStats.Child.MaxExp - ChildStats.Child.Exp);
            JobWorld.RunUntil(() => _level.GameObjects.OfType<ChildAbilityTree>().Any(_t => _t.Active), "the ability tree");
            ItemRoom.Press(Keys.D, 5);
            ItemRoom.Press(Keys.Space, 120);
            JobWorld.RunUntil(() => !Pause.Paused, "the level-up menu closed");
        }

        /// <summary>A player blow from a 16x16 box over the enemy.</summary>
        private static void Hit(LevelScene _level, Enemy _enemy)
        {
            GameObject attacker = new GameObject(_enemy.Position);
            HitBox box = attacker.AddComponent(new HitBox(-8, -8, 16, 16));
            box.CollisionLayer = "PlayerAttack";
            _level.AddGameObject(attacker);
            EventManager.FireEvent(new AttackEvent(EventType.PlayerAttackEvent,
                new PlayerAttackInstance(PlayerAttackName.MeleeDefault, PlayerAttackType.Melee, box, 1, 0, null, null)));
            _level.RemoveGameObject(attacker);
        }

        [Fact]
        public void EachObjectAndEnemyDoesWhatItsCodeSetsOutWhenTheDadMeetsIt()
        {
            LevelScene level = Enter();

            DQGameObject box = Get<PushBox>(level, "PushBox");
            float boxX = box.Position.X;
            Put(level, boxX - 40);
            ItemRoom.Run(90, Keys.D);
            Assert.True(box.Position.X >= boxX + 32, "the push box moves");

            // Let go of the box, then jump up through the one-way platform onto it.
            ItemRoom.Run(30);
            DQGameObject oneWay = Get<OneWayPlatform>(level, "OneWay");
            Put(level, oneWay.Position.X);
            ItemRoom.Run(10);
            ItemRoom.Run(15, Keys.Space);
            ItemRoom.Run(60);
            Assert.True(level.Player.OnGround);
            Assert.Equal(oneWay.Position.Y - 16, level.Player.HitBox.Bounds.Bottom, 1f);

            CrumblingPlatform crumbling = Get<CrumblingPlatform>(level, "Crumbling");
            Put(level, crumbling.Position.X + 16, crumbling.Position.Y - 33);
            ItemRoom.Run(60);
            Assert.Null(crumbling.Scene);

            // The trigger sets the prophecy flag; its check node wakes the totem and opens the
            // try button, which toggles the switch door open.
            Totem totem = Get<Totem>(level, "Totem");
            Assert.NotEqual(Color.White, totem.Sprite.Color);
            ItemRoom.StandAt(level, "ProphecyTrigger");
            Assert.Equal(Color.White, totem.Sprite.Color);
            SwitchDoor door = Get<SwitchDoor>(level, "SwitchDoor");
            ItemRoom.StandAt(level, "SwitchOpen");
            ItemRoom.Press(Keys.E, 60);
            Put(level, door.Position.X - 60);
            ItemRoom.Run(40, Keys.D);
            Assert.True(level.Player.Position.X > door.Position.X);

            // The key from its chest opens the key door, which leads into the vault.
            // (The chest hops the dad aside; its key lands where the chest stands.)
            for (int i = 0; i < 60 && Inventory.HasHeirloom(HeirloomEnum.Heirloom_Door_Key) == null; i++)
            {
                ItemRoom.StandAt(level, "KeyChest");
                ItemRoom.Press(Keys.E, 10);
            }
            Give(level, "KeyDoor", Slot(HeirloomEnum.Heirloom_Door_Key));
            level = Arrive(level);
            Assert.Equal(level.FindGameObjectWithID("VaultDoor").Position.X, level.Player.Position.X, 1f);
            Assert.Null(Inventory.HasHeirloom(HeirloomEnum.Heirloom_Door_Key));

            // The vault's teleport door leads out; the one outside leads in once the child is level 2.
            ItemRoom.StandAt(level, "VaultTeleport");
            ItemRoom.Press(Keys.E, 30);
            DQGameObject outside = level.FindGameObjectWithID("OutTeleport");
            Assert.Equal(outside.Position.X, level.Player.Position.X, 1f);
            ItemRoom.Press(Keys.E, 30);
            Assert.Equal(outside.Position.X, level.Player.Position.X, 1f);
            LevelUp(level);
            ItemRoom.Press(Keys.E, 30);
            Assert.Equal(level.FindGameObjectWithID("VaultTeleport").Position.X, level.Player.Position.X, 1f);

            // The invisible door leads back to the key door.
            ItemRoom.StandAt(level, "VaultDoor");
            ItemRoom.Press(Keys.E, 10);
            level = Arrive(level);
            Assert.Equal(level.FindGameObjectWithID("KeyDoor").Position.X, level.Player.Position.X, 1f);

            // Walking on, one trigger takes down the wall layer ahead and another opens the gate.
            DQGameObject gate = level.FindGameObjectWithID("GateDoor");
            Put(level, level.FindGameObjectWithID("WallTrigger").Position.X - 100);
            for (int i = 0; i < 300 && level.Player.Position.X < gate.Position.X + 64; i++)
                ItemRoom.Run(1, Keys.D);
            Assert.True(level.Player.Position.X >= gate.Position.X + 64, "past the wall and the gate");

            for (int i = 0; i < 4 && level.FindGameObjectWithID("BigCrate").Scene != null; i++)
                ItemRoom.ThrowAt(level, "BigCrate");
            Assert.Null(level.FindGameObjectWithID("BigCrate").Scene);

            // The pig (charging a dad on the side it faces), the roller and the chef move and hurt
            // him; the egg dad's code only hovers. Each takes hits, dies and bursts.
            foreach (string id in new[] { "ArmorPig", "BounceRoller", "EggChef", "EggDad" })
            {
                Enemy enemy = Get<Enemy>(level, id);
                DadStats.Dad.Health = DadStats.Dad.MaxHealth;
                Vector2 placed = enemy.Position;
                Put(level, placed.X + (id == "ArmorPig" ? 120 : -120));
                ItemRoom.Run(300);
                if (id != "EggDad")
                {
                    Assert.NotEqual(placed.X, enemy.Position.X);
                    Assert.True(DadStats.Dad.Health < DadStats.Dad.MaxHealth, id + " hurts the dad");
                }
                for (int i = 0; i < 600 && enemy.Alive; i++)
                {
                    if (i % 20 == 0)
                        Hit(level, enemy);
                    ItemRoom.Run(1);
                }
                Assert.False(enemy.Alive, id + " dies");
                JobWorld.RunUntil(() => enemy.Scene == null, id + " bursts");
            }
        }

        [Fact]
        public void ACheckNodeIsOnWhileWhatItChecksHoldsAndOffWhileNot()
        {
            LevelScene level = Enter();
            ButtonBase flag = Get<ButtonBase>(level, "ProphecyCheck");
            ButtonBase heirloom = Get<ButtonBase>(level, "KeyCheck");
            ButtonBase childLevel = Get<ButtonBase>(level, "LevelCheck");

            Assert.False(flag.State);
            Flags.SetBool(FlagType.TotemProphecy, true);
            Assert.True(flag.State);
            Flags.SetBool(FlagType.TotemProphecy, false);
            Assert.False(flag.State);

            Take(HeirloomEnum.Heirloom_Pet_Rock);
            ItemRoom.Run(2);
            Assert.False(heirloom.State);
            Take(HeirloomEnum.Heirloom_Door_Key);
            ItemRoom.Run(2);
            Assert.True(heirloom.State);

            Assert.Equal(1, ChildStats.Child.Level);
            Assert.False(childLevel.State);
            LevelUp(level);
            Assert.True(childLevel.State);
        }

        [Fact]
        public void ASwitchDoorOpensWhenItsToggleNodeFlipsOnAndClosesWhenItFlipsOff()
        {
            LevelScene level = Enter();
            SwitchDoor door = Get<SwitchDoor>(level, "SwitchDoor");
            ButtonBase toggle = Get<ButtonBase>(level, "SwitchToggle");

            // Its try button is locked while the prophecy flag's node is off.
            ItemRoom.StandAt(level, "SwitchOpen");
            ItemRoom.Press(Keys.E, 60);
            Assert.False(toggle.State);
            Assert.True(door.HitBox.Active);
            Put(level, door.Position.X - 60);
            ItemRoom.Run(40, Keys.D);
            Assert.True(level.Player.Position.X < door.Position.X, "the closed door blocks the way");

            Flags.SetBool(FlagType.TotemProphecy, true);
            ItemRoom.StandAt(level, "SwitchOpen");
            ItemRoom.Press(Keys.E, 60);
            Assert.True(toggle.State);
            Assert.False(door.HitBox.Active);

            // Flipped off while the dad stands in the doorway, it stays open.
            Put(level, door.Position.X);
            toggle.SetState(false);
            Assert.False(door.HitBox.Active);
            toggle.SetState(true);

            // The button past it flips the node back, and the door shuts behind the dad.
            ItemRoom.StandAt(level, "SwitchClose");
            ItemRoom.Press(Keys.E, 60);
            Assert.False(toggle.State);
            ItemRoom.Run(40, Keys.A);
            Assert.True(level.Player.Position.X > door.Position.X, "the door, shut again, blocks the way back");
        }

        [Fact]
        public void AKeyDoorOpensForItsHeirloomAndForNoOther()
        {
            LevelScene level = Enter();
            Take(HeirloomEnum.Heirloom_Pet_Rock);
            Give(level, "KeyDoor", Slot(HeirloomEnum.Heirloom_Pet_Rock));
            ItemRoom.Run(120);
            Assert.Same(level, LevelManager.CurrentLevelScene);
            Assert.Same(level, LevelManager.TargetLevelScene);
            JobWorld.PageToEnd();

            Take(HeirloomEnum.Heirloom_Door_Key);
            Give(level, "KeyDoor", Slot(HeirloomEnum.Heirloom_Door_Key) - Slot(HeirloomEnum.Heirloom_Pet_Rock));
            level = Arrive(level);
            Assert.Equal(level.FindGameObjectWithID("VaultDoor").Position.X, level.Player.Position.X, 1f);
            Assert.NotNull(Inventory.HasHeirloom(HeirloomEnum.Heirloom_Pet_Rock));
            Assert.Null(Inventory.HasHeirloom(HeirloomEnum.Heirloom_Door_Key));
        }
    }
}
