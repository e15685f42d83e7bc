// Tests that the JSON the game reads at start and in the tutorial's first level is under
// Content/Assets/json, named after its JsonEnum member (or at the exact path the code opens), and
// holds what the readers need: names that parse as their enums, and the tutorial's scenes and
// chunks with the TutorialStart tag.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DadQuest.Data;
using DadQuest.src;
using DadQuest.src.components;
using DadQuest.src.leveleditor;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DadQuest.Tests.Content
{
    /// <summary>
    /// Files are read straight from disk, either through s_files or at a fixed path; JObject reads
    /// check fields by name, while the typed DeserializeObject reads check that the game's own data
    /// classes accept the file.
    /// </summary>
    public class JsonContentTests
    {
        /// <summary>
        /// The path is relative to the process's working directory; s_files lists the folder when
        /// the class is first used, so a missing folder fails every test here.
        /// </summary>
        private const string JsonDirectory = "Content/Assets/json";

        /// <summary>Files by bare name, as DadGame.LoadAllJSONAssets keys them.</summary>
        private static readonly ILookup<string, string> s_files = Directory
            .GetFiles(JsonDirectory, "*.*", SearchOption.AllDirectories)
            .ToLookup(_f => Path.GetFileName(_f).Split('.')[0]);

        /// <summary>
        /// Reads the one file whose bare name matches; "Foo.json" and "Foo.JSON" in two folders
        /// both key as "Foo" and fail here.
        /// </summary>
        private static string Json(string _name)
        {
            // The count check runs before Single so that a missing or doubled name fails with its
            // name and count.
            Assert.True(s_files[_name].Count() == 1, _name + ": want one file, found " + s_files[_name].Count());
            return File.ReadAllText(s_files[_name].Single());
        }

        private static T Parse<T>(string _name)
        {
            // Uses Json.NET's default settings, under which keys that match no property of T are
            // ignored.
            return JsonConvert.DeserializeObject<T>(Json(_name));
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here and also accepts numeric strings; a missing field
        /// casts to a null string and fails as well.
        /// </summary>
        private static void AssertNames<TEnum>(IEnumerable<JToken> _names) where TEnum : struct
        {
            foreach (JToken name in _names)
                Assert.True(Enum.TryParse((string)name, out TEnum _), name + " is no " + typeof(TEnum).Name);
        }

        [Fact]
        public void StartUpJsonIsThereAndParsesAsItsReadersNeed()
        {
            // Checks every bare name in the folder, not only the ones read below, for a name
            // shared by two files.
            Assert.All(s_files, _group => Assert.Single(_group));

            foreach (string name in new[] { "Child_Female", "Child_Male" })
            {
                JObject child = JObject.Parse(Json(name));
                AssertNames<ChildClassType>(new[] { child["ClassType"] });
                AssertNames<TextureEnum>(child["Images"]);
                // StartLevel has to lie between 1 and MaxLevel, which is itself at most 5; e.g.
                // StartLevel 6 with MaxLevel 5 fails here first.
                Assert.InRange((int)child["StartLevel"], 1, (int)child["MaxLevel"]);
                Assert.InRange((int)child["MaxLevel"], 1, 5);
            }
            // Unlocked classes are checked against ChildClassEnum, a different enum from the
            // ClassType above.
            AssertNames<ChildClassEnum>(JObject.Parse(Json("PlayerInitiallyUnlockedChildren"))["InitialClasses"]);
            // Casting a missing Health to int throws, and that also fails the test.
            Assert.True((int)JObject.Parse(Json("BaseDadStats"))["Health"] > 0);

            foreach (ChildAbilityEnum ability in Enum.GetValues<ChildAbilityEnum>().Where(_a => _a != ChildAbilityEnum.ChildAbility_Num))
                Assert.NotEmpty(Parse<ChildAbilityData>(ability.ToString()).Damage);

            JArray system = JArray.Parse(Json("SystemTextDefines"));
            // Assert.Equal compares the sequences in order, so the file must list every name but
            // the count marker, in the enum's value order, and nothing else.
            Assert.Equal(Enum.GetNames<SystemTextEnum>().Where(_n => _n != "SystemText_Num"), system.Select(_s => (string)_s["Name"]));

            // Members are taken by value from 0 up to the count marker; a value with no member
            // prints as a number and finds no file.
            for (int i = 0; i < (int)ConversationTextEnum.ConversationText_Num; i++)
                Assert.NotEmpty(JArray.Parse(Json(((ConversationTextEnum)i).ToString())));

            // Only each entry's Name is checked against its enum; the entries' other fields aren't
            // read here.
            AssertNames<HeirloomEnum>(JArray.Parse(Json("HeirloomDefines")).Select(_i => _i["Name"]));
            AssertNames<ToyEnum>(JArray.Parse(Json("ToyDefines")).Select(_i => _i["Name"]));
            AssertNames<BadgeEnum>(JArray.Parse(Json("BadgeDefines")).Select(_i => _i["Name"]));
            // JObject.Parse throws on an array or on text that isn't JSON, so the file has to hold
            // an object.
            Assert.NotNull(JObject.Parse(Json("LevelEditorValues")));

            // Read by path: the spelling, case included, must be the code's.
            string player = "Content/Assets/json/player/";
            // The hold-position editor indexes the file by each arm state it switches to.
            Assert.Equal(Enum.GetValues<PlayerArmState>(), JsonConvert.DeserializeObject<Dictionary<PlayerArmState, Dictionary<int, HoldPosition>>>(File.ReadAllText(player + "PlayerChildHoldPositions.json")).Keys.Order());
            Assert.True(JsonConvert.DeserializeObject<PlayerChildMoveStats>(File.ReadAllText(player + "child/PlayerChildMovement.json")).DefaultThrowSpeed > 0);
            // Only the outer list has to be non-empty; an inner list may be empty.
            Assert.NotEmpty(JsonConvert.DeserializeObject<List<List<ChildAbilityEnum>>>(File.ReadAllText(player + "child/ChildAbilities.json")));
            // Each reward is a '|'-separated set of flag names, e.g. "A|B" checks A and B one by
            // one; an empty string splits into one empty name and fails.
            foreach (string reward in JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(player + "child/ChildLevelRewards.json")))
                AssertNames<LevelUpFlag>(reward.Split('|').Select(_f => (JToken)_f));
            PlayerMoveStats move = JsonConvert.DeserializeObject<PlayerMoveStats>(File.ReadAllText(player + "PlayerMovement.json"));
            // JumpSpeedFull has to be below zero, while gravity and run speed are above it.
            Assert.True(move.GravityMag > 0 && move.JumpSpeedFull < 0 && move.RunSpeed > 0);
            List<RenderLayerData> layers = JsonConvert.DeserializeObject<List<RenderLayerData>>(File.ReadAllText("Content/Assets/json/renderlayer/RenderLayerDefines.JSON"));
            // The distinct name count has to equal RenderLayer_Num, so either a repeated name or a
            // missing layer makes the counts differ.
            Assert.Equal((int)RenderLayerEnum.RenderLayer_Num, layers.Select(_l => _l.Name).Distinct().Count());
            // These two files are checked for existence only, at their exact paths, with no
            // parsing.
            Assert.True(File.Exists("Content/Assets/json/enemies/settings/EnemySettings.JSON"));
            Assert.True(File.Exists("Content/Assets/json/items/Inventory.JSON"));
        }

        [Fact]
        public void TutorialRegionLeadsFromTutorialStartToASecondScene()
        {
            // The music and sky fields are read by nested key, so a missing BackgroundMusic or
            // ParallaxInfo object throws on the second indexer.
            JObject region = JObject.Parse(Json(PreloadedLevelEnum.Tutorial.ToString()));
            AssertNames<SfxEnum>(new[] { region["BackgroundMusic"]["AudioName"] });
            AssertNames<TextureEnum>(new[] { region["ParallaxInfo"]["Sky"] });
            List<string> scenes = region["SceneList"].Select(_s => (string)_s).ToList();
            Assert.True(scenes.Count >= 2);

            // Only the first scene's chunks add to objects; the chunks of the other scenes are
            // checked for shape alone.
            var objects = new List<JToken>();
            foreach (string scene in scenes)
            {
                foreach (JToken chunkName in JObject.Parse(Json(scene))["Chunks"])
                {
                    // Each chunk name has to be a ChunkEnum member and also a bare file name in
                    // s_files.
                    AssertNames<ChunkEnum>(new[] { chunkName });
                    JObject chunk = JObject.Parse(Json((string)chunkName));
                    JToken p = chunk["Properties"];
                    // Width is columns times tile width, e.g. 40 columns of 32 give 1280.
                    Assert.Equal((int)p["NumColumns"] * (int)p["TileWidth"], (int)p["Width"]);
                    // Only fails when the key is absent; a JSON null value still passes, since the
                    // indexer gives a null-typed token rather than C# null.
                    Assert.NotNull(chunk["DecoratorLayers"]);
                    foreach (JToken layer in chunk["TileLayers"])
                    {
                        TileLayerData tiles = layer.ToObject<TileLayerData>();
                        AssertNames<TextureEnum>(new[] { (JToken)tiles.ImageSource });
                        // Every tile layer in these chunks has to be the solid collision layer.
                        Assert.Equal("solid", tiles.CollisionLayer);
                        // Rows are split on newline and columns on comma; a trailing newline adds
                        // an empty row, so 10 rows plus a final newline count as 11.
                        string[] rows = tiles.TileData.Split('\n');
                        Assert.Equal((int)p["NumRows"], rows.Length);
                        Assert.All(rows, _r => Assert.Equal((int)p["NumColumns"], _r.Split(',').Length));
                    }
                    // The string comparison is by value, so a scene listed again under the first
                    // scene's name adds its objects too.
                    if (scene == scenes[0])
                        objects.AddRange(chunk["ObjectLayers"].SelectMany(_l => _l["ObjectData"]));
                }
            }

            // The first scene holds the start tag and what Tutorial_SecretaryIntro looks up by ID.
            Assert.Contains(objects, _o => (string)_o["Tag"] == "TutorialStart");
            Assert.Contains(objects, _o => (string)_o["ID"] == "Talk");
            Assert.Contains(objects, _o => (string)_o["ID"] == "Robber");
            // A missing Tag casts to null and fails, but an empty tag passes.
            Assert.All(objects, _o => Assert.NotNull((string)_o["Tag"]));
        }

        [Fact]
        public void EveryEnemyHasItsData()
        {
            foreach (string name in Enum.GetNames<JsonEnum>().Where(_n => _n.StartsWith("Enemy_")))
            {
                // E.g. a member Enemy_X looks for data named EnemyX; when EnemyX is no JsonEnum
                // member the enemy is skipped rather than failed.
                string dataName = name.Replace("_", "");
                if (!Enum.TryParse(dataName, out JsonEnum _))
                    continue;
                JObject data = JObject.Parse(Json(dataName));
                Assert.True((int)data["Health"] > 0, dataName);
                // Count() counts an array's items or an object's properties alike.
                Assert.True(data["Damage"].Count() >= 2, dataName);
            }
        }
            [Fact]
        public void EveryPrefabNamesAGameObjectClassAndEveryEnemyPrefabFindsItsData()
        {
            // Only files directly in the prefabs folder are read, not those in subfolders.
            string[] prefabs = Directory.GetFiles(JsonDirectory + "/leveleditor/prefabs");
            Assert.NotEmpty(prefabs);
            foreach (string file in prefabs)
            {
                ObjectPrefabData prefab = JsonConvert.DeserializeObject<ObjectPrefabData>(File.ReadAllText(file));
                // The prefab's Name has to equal its file name, case included.
                Assert.Equal(Path.GetFileNameWithoutExtension(file), prefab.Name);
                Assert.NotNull(prefab.States);
                Assert.NotNull(prefab.Properties);

                // LevelChunk spawns the class from the pool by its parameterless constructor.
                Type type = new ObjectInstanceData(prefab).ClassType;
                Assert.True(type != null && !type.IsAbstract && typeof(DQGameObject).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null,
                    prefab.Name + ": " + prefab.ClassName + " is no game object the level can spawn");

                // PersistentSpawnData reads an enemy's data from the JSON named after its prefab
                // without underscores; for EnemySpawner that is the prefab file itself.
                if (typeof(src.enemies.Enemy).IsAssignableFrom(type))
                    Assert.True(((int?)JObject.Parse(Json(prefab.Name.Replace("_", "")))["Health"] ?? 0) > 0, prefab.Name + " has no health in its enemy data");
            }

            // The level editor keeps only objects with a prefab, so a shipped chunk's objects all
            // have one and it saves with all of them.
            HashSet<string> names = prefabs.Select(Path.GetFileNameWithoutExtension).ToHashSet();
            foreach (string chunk in Directory.GetFiles(JsonDirectory + "/levelchunks", "*.JSON", SearchOption.AllDirectories))
            {
                // Every chunk in any subfolder, the tutorial's and all others, is parsed by the
                // game's own LevelChunkData.Create, and each object's PrefabName is looked up
                // case-sensitively among the prefab file names.
                foreach (var layer in src.levelgeneration.LevelChunkData.Create(File.ReadAllText(chunk)).ObjectLayers)
                    Assert.All(layer.ObjectData, _o => Assert.True(names.Contains(_o.PrefabName), chunk + ": " + _o.ID + " has no prefab"));
            }
        }

        [Fact]
        public void NewGameAndEditorJsonHoldsWhatItsReadersLookUp()
        {
            // NPCs.Init gives every NPC texture its own full name from the bag.
            int npcTextures = Enumerable.Range(0, 611).Count(_i => ((TextureEnum)_i).ToString().StartsWith("NPC"));
            List<Name> names = Parse<List<Name>>("NPCNamesDefine");
            // Surplus names pass, but fewer distinct names than NPC textures fail, with both
            // counts in the message.
            Assert.True(names.Distinct().Count() >= npcTextures, names.Distinct().Count() + " names for " + npcTextures + " NPC textures");

            foreach (string reward in Parse<List<List<string>>>("TrialsTowerRewards").SelectMany(_floor => _floor))
            {
                // Each reward is "Type|Value"; only Toy rewards have their second part checked,
                // and a Toy reward with no '|' throws on parts[1].
                string[] parts = reward.Split('|');
                Assert.True(Enum.TryParse(parts[0], out src.levelgeneration.TowerRewardType type), reward);
                if (type == src.levelgeneration.TowerRewardType.Toy)
                    Assert.True(Enum.TryParse(parts[1], out ToyEnum _), reward);
            }

            src.levelgeneration.LevelGenerationValues values = Parse<src.levelgeneration.LevelGenerationValues>("LevelGenerationValues");
            Assert.True(Enum.TryParse(values.Region, out PreloadedLevelEnum _) && values.NumScenes > 0 && values.ChunksPerScene > 0);

            // Background chunks in every subfolder, with any extension, each need a positive size
            // and at least one sprite.
            foreach (string file in Directory.GetFiles(JsonDirectory + "/background/chunks", "*.*", SearchOption.AllDirectories))
            {
                src.bgeditor.BGChunkData chunk = JsonConvert.DeserializeObject<src.bgeditor.BGChunkData>(File.ReadAllText(file));
                Assert.True(chunk.Width > 0 && chunk.Height > 0 && chunk.Sprites.Count > 0, file);
            }
            // The desert's first chunk also has to be reachable by bare name.
            Assert.True(s_files.Contains("BGDesertChunk0"));

            // Last throws on an empty list, so an empty timing file fails as well.
            foreach (string timing in new[] { "NewGameIntroTiming_0", "NewGameIntroTiming_1" })
                Assert.Equal(src.cutscenes.ImageSequenceFrameType.Transition, Parse<List<src.cutscenes.ImageSequence.Frame>>(timing).Last().Type);

            AnimTilemapAnim water = Parse<AnimTilemapAnim>("WaterAnim");
            Assert.True(water.NumFrames > 0 && water.FrameRate > 0);
            Assert.All(water.Anims.Values, _frames => Assert.NotEmpty(_frames));

            // Enemy.CreatePossibleConversations reads "<class>Dialogue" for each enemy class.
            foreach (Type enemy in typeof(src.enemies.Enemy).Assembly.GetTypes().Where(_t => typeof(src.enemies.Enemy).IsAssignableFrom(_t)))
            {
                // The Enemy base class is among the types too, since IsAssignableFrom holds for a
                // type and itself; classes with no matching JsonEnum member are skipped.
                if (!Enum.TryParse(enemy.Name + "Dialogue", out JsonEnum dialogue))
                    continue;
                src.enemies.EnemyTalkInfo talk = Parse<src.enemies.EnemyTalkInfo>(dialogue.ToString());
                Assert.NotEmpty(talk.PossibleDialogue);
                // Each possible dialogue's Conversation, as text, names a file that has to hold a
                // non-empty array.
                Assert.All(talk.PossibleDialogue, _d => Assert.NotEmpty(JArray.Parse(Json(_d.Conversation.ToString()))));
            }
        }

        [Fact]
        public void ChildHoldPositionEditorStartsAndSwitchesArmStates()
        {
            Editors.EditorTestSupport.LoadAssets();
            src.scenes.ChildHoldPositionEditor editor = Editors.EditorTestSupport.Start(new src.scenes.ChildHoldPositionEditor());
            foreach (Microsoft.Xna.Framework.Input.Keys key in new[] { Microsoft.Xna.Framework.Input.Keys.D2, Microsoft.Xna.Framework.Input.Keys.D, Microsoft.Xna.Framework.Input.Keys.D1 })
            {
                // Each key is held for one frame and released for the next, so every key arrives
                // as a separate press.
                Dad.input.Input.Keyboard.SetState(new Microsoft.Xna.Framework.Input.KeyboardState(key));
                Dad.DadEngine.RunFrame(Editors.EditorTestSupport.Frame, false);
                Dad.input.Input.Keyboard.SetState(new Microsoft.Xna.Framework.Input.KeyboardState());
                Dad.DadEngine.RunFrame(Editors.EditorTestSupport.Frame, false);
            }
            // Passing means all six frames ran without an exception and left the editor as the
            // current scene.
            Assert.Same(editor, Dad.SceneManager.CurrentScene);
        }
    }
}
