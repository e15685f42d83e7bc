/*
 * Tracks one child's level, experience, ability level, transform level and learned abilities, with
 * the abilities also sorted into melee and throw lists. Experience is capped per level by a fixed
 * table; AddExp only fires a ready-to-level event, while LevelUp separately advances the level and
 * its cap. The whole instance, except its move stats, round-trips through JSON into a string flag
 * using a custom contract resolver.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Dad;
using DadQuest.src.events;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DadQuest.src.player.child
{
  public class ChildStatInstance
  {
    private int m_currentLevel;
    private int m_abilityLevel;
    private float m_currentExp;
    private float m_maxExp;

    private ChildClassType m_classType;
    /// <summary>
    /// Ignored by JSON, so an instance returned by LoadFromFlags has null move stats until they are
    /// set again.
    /// </summary>
    [JsonIgnore]
    private PlayerChildMoveStats m_moveStats;
    private PlayerChildClassData m_class;
    private Dictionary<int, float> m_expCaps;

    // Ability List
    private List<ChildAbilityEnum> m_abilities;
    private List<ChildAbilityEnum> m_throwAbilities;
    private List<ChildAbilityEnum> m_meleeAbilities;

    private ChildReturnBehavior m_returnBehavior;
        private int m_transformLevel;

    public ChildReturnBehavior ReturnBehavior
    {
      get { return m_returnBehavior; }
      set { m_returnBehavior = value; }
    }

    public int Level
    {
      get { return m_currentLevel; }
    }
    public int AbilityLevel
    {
      get { return m_abilityLevel; }
    }

        public int TransformLevel
        {
            get { return m_transformLevel; }
            set { m_transformLevel = value; }
        }

    public float Exp
    {
      get { return m_currentExp; }
    }
    public float MaxExp
    {
      get { return m_maxExp; }
    }
    public float ExpPercentage
    {
      // Progress between the previous and current caps: at level 2 with 200 exp it gives
      // (200-80)/(320-80) = 0.5. The level must lie from 1 to 5 or the lookup throws
      // KeyNotFoundException.
      get { return (m_currentExp - m_expCaps[m_currentLevel - 1]) / (m_expCaps[m_currentLevel] - m_expCaps[m_currentLevel - 1]); }
    }
    public ChildClassType ClassType
    {
      get { return m_classType; }
    }

        [JsonIgnore]
    public PlayerChildMoveStats MoveStats
    {
      get { return m_moveStats; }
      set { m_moveStats = value; }
    }

    public PlayerChildClassData ClassData
    {
      get { return m_class; }
      set { m_class = value; }
    }

    public bool ReadyToLevelUp
    {
      get {
          // Requires a full bar and room below the class maximum.
          return m_currentExp >= m_maxExp && m_currentLevel < m_class.MaxLevel;
      }
    }

    public bool CanLevelUp
    {
      get
      {
        return m_currentLevel < m_class.MaxLevel;
      }
    }

    public List<ChildAbilityEnum> AllAbilities
    {
      get { return m_abilities; }
    }

    public List<ChildAbilityEnum> ThrowAbilities
    {
      get { return m_throwAbilities; }
    }

    public List<ChildAbilityEnum> MeleeAbilities
    {
      get { return m_meleeAbilities; }
    }

    /// <summary>
    /// Leaves the lists, the cap table and the class data null until a deserializer or caller fills
    /// them.
    /// </summary>
    public ChildStatInstance()
    {

    }

    public ChildStatInstance(PlayerChildClassData _classData)
    {
      m_class = _classData;
      m_currentLevel = m_class.StartLevel;
      m_abilityLevel = m_class.StartAbilityLevel;
      // The transform level starts equal to the start level, not the start ability level.
      m_transformLevel = m_class.StartLevel;

      m_classType = m_class.GetClassType();

      // Key n is the total experience at which level n ends; only levels 1 through 5 have both
      // bounds in the table.
      m_expCaps = new Dictionary<int, float>{ {0,0f}, {1,80f}, {2,320f}, {3,560f}, {4,1154f}, {5,2411} };

      // A level 1 child starts at 0 exp with a cap of 80, so ExpPercentage starts at 0; a start
      // level of 0 would throw here.
      m_currentExp = m_expCaps[m_currentLevel - 1];
      m_maxExp = m_expCaps[m_currentLevel];

      m_abilities = new List<ChildAbilityEnum>();
      m_throwAbilities = new List<ChildAbilityEnum>() ;
      m_meleeAbilities = new List<ChildAbilityEnum>();
      m_returnBehavior = ChildReturnBehavior.Stand;    // Hacky
    }

    /// <summary>
    /// Every ability goes into the full list, but only Melee or Throw types go into a sorted list.
    /// Duplicates are not checked, so adding one twice lists it twice.
    /// </summary>
    internal void AddAbility(ChildAbilityEnum _id)
    {
      m_abilities.Add(_id);
      ChildAbilityData _chilAbilityData = ChildStats.GetAbility(_id);
      if (_chilAbilityData.Type == ChildAbilityType.Melee)
      {
        m_meleeAbilities.Add(_id);
      }
      else if (_chilAbilityData.Type == ChildAbilityType.Throw)
      {
        m_throwAbilities.Add(_id);
      }
      // Send event that this was set
      Dad.EventManager.FireEvent(new events.ChildAbilityEvent(DadQuest.src.events.EventType.ChildAbilityAdded , _chilAbilityData));
    }

    public void SetLevel(int _level)
    {
      // Clamps to the range 1 to the class maximum.
      m_currentLevel = MathHelper.Clamp(_level, 1, m_class.MaxLevel);
    }

    /// <summary>
    /// Current exp is left unchanged, so progress carries on from the old cap. At the class maximum
    /// the clamp keeps the level and the cap stays the same.
    /// </summary>
    public void LevelUp()
    {
      SetLevel(m_currentLevel + 1);
      m_maxExp = m_expCaps[m_currentLevel];
    }

    public void AbilityLevelUp()
    {
      ++m_abilityLevel;

    }

    /// <summary>
    /// Below the class maximum, exp is scaled by ExpGrowth and capped at the current level's limit:
    /// 70 exp plus 10 at 1.5 growth becomes 85, clamped to 80. ReadyLevelUp fires whenever exp has
    /// reached the cap, including on calls made at the maximum level. The exp-added event fires on
    /// every call.
    /// </summary>
    public void AddExp(float _exp)
    {
      if (m_currentLevel < m_class.MaxLevel)
      {
        m_currentExp += _exp * m_class.ExpGrowth;
        if (m_currentExp > m_maxExp)
          m_currentExp = m_maxExp;
      }
      if (m_currentExp >= m_maxExp)
      {
        ReadyLevelUp();
      }
      Dad.EventManager.FireEvent(new events.GameEvent(DadQuest.src.events.EventType.ChildExpAdded));

    }

    public void ReadyLevelUp()
    {
      // Only announces the current and next level; the level itself changes when LevelUp is
      // called.
      Dad.EventManager.FireEvent(new events.ChildLevelUpEvent(DadQuest.src.events.EventType.ChildLevelUp, m_currentLevel, m_currentLevel+1));
    }

    public Texture2D GetTexture()
    {
        return GetTexture(m_transformLevel);
    }

    public Texture2D GetTexture(int _level)
    {
      // The level picks Images[level-1], clamped to the list, so level 7 with three images uses
      // index 2. If that name is not a TextureEnum, Images[0] is tried, then a fixed texture.
      if (Enum.TryParse(m_class.Images[MathHelper.Clamp(_level - 1, 0, m_class.Images.Count - 1)], out TextureEnum img))
        return Assets.GetTexture2D(img);
      else if (Enum.TryParse(m_class.Images[0], out img))
        return Assets.GetTexture2D(img);
      return Assets.GetTexture2D(TextureEnum.Player_Child_Power1);
    }

    public TextureEnum GetTextureEnum()
    {
        return GetTextureEnum(TransformLevel);
    }

    public TextureEnum GetTextureEnum(int _level)
    {
        if (Enum.TryParse(m_class.Images[MathHelper.Clamp(_level - 1, 0, m_class.Images.Count - 1)], out TextureEnum img))
            return img;
        // Unlike GetTexture, there is no retry with Images[0], and the fallback texture differs.
        return TextureEnum.Player_Child_Intelligence1;
    }
        
    /// <summary>
    /// Gets the Max amount of mana you need for abilities
    /// </summary>
    /// <returns></returns>
    internal float GetMaxMana()
    {
      // Starts at 0, which is the result when there are no abilities.
      float _max = 0;

      for (int i = 0; i < AllAbilities.Count; i++)
      {
        ChildAbilityData _ability = ChildStats.GetAbility(AllAbilities[i]);
        // Only abilities whose list index is at most AbilityLevel count, so ability level 1
        // considers indices 0 and 1.
        if(AbilityLevel >= i && _ability.ManaCost > _max)
          _max = _ability.ManaCost;
      }
      return _max;
    }

    // Save To Flags works great, might need to save out an update at some point in the player instance
    public void SaveToFlags(FlagType _type = FlagType.ChildStats)
    {
        //Converts the child stats to JSON then saves the JSON to Flags
        JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
        // Save and load use the same resolver, so both sides see the same member set.
        jsonSettings.ContractResolver = new PrivateContractResolver();

        // Serialize data
        string jsonData = JsonConvert.SerializeObject(this, jsonSettings);
        // Flags.SetString creates the flag if missing and fires a FlagEvent.
        Flags.SetString(_type, jsonData);
    }

    // Loading a deserialized object from Flags
    public ChildStatInstance LoadFromFlags(FlagType _type = FlagType.ChildStats)
    {

        //set the component values to the values in the Deserialized class object
        JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
        jsonSettings.ContractResolver = new PrivateContractResolver();

        // Returns a new instance built from the flag's JSON; this instance is left unchanged.
        return JsonConvert.DeserializeObject<ChildStatInstance>(Flags.GetString(_type), jsonSettings);
    }
  }
}
