/*
 * Holds the dad's health, gravel, gender and level in one static instance built from base-stat
 * JSON, and saves or restores that instance as a JSON string in the flag store. Init creates the
 * instance, and its InitState also loads the arm hold positions, which are shared statically by
 * all instances. Health changes through the setter and Heal are clamped to a true maximum that
 * adds the heart-container bonus.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using DadQuest.src.levelgeneration;
using DadQuest.src.components;
using Newtonsoft.Json;
using DadQuest.src.events;
using DadQuest.src.player.child;

namespace DadQuest.src.player
{
	public class DadStats
	{
		/// <summary>
		/// Shape of the base-stats JSON. Only Health and Gravel are read from it.
		/// </summary>
		private class BaseDadStats
		{
			public int Health;
			public int Gravel;

			public BaseDadStats(){}
		}

		/// <summary>
		/// The live instance. LoadSavedDad replaces it.
		/// </summary>
		public static DadStats Dad;

		private int m_health;
		private int m_maxHealth;

		private int m_gravel;

		private Gender m_gender;

		private int m_level;

		/// <summary>
		/// Keyed by arm state, then by animation frame.
		/// </summary>
		private static Dictionary<PlayerArmState, Dictionary<int, HoldPosition>> m_holdPositions;

		public static void Init()
		{
			Dad = new DadStats();
			Dad.InitState();
		}

		public int Health
		{
			get { return m_health; }
			// Values outside 0 to GetTrueMaxHealth are clamped, so setting 999 stores the true
			// maximum.
			set { m_health = MathHelper.Clamp(value, 0, GetTrueMaxHealth()); }
		}

		public int MaxHealth
		{
			get { return m_maxHealth; }
		}

		public int GetTrueMaxHealth()
		{
			// The heart-container count is rounded down to an even number: 5 containers give
			// floor(2.5) * 2 = 4 bonus, and 4 give 4.
			int bonus = (int)Math.Floor((float)Flags.GetInt(FlagType.HeartContainers) / 2) * 2;
			return MaxHealth + bonus;
		}

		public int Gravel
		{
			get { return m_gravel; }
			// Gravel is kept between 0 and 100000.
			set { m_gravel = MathHelper.Clamp(value, 0, 100000); }
		}
		
		public int Level
		{
			get { return m_level; }
			set { m_level = value; }
		}
		
		public HoldPosition GetHoldPosition(PlayerArmState _armState, int _frame)
		{
			// Returns null when either the arm state or the frame is missing. LoadHoldPositions
			// must have run.
			if (m_holdPositions.ContainsKey(_armState) && m_holdPositions[_armState].ContainsKey(_frame))
			{
				return m_holdPositions[_armState][_frame];
			}

			return null;
		}

		public DadStats()
		{
		}

		public void InitState()
		{
			BaseDadStats data = JsonConvert.DeserializeObject<BaseDadStats>(Assets.GetJSON(JsonEnum.BaseDadStats));
			m_maxHealth = data.Health;
			// Starts at the base maximum, without the heart-container bonus.
			m_health = m_maxHealth;
			m_gravel = data.Gravel;
			m_gender = Gender.Male;
			m_level = 1;
			LoadHoldPositions();
		}

		public void LoadHoldPositions()
		{
			m_holdPositions = DadGame.LoadFromJSON<Dictionary<PlayerArmState, Dictionary<int, HoldPosition>>>("Content\\Assets\\json\\player\\PlayerChildHoldPositions.json");
		}

		public void Respawn()
		{
		}

		public void Die()
		{
			// Die and Kill set health directly, past the clamp, before firing the death event. Die
			// always reports the Normal death type.
			m_health = 0;

			DeathType deathType = DeathType.Normal;

			global::Dad.EventManager.FireEvent(new PlayerDeathEvent(EventType.PlayerDead, deathType));
		}

		public void Kill(DeathType _type)
		{
			m_health = 0;

			global::Dad.EventManager.FireEvent(new PlayerDeathEvent(EventType.PlayerDead, _type));
		}

		public void SaveToFlags()
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.ContractResolver = new PrivateContractResolver();

			// Serialized with a custom contract resolver. LoadFromFlags uses the same settings, so
			// the saved string reads back the same way.
			string dadStats = JsonConvert.SerializeObject(this, settings);
			Flags.SetString(FlagType.DadStats, dadStats);
		}

		public DadStats LoadFromFlags()
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.ContractResolver = new PrivateContractResolver();

			// Builds a new instance and leaves this one unchanged.
			return JsonConvert.DeserializeObject<DadStats>(Flags.GetString(FlagType.DadStats), settings);
		}

		public void LoadSavedDad()
		{
			// Loads through the static instance, so Init must have run. The current Dad is kept
			// when the result is null.
			DadStats loadedDadStats = Dad.LoadFromFlags();

			if (loadedDadStats != null)
			{
				Dad = loadedDadStats;
			}
		}

		public Texture2D GetPlayerTexture()
		{
			// Always returns the male sheet, whatever m_gender holds.
			return Assets.GetTexture2D(TextureEnum.Player_Sheet_Male);
		}

		public void Heal(int _amount)
		{
			// The sum is clamped before the setter clamps it again. A negative amount lowers
			// health, but never below 0.
			Health = MathHelper.Clamp(Health + _amount, 0, GetTrueMaxHealth());
		}
	}
}
