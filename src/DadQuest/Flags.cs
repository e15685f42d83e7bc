using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


namespace DadQuest
{
  /// <summary>
  /// Global store of named story flags, keyed by name string; FlagType values use their enum name
  /// as key, and arbitrary string keys are also accepted by the setters.
  /// </summary>
  public static class Flags
  {
        /// <summary>
        /// A dictionary that stores all the flags for the game
        /// </summary>
        private static Dictionary<string, FlagInstance> m_flags = new Dictionary<string, FlagInstance>();

        /// <summary>
        /// A list for saving only permanent flags to save to save file
        /// </summary>
        private static List<FlagInstance> m_FlagInstances = new List<FlagInstance>();

    /// <summary>
    /// Run Game On Load to set all flags to false
    /// </summary>
    public static void Init()
    {
      // Create Reference strings for our closure key list for easy parsing of code
      for (int i = 0; i < Enum.GetNames(typeof(FlagType)).Length; i++)
      {
        // Every FlagType gets an instance up front, so the FlagType getters and
        // MakePermanent(FlagType, bool) never hit a missing key after Init.
        m_flags[((FlagType)i).ToString()] = new FlagInstance(((FlagType) i).ToString());
      }

      //add permanent flags
      EstablishPermanentFlags();
    }

        /// <summary>
        /// SET THESE FLAGS TO SAVE THROUGHOUT GAME
        /// </summary>
        static void EstablishPermanentFlags()
        {
            // Must run after every instance exists; MakePermanent(FlagType, bool) indexes the
            // dictionary directly and throws on an absent key.
            MakePermanent(FlagType.Seed, true);
            MakePermanent(FlagType.LastName, true);
            MakePermanent(FlagType.Cycles, true);
            MakePermanent(FlagType.FemDad, true);
            

            MakePermanent(FlagType.PlayerChildName, true);
            MakePermanent(FlagType.PlayerHasChild, true);
            MakePermanent(FlagType.UnlockedChildClasses, true);
            MakePermanent(FlagType.SavePoint, true);
            MakePermanent(FlagType.PersistentData, true);

            MakePermanent(FlagType.Inventory, true);
            MakePermanent(FlagType.ToyBag, true);
            MakePermanent(FlagType.EquippedToys, true);
            MakePermanent(FlagType.Dadges, true);
            MakePermanent(FlagType.DadStats, true);
            MakePermanent(FlagType.ChildStats, true);

            MakePermanent(FlagType.NumToyEquipSlots, true);
            MakePermanent(FlagType.ToyBagUnlocked, true);
            MakePermanent(FlagType.HeartContainers, true);
            MakePermanent(FlagType.TowersCompleted, true);

            MakePermanent(FlagType.HasDadGear, true);
            MakePermanent(FlagType.HasChildGear, true);

            MakePermanent(FlagType.FirstChildSelect, true);

            //Tutorials
            MakePermanent(FlagType.CEOTalkTutorial, true);

            //ENDINGS
            MakePermanent(FlagType.Shipwrecked, true);
            MakePermanent(FlagType.ObtainedBlackenedAccessCard, true);
            MakePermanent(FlagType.ObtainedPetRock, true);
            MakePermanent(FlagType.SavedDesertChild, true);
            MakePermanent(FlagType.DesertDadKnockDownPlayer, true);
            MakePermanent(FlagType.ReadDadgeShrineBook, true);
            MakePermanent(FlagType.ShopkeeperVerified, true);
            MakePermanent(FlagType.EnteredDesertComplete, true);
            MakePermanent(FlagType.SavedMeteorologist, true);
            MakePermanent(FlagType.MeteorologistSequenceStarted, true);
            MakePermanent(FlagType.BadEggDefeated, true);
            
            MakePermanent(FlagType.DadgeShrineRobberComplete, true);
            MakePermanent(FlagType.TotemProphecy, true);
            MakePermanent(FlagType.GrandDadDoubleJumpComplete, true);
            MakePermanent(FlagType.PigFlipPartyComplete, true);
            

            // For each enum, check if the string contains "Quest_"
            // If it does, make the flag permanent.
            for (int i = 0; i < (int)FlagType.Flag_Num; i++)
            {
                FlagType flagType = (FlagType) i;
               if (flagType.ToString().Contains("Quest_"))
                    MakePermanent(flagType, true);
            }
        }


        /// <summary>
        /// Creates a new Json for the dad data to loads when Player CHooses Load Game
        /// </summary>
        public static void Save()
        {
            // Have to update the values of Dad and put them into flags
            DadQuest.src.inventory.Inventory.SaveToFlags();
            // These push live stats into flags first; the permanent-flag list below is built
            // afterwards so it captures the fresh values.
            DadQuest.src.player.DadStats.Dad.SaveToFlags();
            DadQuest.src.player.child.ChildStats.Child.SaveToFlags();
            DadQuest.src.player.PlayerManager.SaveToFlags();
            DadQuest.src.levelgeneration.LevelManager.SaveToFlags();

            // Create a list to hold only the flags that need saving!
            m_FlagInstances.Clear();
            foreach (KeyValuePair<string, FlagInstance> flag in m_flags)
            {
                // Only permanent flags reach the file; anything else, including flags created at
                // runtime by string key, is lost on save.
                if (flag.Value.Permanent)
                    m_FlagInstances.Add(flag.Value);
            }

            // FileMode.Create truncates any existing save, so a failure mid-write leaves a partial
            // file.
            using (FileStream fs = File.Open("DadSave.JSON", FileMode.Create))
            using (StreamWriter sr = new StreamWriter(fs))
            using (JsonWriter jw = new JsonTextWriter(sr))
            {
                jw.Formatting = Formatting.Indented;

                JsonSerializer serializer = new JsonSerializer();

                // Default serializer writes the public properties Name, BoolValue, IntValue,
                // StringValue and Permanent for each flag.
                serializer.Serialize(jw, m_FlagInstances);
            }
        }

        /// <summary>
        /// When player selects "Load Game" pull Flags from dad's relics and sets them
        /// </summary>
        public static void Load()
        {
            // FileMode.Open throws if no save file exists; callers must handle that before
            // offering Load.
            using (FileStream fs = File.Open("DadSave.JSON", FileMode.Open))
            {               
                m_FlagInstances.Clear();

                using (StreamReader sr = new StreamReader(fs))
                {
                    string json = sr.ReadToEnd();
                    // A file holding "null" deserializes to null and the foreach below then
                    // throws.
                    m_FlagInstances = JsonConvert.DeserializeObject<List<FlagInstance>>(json);
                }

                foreach (FlagInstance f in m_FlagInstances)
                {
                    // Loaded instances replace the existing ones by name; flags absent from the
                    // file keep their current in-memory values.
                    m_flags[f.Name] = f;
                }
                
            }

            // Runs after the flags are restored, since both loaders read their data back out of
            // flags.
            DadQuest.src.player.DadStats.Dad.LoadSavedDad();
            DadQuest.src.player.child.ChildStats.LoadSavedChild(FlagType.ChildStats);
        }

        public static void DisplayFlags()
        {
            
            foreach (KeyValuePair<string, FlagInstance> f in m_flags)
            {
                Console.WriteLine("\n" + f.Value.Name);
                Console.WriteLine(f.Value.BoolValue);
                Console.WriteLine(f.Value.IntValue);
                Console.WriteLine(f.Value.StringValue);
            }
            Console.WriteLine("\n");
        }

        public static void ResetAllValues()
        {
            foreach (KeyValuePair<string, FlagInstance> flag in m_flags)
            {
                // Permanent markings survive; only the bool, int and string values are cleared.
                flag.Value.ResetValues();
            }
        }

        /// <summary>
        /// Clear flags and remake them for debugging only!!
        /// </summary>
        public static void DeleteAndReset()
        {
            m_FlagInstances.Clear();
            m_flags.Clear();
            // Init runs only after the clear, so every FlagType is recreated with default values
            // and permanence reapplied.
            Init();
        }

        public static bool GetBool(FlagType _type)
    {
      // Throws KeyNotFoundException if Init has not run.
      return m_flags[_type.ToString()].GetBool();
    }

        public static void SetBool(FlagType _type, bool _newBool)
        {
            SetBool(_type.ToString(), _newBool);
        }

        public static bool GetBool(string _type)
        {
            // String keys never set before throw KeyNotFoundException; unlike the setters, getters
            // do not create instances.
            return m_flags[_type].GetBool();
        }

    /// <summary>
    /// Uses the key to set the bool value of a flag
    /// If key is new, it creates a new instance
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_newBool"></param>
        public static void SetBool(string _type, bool _newBool)
        {
            // Unknown keys create a fresh non-permanent instance, so typos in tag strings silently
            // make new flags.
            if (m_flags.ContainsKey(_type))
            {
                m_flags[_type].SetBool(_newBool);
            }
            else
            {
                FlagInstance instance = new FlagInstance(_type);
                instance.SetBool(_newBool);
                m_flags[_type] = instance;
            }

            // Send event that this was set
            Dad.EventManager.FireEvent(new DadQuest.src.events.FlagEvent(DadQuest.src.events.EventType.FlagEvent, _type));
        }

    public static int GetInt(FlagType _type)
    {
      return m_flags[_type.ToString()].GetInt();
    }

        public static void SetInt(FlagType _type, int _newInt)
        {
            SetInt(_type.ToString(), _newInt);
        }

        public static int GetInt(string _type)
        {
            return m_flags[_type].GetInt();
        }


        public static void SetInt(string _type, int _newInt)
        {
            if (m_flags.ContainsKey(_type))
            {
                m_flags[_type].SetInt(_newInt);
            }
            else
            {
                FlagInstance instance = new FlagInstance(_type);
                instance.SetInt(_newInt);
                m_flags[_type] = instance;
            }

            // Send event that this was set
            Dad.EventManager.FireEvent(new DadQuest.src.events.FlagEvent(DadQuest.src.events.EventType.FlagEvent, _type));
        }

        public static string GetString(FlagType _type)
        {
            return m_flags[_type.ToString()].GetString();
        }

        public static void SetString(FlagType _type, string _newString)
        {
            SetString(_type.ToString(), _newString);
        }
        
        public static string GetString(string _type)
        {
            return m_flags[_type].GetString();
        }

        public static void SetString(string _type, string _newString)
        {
            if (m_flags.ContainsKey(_type))
            {
                m_flags[_type].SetString(_newString);
            }
            else
            {
                FlagInstance instance = new FlagInstance(_type);
                instance.SetString(_newString);
                m_flags[_type] = instance;
            }

            // Send event that this was set
            Dad.EventManager.FireEvent(new DadQuest.src.events.FlagEvent(DadQuest.src.events.EventType.FlagEvent, _type));
        }

    // Might need more complicated behavior than this
    public static bool IsPermanent(FlagType _type)
    {
      return m_flags[_type.ToString()].GetPermanent();
    }

    public static void MakePermanent(FlagType _type, bool _newValue)
    {
      m_flags[_type.ToString()].SetPermanent(_newValue);
    }

        /// <summary>
        /// Throws ArgumentException for an unknown key rather than creating one.
        /// </summary>
        public static bool IsPermanent(string _type)
        {
            bool isPermanent = false;
            if (m_flags.ContainsKey(_type))
            {
                isPermanent = m_flags[_type].GetPermanent();
            }
            else
            {
                throw new ArgumentException("No Flag exsists for the given Key");
            }

            return isPermanent;
        }

        public static void MakePermanent(string _type, bool _newValue)
        {
            if (m_flags.ContainsKey(_type))
            {
                m_flags[_type].SetPermanent(_newValue);
            }
            else
            {
                throw new ArgumentException("No Flag exsists for the given Key");
            }
        }
  }

}
