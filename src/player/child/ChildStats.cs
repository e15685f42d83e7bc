/*
 * Holds the current child's stats instance, together with tables loaded from JSON: default
 * movement stats, ability lists, ability definitions and level-up reward flags. Init loads the
 * tables and then resets to the Child_Male class. Reset builds a fresh instance that shares the
 * default move stats and fires a ChildClassReset event. LoadSavedChild restores a child from the
 * flags and falls back to Reset with the current class.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DadQuest.src.events;

namespace DadQuest.src.player.child
{
	public class ChildStats
	{
		private static ChildStatInstance m_child;

		private static List<List<ChildAbilityEnum>> m_abilityTable;
		private static Dictionary<ChildAbilityEnum, ChildAbilityData> m_abilityDefines;
		private static List<int> m_levelRewardFlags;

		public static PlayerChildMoveStats DefaultMoveStats;

		public static ChildStatInstance Child
		{
			get { return m_child; }
		}

		public static void LoadSavedChild(FlagType _type = FlagType.ChildStats)
		{
			// Calls through the current child, so Init or Reset must already have created one.
			ChildStatInstance child = Child.LoadFromFlags(_type);
			if (child != null)
			{
				// As in Reset, the loaded child is given the shared default move stats.
				child.MoveStats = DefaultMoveStats;
				m_child = child;
			}
			else
			{
				// With nothing saved, starts a fresh child of the current class.
				Reset(Child.ClassData);
			}
		}

		public static List<List<ChildAbilityEnum>> AbilityTable
		{
			get { return m_abilityTable; }
		}

		public static void Init()
		{
			LoadMoveStats();
			LoadAbilityData();
			LoadLevelRewards();
			Reset(PlayerManager.GetChildClass(ChildClassEnum.Child_Male));
		}

		public static void Reset(PlayerChildClassData _class)
		{
			// Loads the move stats on demand, so Reset works even when Init has not yet loaded
			// them.
			if (DefaultMoveStats == null)
			{
				LoadMoveStats();
			}
			m_child = new ChildStatInstance(_class);
			// Every instance shares the single DefaultMoveStats object, so a change to it affects
			// them all.
			m_child.MoveStats = DefaultMoveStats;

			Dad.EventManager.FireEvent(new ChildClassEvent(EventType.ChildClassReset, _class));
		}

		private static void LoadLevelRewards()
		{
			m_levelRewardFlags = new List<int>();
			List<string> rewards = DadGame.LoadFromJSON<List<string>>("Content\\Assets\\json\\player\\child\\ChildLevelRewards.json");

			for (int i = 0; i < rewards.Count; i++)
			{
				int rewardFlags = 0;
				// Each entry holds flag names joined by "|", which are OR'd into one int, so "A|B"
				// gives A | B. An unknown name throws and stops the load.
				string[] flags = rewards[i].Split('|');
				for (int j = 0; j < flags.Length; ++j)
				{
					LevelUpFlag flag;
					if (!Enum.TryParse(flags[j], out flag))
					{
						throw new Exception("Failed to load Child level rewards. Error parsing " + flags[j]);
					}

					rewardFlags |= (int)flag;
				}

				m_levelRewardFlags.Add(rewardFlags);
			}
		}

		public static void LoadMoveStats()
		{
			DefaultMoveStats = DadGame.LoadFromJSON<PlayerChildMoveStats>("Content\\Assets\\json\\player\\child\\PlayerChildMovement.json");
			// A failure only logs, so Reset then stores null move stats.
			if (DefaultMoveStats == null)
			{
				Dad.Debug.Log("FAILED TO LOAD CHILD MOVEMENT STATS");
			}
		}

		public static void LoadAbilityData()
		{
			m_abilityTable = DadGame.LoadFromJSON<List<List<ChildAbilityEnum>>>("Content\\Assets\\json\\player\\child\\ChildAbilities.json");
			if (m_abilityTable == null)
			{
				throw new Exception("FAILED TO LOAD ABILITY TABLE");
			}

			m_abilityDefines = new Dictionary<ChildAbilityEnum, ChildAbilityData>();
			foreach (var value in Enum.GetValues(typeof(ChildAbilityEnum)))
			{
				JsonEnum jsonEnum;
				// Only abilities whose name is also a JsonEnum value get a definition. GetAbility
				// throws for the others.
				if (Enum.TryParse(value.ToString(), out jsonEnum))
				{
					ChildAbilityData data = JsonConvert.DeserializeObject<ChildAbilityData>(Assets.GetJSON(jsonEnum));
					data.ID = (ChildAbilityEnum)value;
					m_abilityDefines.Add((ChildAbilityEnum)value, data);
				}
			}
		}

		public static ChildAbilityData GetAbility(ChildAbilityEnum _name)
		{
			return m_abilityDefines[_name];
		}

		public static int GetLevelReward(int _level)
		{
			// The reward list starts at level 2: level 2 reads entry 0, level 3 reads entry 1, and
			// level 1 or below is out of range.
			return m_levelRewardFlags[_level - 2];
		}
	}
}
