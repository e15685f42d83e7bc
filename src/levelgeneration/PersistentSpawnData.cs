/*
 * Builds and holds, for one chunk of a level scene, the persistent state of each kind of object
 * that must outlive the scene. Info maps each of the 12 PersistentTypes to a list of
 * PersistentData, one entry per placed object of that type. The lists are either filled fresh by
 * GeneratedPersistentData from the chunk's object instances, or replaced as a whole by
 * LoadPersistentData. GeneratedPersistentData finds each type's AutoGenerate method by name
 * through reflection, so every type in PersistentTypes needs a public method with the matching
 * name and an (ObjectInstanceData, out PersistentData) signature.
 */
namespace DadQuest.src.levelgeneration;

using System;
using System.Collections.Generic;
using System.Reflection;
using DadQuest.src.building;
using DadQuest.src.enemies;
using DadQuest.src.leveleditor;
using DadQuest.src.npc;
using static DadQuest.src.npc.NPCs;
using DadQuest.src.objects;
using Newtonsoft.Json;

public class PersistentSpawnData
{
  public static readonly Type[] PersistentTypes = 
  {
    typeof(Chest),
    typeof(NPC),
    typeof(Enemy),
    typeof(LockedObject),
    typeof(PushBox),
    typeof(BuildingToyShop),
    typeof(BuildingHeirloomShop),
    typeof(ButtonBase),
    typeof(Pedestal),
    typeof(PersistentFireEventNode),
    typeof(Totem),
    typeof(HealthObject),
  };
  public LevelData ParentLevelData;
  public LevelSceneData ParentLevelSceneData;
  public LevelChunkData ConnectedLevelChunkData;
  private int m_indexInScene;
  public Dictionary<Type, List<PersistentData>> Info;

  public PersistentSaveData SaveData;
  public int IndexInScene {
    get {return m_indexInScene;}
  }


  public PersistentSpawnData(LevelData _parentLevel, LevelSceneData _parentLevelScene, LevelChunkData _connectedChunkData, int _indexInScene)
  {
    // Every persistent type gets an empty list up front, so Info[type] lookups for these types
    // never miss.
    Info = new();
    for(int i = 0; i < PersistentTypes.Length; i++)
    {
      Info.Add(PersistentTypes[i], new List<PersistentData>());
    }
    
    ParentLevelData = _parentLevel;
    ParentLevelSceneData = _parentLevelScene;
    ConnectedLevelChunkData = _connectedChunkData;
    m_indexInScene = _indexInScene;

    SaveData = new();
  }


  public void LoadPersistentData(ref Dictionary<Type, List<PersistentData>> _info)
  {
    Info = _info;
  }

  public void GeneratedPersistentData(ref LevelChunkData _chunkData)
  {
    Type ownType = typeof(PersistentSpawnData);
    for(int i = 0; i < PersistentTypes.Length; i++)
    {
      Type type = PersistentTypes[i];
      string[] typeArray = type.ToString().Split('.');
      // Uses the last dot-separated part of the type's full name. For a type whose name ends in
      // ".PushBox" this gives "PushBoxData", and the method looked up is
      // "AutoGeneratePushBoxData".
      string dataName = typeArray[typeArray.Length-1] + "Data";
      string methodName = "AutoGenerate" + dataName;
      MethodInfo method = ownType.GetMethod(methodName);

      List<ObjectInstanceData> instanceList = _chunkData.GetObjectDatas(type);
      int count = instanceList.Count;
      for(int j = 0; j < count; j++)
      {
        ObjectInstanceData instance = instanceList[j];
        // Slot 1 stands for the out parameter; Invoke writes the method's out value back into it.
        object[] parametersData = new object[] { instance, null};
        
        // Any exception from the call, including a missing method, is caught. Slot 1 then stays
        // null and a null entry is still added, so each list keeps one entry per instance, in the
        // order GetObjectDatas returns them.
        try {
          method.Invoke(this, parametersData);
        }
        catch(Exception)
        {
        }

        PersistentData data = (PersistentData)parametersData[1];
        Info[type].Add(data);
      }
    }
  }

  public void AutoGenerateChestData(ObjectInstanceData _instance, out PersistentData _data)
  {
    _data = new ChestData();
  }

  public void AutoGenerateNPCData(ObjectInstanceData _instance, out PersistentData _data)
  {
    // This default data is kept when State matches none of the five names below.
    NPCData npcData = new NPCData(new Name("John","Doe"), TextureEnum.NPC_Other_0);

    if(_instance.State == "Intelligence")
    {
      npcData = IntelligentNPCBag.Next();
    }
    else if(_instance.State == "Loyal")
    {
      npcData = LoyalNPCBag.Next();
    }
    else if(_instance.State == "Power")
    {
      npcData = PowerfulNPCBag.Next();
    }
    else if(_instance.State == "Child")
    {
      npcData = ChildrenNPCBag.Next();
    }
    else if(_instance.State == "Other")
    {
      npcData = OtherNPCBag.Next();
    }

    _data = npcData;
  }

  public void AutoGenerateEnemyData(ObjectInstanceData _instance, out PersistentData _data)
  {
    EnemyData enemyData = null;

    // Underscores are removed before parsing, so a prefab named "A_B" is looked up as JsonEnum.AB.
    // If there is no such member, the data stays null.
    if(Enum.TryParse<JsonEnum>(_instance.PrefabName.Replace("_", ""), out JsonEnum ename))
    {
      enemyData = JsonConvert.DeserializeObject<EnemyData>(Assets.GetJSON(ename));
      enemyData.EnemyType = _instance.ClassType;
      // A new enemy starts at full health.
      enemyData.CurrentHealth = enemyData.Health;
    }

    _data = enemyData;
  }

  public void AutoGenerateLockedObjectData(ObjectInstanceData _instance, out PersistentData _data)
  {
    LockedObjectData lockedObjectData = new LockedObjectData();

    _data = lockedObjectData;
  }

  public void AutoGeneratePushBoxData(ObjectInstanceData _instance, out PersistentData _data)
  {
    PushBoxData pushBoxData = new PushBoxData();

    _data = pushBoxData;
  }

  public void AutoGenerateButtonBaseData(ObjectInstanceData _instance, out PersistentData _data)
  {
    ButtonBaseData buttonBaseData = new ButtonBaseData();

    _data = buttonBaseData;
  }

  public void AutoGenerateBuildingToyShopData(ObjectInstanceData _instance, out PersistentData _data)
  {
    ToyShopData buildingToyShopData = new ToyShopData();

    // Three null entries give the shop three empty slots.
    for(int i = 0; i < 3; i++)
    {
      buildingToyShopData.Toys.Add(null);
    }

    _data = buildingToyShopData;
  }

  public void AutoGenerateBuildingHeirloomShopData(ObjectInstanceData _instance, out PersistentData _data)
  {
    HeirloomShopData buildingHeirloomShopData = new HeirloomShopData();

    for(int i = 0; i < 3; i++)
    {
      buildingHeirloomShopData.Heirlooms.Add(null);
    }

    _data = buildingHeirloomShopData;

  }

  public void AutoGeneratePedestalData(ObjectInstanceData _instance, out PersistentData _data)
  {
    PedestalData pedestalData = new PedestalData();

    _data = pedestalData;
  }

  public void AutoGeneratePersistentFireEventNodeData(ObjectInstanceData _instance, out PersistentData _data)
  {
    PersistentFireEventNodeData fireEventNodeData = new PersistentFireEventNodeData();
    _data = fireEventNodeData;
  }

  public void AutoGenerateTotemData(ObjectInstanceData _instance, out PersistentData _data)
  {
    TotemData totemData = new TotemData();

    _data = totemData;
  }

  public void AutoGenerateHealthObjectData(ObjectInstanceData _instance, out PersistentData _data)
  {
    HealthObjectData healthObjectData = new HealthObjectData();

    _data = healthObjectData;
  }
}
