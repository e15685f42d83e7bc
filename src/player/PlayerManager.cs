/*
 * Loads the child class data from assets and sorts each class into a per-type table by the prefix
 * of its enum name. It also tracks which classes are unlocked and stores the unlocked set in the
 * flags as a comma-separated string. Other members forward commands to the current player: state
 * changes, cutscene entry and exit, facing and camera target. Init must run before any lookup.
 * LoadFromFlags locks both classes, unlocks the saved ones and then applies the initial unlock
 * list again, so the initial classes always end up unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DadQuest.src.inventory;
using Dad.input;
using Dad;
using Dad.components;
using Newtonsoft.Json;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework;
using DadQuest.src.events;
using DadQuest.src.player.child;

namespace DadQuest.src.player
{
	public static class PlayerManager
	{
		/// <summary>
		/// Shape of the JSON that lists the classes unlocked at start.
		/// </summary>
		private struct InitialChildClasses
		{
			public List<ChildClassEnum> InitialClasses;
		}

		/// <summary>
		/// Every loaded class, keyed by enum value. The four per-type tables below hold subsets of
		/// it.
		/// </summary>
		private static Dictionary<ChildClassEnum, PlayerChildClassData> m_childClasses;
		private static Dictionary<ChildClassEnum, PlayerChildClassData> m_childMaleClasses;
		private static Dictionary<ChildClassEnum, PlayerChildClassData> m_childFemaleClasses;
		private static Dictionary<ChildClassEnum, PlayerChildClassData> m_childBrickClasses;
		private static Dictionary<ChildClassEnum, PlayerChildClassData> m_childWoodenClasses;
		/// <summary>
		/// Every loaded class has an entry, false until it is unlocked.
		/// </summary>
		private static Dictionary<ChildClassEnum, bool> m_unlockedClasses;

		public static HeirloomData ChildItem = null;

		public static void Init()
		{
			// Capacity 2 matches the two classes LoadChildClasses loads.
			m_childClasses = new Dictionary<ChildClassEnum, PlayerChildClassData>(2);
			m_childMaleClasses = new Dictionary<ChildClassEnum, PlayerChildClassData>();
			m_childFemaleClasses = new Dictionary<ChildClassEnum, PlayerChildClassData>();
			m_childBrickClasses = new Dictionary<ChildClassEnum, PlayerChildClassData>();
			m_childWoodenClasses = new Dictionary<ChildClassEnum, PlayerChildClassData>();
			m_unlockedClasses = new Dictionary<ChildClassEnum, bool>();
			LoadChildClasses();
			LoadInitialUnlocked();
		}

		private static void LoadChildClasses()
		{
			// The fixed count loads only enum values 0 and 1. LoadFromFlags and GetRandomChildEnum
			// use the same count of two.
			int numClasses = 2;

			for (int i = 0; i < numClasses; ++i)
			{
				ChildClassEnum classEnum = (ChildClassEnum)i;
				string className = classEnum.ToString();
				PlayerChildClassData childClassData = DadGame.Deserialize<PlayerChildClassData>(Assets.GetChildClassJson(classEnum));
				ChildClassType type;
				// The part of the enum name before the first underscore is parsed as the class
				// type. If it does not parse, type is left at the enum's default value, and the
				// switch acts on that value.
				Enum.TryParse(className.Split('_')[0], out type);
				switch (type)
				{
				case ChildClassType.Male:
					m_childMaleClasses.Add(classEnum, childClassData);
					break;
				case ChildClassType.Female:
					m_childFemaleClasses.Add(classEnum, childClassData);
					break;
				case ChildClassType.Brick:
					m_childBrickClasses.Add(classEnum, childClassData);
					break;
				case ChildClassType.Wooden:
					m_childWoodenClasses.Add(classEnum, childClassData);
					break;
				}

				// Add throws on a duplicate key. Init builds fresh tables before this loop, so
				// each class is added once.
				m_childClasses.Add(classEnum, childClassData);
				m_unlockedClasses.Add(classEnum, false);
			}
		}

		private static void LoadInitialUnlocked()
		{
			// Every listed class is unlocked through the indexer, which adds a key if the class
			// was not loaded.
			InitialChildClasses data = JsonConvert.DeserializeObject<InitialChildClasses>(Assets.GetJSON(JsonEnum.PlayerInitiallyUnlockedChildren));

			for (int i = 0; i < data.InitialClasses.Count; i++)
			{
				UnlockClass(data.InitialClasses[i]);
			}
		}

		/// <summary>
		/// Resolved again on every access, so it can be null, for example between scenes.
		/// </summary>
		public static Player Player
		{
			// Outside a level, the scene's own player (the level editor's play-test).
			get { return LevelManager.CurrentLevelScene == null ? Dad.SceneManager.CurrentScene?.GetInstance("player") as Player : LevelManager.CurrentLevelScene.Player; }
		}

		public static PlayerChildClassData GetChildClass(ChildClassEnum _childClassEnum)
		{
			PlayerChildClassData classData;
			// Returns null for an unknown class.
			m_childClasses.TryGetValue(_childClassEnum, out classData);
			return classData;
		}

		public static void ChangeChildClass(string _childName, ChildClassEnum _className)
		{
			// Both overloads store the name in the flags and rebuild the child stats, which also
			// fires the ChildClassReset event.
			Flags.SetString(FlagType.PlayerChildName, _childName);
			ChildStats.Reset(GetChildClass(_className));
		}

		public static void ChangeChildClass(string _childName, PlayerChildClassData _classData)
		{
			Flags.SetString(FlagType.PlayerChildName, _childName);
			ChildStats.Reset(_classData);
		}

		public static PlayerChildClassData GetChildClassOfType(ChildClassType _classType, ChildClassEnum _childClassEnum)
		{
			PlayerChildClassData childClass = null;

			switch (_classType)
			{
			case ChildClassType.Male:
				m_childMaleClasses.TryGetValue(_childClassEnum, out childClass);
				break;
			case ChildClassType.Female:
				m_childFemaleClasses.TryGetValue(_childClassEnum, out childClass);
				break;
			case ChildClassType.Brick:
				m_childBrickClasses.TryGetValue(_childClassEnum, out childClass);
				break;
			case ChildClassType.Wooden:
				m_childWoodenClasses.TryGetValue(_childClassEnum, out childClass);
				break;
			}

			return childClass;
		}

		public static PlayerChildClassData[] GetAllChildClasses()
		{
			// Returns a copy of the values, in dictionary enumeration order, so callers cannot
			// change the table.
			PlayerChildClassData[] childClasses = new PlayerChildClassData[m_childClasses.Values.Count];
			m_childClasses.Values.CopyTo(childClasses, 0);

			return childClasses;
		}

		public static PlayerChildClassData[] GetAllChildClassesOfType(ChildClassType _classType)
		{
			// An undefined type matches no case and returns null.
			PlayerChildClassData[] childClasses = null;

			switch (_classType)
			{
			case ChildClassType.Male:
				childClasses = new PlayerChildClassData[m_childMaleClasses.Values.Count];
				m_childMaleClasses.Values.CopyTo(childClasses, 0);
				break;
			case ChildClassType.Female:
				childClasses = new PlayerChildClassData[m_childFemaleClasses.Values.Count];
				m_childFemaleClasses.Values.CopyTo(childClasses, 0);
				break;
			case ChildClassType.Brick:
				childClasses = new PlayerChildClassData[m_childBrickClasses.Values.Count];
				m_childBrickClasses.Values.CopyTo(childClasses, 0);
				break;
			case ChildClassType.Wooden:
				childClasses = new PlayerChildClassData[m_childWoodenClasses.Values.Count];
				m_childWoodenClasses.Values.CopyTo(childClasses, 0);
				break;
			}

			return childClasses;
		}

		public static ChildClassEnum GetRandomChildEnum()
		{
			// Scales the random value by the class count of two and floors it, so a value in [0,
			// 1) gives 0 or 1.
			return (ChildClassEnum)(int)Math.Floor(DadMath.RandomDouble() * 2);
		}

		public static PlayerChildClassData GetRandomChildClass()
		{
			return GetChildClass(GetRandomChildEnum());
		}

		public static ChildClassType GetRandomChildClassType()
		{
			// Same scaling with the four class types, giving 0 to 3.
			return (ChildClassType)(int)Math.Floor(DadMath.RandomDouble() * 4);
		}

		public static PlayerChildClassData GetRandomChildClassOfType(ChildClassType _classType)
		{
			PlayerChildClassData[] classes = GetAllChildClassesOfType(_classType);

			// Throws when the type has no classes (an empty array) or is undefined (a null array).
			int index = (int)Math.Floor(DadMath.RandomDouble() * classes.Length);

			return classes[index];
		}

		public static void UnlockClass(ChildClassEnum _childClassEnum)
		{
			m_unlockedClasses[_childClassEnum] = true;
		}

		public static void LockClass(ChildClassEnum _childClassEnum)
		{
			m_unlockedClasses[_childClassEnum] = false;
		}

		public static ShuffleBag<ChildClassType> GetUnlockedClassTypes()
		{
			ShuffleBag<ChildClassType> types = new ShuffleBag<ChildClassType>();
			foreach (var childClass in m_unlockedClasses)
			{
				if (childClass.Value)
				{
					// Parses the class data's ClassType string. One entry is added per unlocked
					// class, so a type appears once for each of its unlocked classes.
					types.Add((ChildClassType)Enum.Parse(typeof(ChildClassType), m_childClasses[childClass.Key].ClassType));
				}
			}

			return types;
		}

		public static PlayerChildClassData GetRandomUnlockedChild()
		{
			List<ChildClassEnum> unlockClasses = new List<ChildClassEnum>();
			foreach (var childClass in m_unlockedClasses)
			{
				if (childClass.Value)
				{
					unlockClasses.Add(childClass.Key);
				}
			}

			// Needs at least one unlocked class. The index comes from RandomRange over 0 and
			// Count.
			return GetChildClass(unlockClasses[DadMath.RandomRange(0, unlockClasses.Count)]);
		}

		public static PlayerChildClassData GetRandomUnlockedChildOfType(ChildClassType _classType)
		{
			List<ChildClassEnum> unlockClasses = new List<ChildClassEnum>();
			foreach (var childClass in m_unlockedClasses)
			{
				// Matches by comparing the ClassType string with the enum name, which is
				// case-sensitive.
				if (childClass.Value && m_childClasses[childClass.Key].ClassType == _classType.ToString())
				{
					unlockClasses.Add(childClass.Key);
				}
			}

			return GetChildClass(unlockClasses[DadMath.RandomRange(0, unlockClasses.Count)]);
		}

		public static void SaveToFlags()
		{
			string unlockClassesString = "";
			foreach (var childClass in m_unlockedClasses)
			{
				if (childClass.Value)
				{
					// Each unlocked class is followed by a comma, so one unlocked class saves as
					// "Child_Male,", with a trailing comma.
					unlockClassesString += childClass.Key.ToString() + ",";
				}
			}

			Flags.SetString(FlagType.UnlockedChildClasses, unlockClassesString);
		}

		public static void LoadFromFlags()
		{
			int numStats = 2;
			for (int i = 0; i < numStats; ++i)
			{
				LockClass((ChildClassEnum)i);
			}

			string unlockClassesString = Flags.GetString(FlagType.UnlockedChildClasses);
			unlockClassesString.Replace(" ", "");

			string[] unlockClasses = unlockClassesString.Split(',');
			for (int i = 0; i < unlockClasses.Length; ++i)
			{
				ChildClassEnum classEnum;
				// Entries that name no class are skipped, such as the empty entry after the
				// trailing comma.
				bool enumSuccess = Enum.TryParse(unlockClasses[i], out classEnum);
				if (enumSuccess)
				{
					UnlockClass(classEnum);
				}
			}

			// Applied after the saved set, so a save can never lock an initial class.
			LoadInitialUnlocked();
		}

		public static void PlayerGotoState(PlayerStateName _state)
		{
			// Only this method checks for a missing player. The cutscene methods below need a
			// current player.
			if (Player != null)
			{
				Player.GoToState(_state);
			}
		}

		public static void PlayerEnterCutscene(bool _forceIdle = true)
		{
			if (_forceIdle)
			{
				Player.GoToState(PlayerStateName.CutsceneControlled);
			}
			else
			{
				Player.GoToState(PlayerStateName.CutsceneControlledNoForce);
			}
		}

		public static void PlayerExitCutscene()
		{
			Player.GoToState(PlayerStateName.Idle);
		}

		public static void TurnPlayerTowardsObject(GameObject _target)
		{
			if (Player != null && _target != null)
			{
				// A target to the right gives dx > 0, direction -1, -direction == 1, so no flip. A
				// target to the left, or at the same X (sign 0), gives a horizontal flip.
				float direction = -Math.Sign(_target.Position.X - Player.Position.X);

				Player.Sprite.Flippage = -direction == 1 ? Microsoft.Xna.Framework.Graphics.SpriteEffects.None : Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
			}
		}

		public static void TurnPlayer(int _dir)
		{
			if (Player != null)
			{
				float direction = _dir;

				// Any value other than 1, including 0 and -1, flips the sprite.
				Player.Sprite.Flippage = direction == 1 ? Microsoft.Xna.Framework.Graphics.SpriteEffects.None : Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
			}
		}

		public static int GetPlayerDirection()
		{
			if (Player == null)
			{
				return 0;
			}

			// Follows the TurnPlayer convention: -1 when flipped, 1 when not, and 0 only when
			// there is no player.
			if (Player.Sprite.Flippage != Microsoft.Xna.Framework.Graphics.SpriteEffects.None)
			{
				return -1;
			}
			return 1;
		}

		public static void ChangeCameraTargetToPlayer()
		{
			// Needs a current level scene, and uses the player's own camera follow speed.
			LevelManager.CurrentLevelScene.CameraControl.ChangeTarget(Player, Player.Stats.CameraFollowSpeed);
		}

		public static void ChangeCameraTargetTo(DQGameObject _target, float _speed)
		{
			LevelManager.CurrentLevelScene.CameraControl.ChangeTarget(_target, _speed);
		}
	}
}
