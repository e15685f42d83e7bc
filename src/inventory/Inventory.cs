/*
 * Holds the item definitions loaded from JSON and the player's owned heirlooms, toys and badges in
 * static state. Init has to run first: it loads the definitions, then the slot counts, then
 * creates the lists and arrays, and Update does nothing until it has finished. Every owned item
 * sits in its own type list and also in the combined m_inventory, and each add and remove keeps
 * the two in step. A toy is equipped in a slot, sits in the toy bag, or is in neither, and the
 * Equipped and InToyBag flags follow those moves as events go out through Dad.EventManager.
 * Delayed removals wait in a queue that Update drains, and SaveToFlags and LoadFromFlags convert
 * the state to and from pipe-separated enum names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;

namespace DadQuest.src.inventory
{
    public static class Inventory
    {
        /// <summary>
        /// Set at the end of Init. Update checks it because the removal queue is null until
        /// InitInventory runs.
        /// </summary>
        private static bool initialized;
        //ITEM DEFINITIONS
        private static Dictionary<string, ItemData> m_itemDictionary;
        private static Dictionary<HeirloomEnum, HeirloomData> m_heirloomDictionary;
        private static Dictionary<ToyEnum, ToyData> m_toyDictionary;
        private static Dictionary<BadgeEnum, BadgeData> m_badgeDictionary;
        public static Dictionary<string, ItemData> ItemDictionary { get { return m_itemDictionary; } set { m_itemDictionary = value; } }
        public static Dictionary<HeirloomEnum, HeirloomData> HeirloomDefinitions { get { return m_heirloomDictionary; } }
        public static Dictionary<ToyEnum, ToyData> ToyDefinitions { get { return m_toyDictionary; } }
        public static Dictionary<BadgeEnum, BadgeData> BadgeDefinitions { get { return m_badgeDictionary; } }

        /// <summary>
        /// Combined list of every owned item. It mirrors the union of the three typed lists below.
        /// </summary>
        private static List<ItemData> m_inventory;
        /// <summary>
        /// Items queued by the Remove*Delayed methods. They are removed in Update and not at the
        /// moment of the call.
        /// </summary>
        private static List<ItemData> m_inventoryRemoveList;
        public static List<ItemData> MyInventory { get { return m_inventory; } set { m_inventory = value; } }
        private static List<HeirloomData> m_heirloomInventory;
        public static List<HeirloomData> MyHeirlooms { get { return m_heirloomInventory; } set { m_heirloomInventory = value; } }
        private static List<ToyData> m_toyInventory;
        public static List<ToyData> MyToys { get { return m_toyInventory; } set { m_toyInventory = value; } }
        private static List<BadgeData> m_badgeInventory;
        public static List<BadgeData> MyBadges { get { return m_badgeInventory; } set { m_badgeInventory = value; } }

        /// <summary>
        /// Fixed-size slot array in which null marks an empty slot. Its length is the slot count.
        /// </summary>
        private static HeirloomData[] m_equippedHeirlooms;
        public static HeirloomData[] MyEquippedHeirlooms { get { return m_equippedHeirlooms; } set { m_equippedHeirlooms = value; } }
        private static ToyData[] m_equippedToys;
        public static ToyData[] MyEquippedToys { get { return m_equippedToys; } set { m_equippedToys = value; } }
        /// <summary>
        /// Toy bag slots. A toy in the bag is never also in m_equippedToys, because AddToyToBag
        /// unequips it and EquipToy removes it from the bag.
        /// </summary>
        private static ToyData[] m_toyBag;
        public static ToyData[] MyToyBag { get { return m_toyBag; } set { m_toyBag = value; } }

        private static InventoryData m_data;
        public static InventoryData Data { get { return m_data; } }


        /// <summary>
        /// Deserialized from Inventory.JSON. MaxEquipSlots sets the number of toy equip slots and
        /// ToyBagSlots0 sets the bag size. ToyBagSlots1 is not read in this class.
        /// </summary>
        public class InventoryData
        {
            public int ToyBagSlots0;
            public int ToyBagSlots1;
            public int MaxEquipSlots;
        }

        /// <summary>
        /// Shape of one entry in the heirloom, toy and badge JSON arrays. Only toys use AbilityType
        /// and MaxUses, and badges ignore PriceRange.
        /// </summary>
        private struct ItemStruct
        {
            public string Name;
            public string AbilityType;
            public string Description;
            public string Rarity;
            public int MaxUses;
            public Vector2 PriceRange;

            public ItemStruct(string _name, string _abilityType, string _description, string _rarity, int _uses, Vector2 _priceRange)
            {
                this.Name = _name;
                AbilityType = _abilityType;
                Description = _description;
                Rarity = _rarity;
                MaxUses = _uses;
                PriceRange = _priceRange;
            }
        }

        /// <summary>
        /// The definitions must load before InitInventory, because InitInventory clones
        /// Heirloom_Child from the heirloom dictionary. The arguments give an initial combined
        /// capacity of 50 and 2 heirloom slots.
        /// </summary>
        public static void Init()
        {
            LoadInventoryDefinitions();
            m_data = LoadData();
            InitInventory(50, 2, Data.MaxEquipSlots, Data.ToyBagSlots0);
            initialized = true;
        }

        private static InventoryData LoadData()
        {
            // Reads from the fixed JSONDirectory path, not from ActiveJSONDirectory.
            return DadGame.LoadFromJSON<InventoryData>(Assets.JSONDirectory + "items\\Inventory.JSON");
        }

        public static void LoadInventoryDefinitions()
        {
            // All dictionaries are rebuilt from scratch. Dictionary.Add throws on a duplicate key,
            // so two entries with the same name, even across kinds, make loading fail.
            m_itemDictionary = new Dictionary<string, ItemData>();

            ItemStruct[] heirlooms = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemStruct[]>(Assets.GetJSON(JsonEnum.HeirloomDefines));
            m_heirloomDictionary = new Dictionary<HeirloomEnum, HeirloomData>(heirlooms.Length);
            for (int i = 0; i < heirlooms.Length; ++i)
            {
                ItemStruct struct_ = heirlooms[i];
                // Display text is mapped to enum names by replacing spaces with underscores, e.g.
                // a rarity of "Super Rare" parses as ItemRarity.Super_Rare. Text that matches no
                // member throws.
                ItemRarity rarity = (ItemRarity)Enum.Parse(typeof(ItemRarity), struct_.Rarity.Replace(' ', '_'));
                HeirloomEnum heirloomEnum = (HeirloomEnum)Enum.Parse(typeof(HeirloomEnum), struct_.Name.Replace(' ', '_'));
                HeirloomData heirloomData = new HeirloomData(struct_.Name, struct_.Description, rarity, heirloomEnum, struct_.PriceRange);
                m_heirloomDictionary.Add(heirloomEnum, heirloomData);
                // The combined dictionary is keyed by the underscored enum name and not by the
                // JSON display name, so CreateItemInfo expects the enum form.
                m_itemDictionary.Add(heirloomEnum.ToString(), heirloomData);
            }

            ItemStruct[] toys = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemStruct[]>(Assets.GetJSON(JsonEnum.ToyDefines));
            m_toyDictionary = new Dictionary<ToyEnum, ToyData>(toys.Length);
            for (int i = 0; i < toys.Length; ++i)
            {
                ItemStruct struct_ = toys[i];
                ItemRarity rarity = (ItemRarity)Enum.Parse(typeof(ItemRarity), struct_.Rarity.Replace(' ', '_'));
                ToyEnum toyEnum = (ToyEnum)Enum.Parse(typeof(ToyEnum), struct_.Name.Replace(' ', '_'));
                // Toys also need a valid AbilityType string. A toy entry with a missing ability
                // would throw here.
                ToyAbilityType abilityType = (ToyAbilityType)Enum.Parse(typeof(ToyAbilityType), struct_.AbilityType.Replace(' ', '_'));
                ToyData toyData = new ToyData(struct_.Name, struct_.Description, rarity, toyEnum, abilityType, struct_.MaxUses, struct_.PriceRange);
                m_toyDictionary.Add(toyEnum, toyData);
                m_itemDictionary.Add(toyEnum.ToString(), toyData);
            }

            ItemStruct[] badges = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemStruct[]>(Assets.GetJSON(JsonEnum.BadgeDefines));
            m_badgeDictionary = new Dictionary<BadgeEnum, BadgeData>(badges.Length);
            for (int i = 0; i < badges.Length; ++i)
            {
                ItemStruct struct_ = badges[i];
                ItemRarity rarity = (ItemRarity)Enum.Parse(typeof(ItemRarity), struct_.Rarity.Replace(' ', '_'));
                // Badge names are parsed without replacing spaces, so each badge name in the JSON
                // must already be spelled exactly as its BadgeEnum member.
                BadgeEnum badgeEnum = (BadgeEnum)Enum.Parse(typeof(BadgeEnum), struct_.Name);
                BadgeData badgeData = new BadgeData(struct_.Name, struct_.Description, rarity, badgeEnum);
                m_badgeDictionary.Add(badgeEnum, badgeData);
                m_itemDictionary.Add(badgeEnum.ToString(), badgeData);
            }
        }

        /// <summary>
        /// The list sizes are only initial capacities and the lists can grow. The arrays are fixed
        /// until they are resized. With the default _heldToySize of 0 there are no toy slots until
        /// ResizeEquipSlots is called.
        /// </summary>
        public static void InitInventory(int _inventorySize, int _heldHeirloomSize = 2, int _heldToySize = 0, int _toyBagSize = 20)
        {
            m_inventory = new List<ItemData>(_inventorySize);
            m_inventoryRemoveList = new List<ItemData>(_inventorySize);

            m_heirloomInventory = new List<HeirloomData>(20);
            m_toyInventory = new List<ToyData>(30);
            m_badgeInventory = new List<BadgeData>(4);

            m_equippedHeirlooms = new HeirloomData[_heldHeirloomSize];
            m_equippedToys = new ToyData[_heldToySize];
            m_toyBag = new ToyData[_toyBagSize];

            // The player's child item is a fresh clone that is not added to the owned lists here.
            // It is null if the definitions have no Heirloom_Child.
            src.player.PlayerManager.ChildItem = CreateHeirloomInfo(HeirloomEnum.Heirloom_Child);
        }

        public static ItemRarity GetHeirloomRarity(HeirloomEnum _heirloom)
        {
            // Throws KeyNotFoundException for an enum that has no loaded definition.
            return m_heirloomDictionary[_heirloom].Rarity;
        }

        public static ItemRarity GetToyRarity(ToyEnum _toy)
        {
            return m_toyDictionary[_toy].Rarity;
        }

        public static float GetDropRate(ItemRarity _rarity)
        {
            switch (_rarity)
            {
                case ItemRarity.Common:
                    return 0;
                case ItemRarity.Uncommon:
                    return 0;
                case ItemRarity.Rare:
                    return 0;
                case ItemRarity.Super_Rare:
                    return 0;
                case ItemRarity.Ultra_Rare:
                    return 0;
                case ItemRarity.Special:
                    return 0;
                default:
                    return 0;
            }
        }

        //GENERAL INVENTORY STUFF
        public static bool HasItem(ItemData _item)
        {
            // Linear scan of the combined list.
            int num = m_inventory.Count;
            for (int i = 0; i < num; ++i)
            {
                if (m_inventory[i] == _item)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Dispatches on the runtime type. An ItemData that is none of the three kinds is not
        /// added, and the method returns false.
        /// </summary>
        public static bool AddItem(ItemData _item)
        {
            bool success = false;
            if (_item is HeirloomData)
            {
                success = AddHeirloom((HeirloomData)_item);
            }
            else if (_item is ToyData)
            {
                success = AddToy((ToyData)_item);
            }
            else if (_item is BadgeData)
            {
                success = AddBadge((BadgeData)_item);
            }
            return success;
        }

        /// <summary>
        /// The typed removers already take the item out of m_inventory. This final Remove only
        /// matters for other ItemData kinds and otherwise finds nothing.
        /// </summary>
        public static void RemoveItemImmediate(ItemData _item)
        {
            if (_item is HeirloomData)
            {
                RemoveHeirloomImmediate((HeirloomData)_item);
            }
            else if (_item is ToyData)
            {
                RemoveToyImmediate((ToyData)_item);
            }
            else if (_item is BadgeData)
            {
                RemoveBadgeImmediate((BadgeData)_item);
            }

            m_inventory.Remove(_item);
        }

        /// <summary>
        /// The same item can be queued more than once. A later pass finds nothing to remove, except
        /// that a badge removal fires its event again.
        /// </summary>
        public static void RemoveItemDelayed(ItemData _item)
        {
            m_inventoryRemoveList.Add(_item);
        }

        public static bool ContainsItem(ItemData _item)
        {
            return m_inventory.Contains(_item);
        }

        /// <summary>
        /// Returns a clone so that changes to the returned item never reach the template. Returns
        /// null for an unknown name.
        /// </summary>
        public static ItemData CreateItemInfo(string _name)
        {
            ItemData data;
            m_itemDictionary.TryGetValue(_name, out data);
            if (data != null)
            {
                return data.Clone();
            }
            return null;
        }

        //HEIRLOOM
        public static HeirloomData CreateHeirloomInfo(HeirloomEnum _heirloomEnum)
        {
            HeirloomData data;
            m_heirloomDictionary.TryGetValue(_heirloomEnum, out data);
            if (data != null)
            {
                return (HeirloomData)data.Clone();
            }
            return null;
        }

        /// <summary>
        /// Returns the owned instance of that type if there is one, and null otherwise. At most one
        /// exists, because AddHeirloom rejects a second of the same type.
        /// </summary>
        public static HeirloomData HasHeirloom(HeirloomEnum _heirloomEnum)
        {
            int num = m_heirloomInventory.Count;
            for (int i = 0; i < num; ++i)
            {
                if (m_heirloomInventory[i].HeirloomType == _heirloomEnum)
                {
                    return m_heirloomInventory[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Empty slots are skipped, so every slot being null gives false.
        /// </summary>
        public static bool HasHeirloomEquipped(HeirloomEnum _heirloomEnum)
        {
            bool equipped = false;
            int num = m_equippedHeirlooms.Length;
            for (int i = 0; i < num; ++i)
            {
                if (m_equippedHeirlooms[i] != null && m_equippedHeirlooms[i].HeirloomType == _heirloomEnum)
                {
                    equipped = true;
                    break;
                }
            }
            return equipped;
        }

        /// <summary>
        /// Only one heirloom of each type can be owned. HeirloomReceived fires before the item is
        /// added to the lists, so handlers that query the inventory do not see it yet.
        /// </summary>
        public static bool AddHeirloom(HeirloomData _heirloom)
        {
            if (HasHeirloom(_heirloom.HeirloomType) == null && !m_heirloomInventory.Contains(_heirloom))
            {
                DadQuest.src.events.HeirloomEvent hEvent = new src.events.HeirloomEvent(src.events.EventType.HeirloomReceived, _heirloom);
                Dad.EventManager.FireEvent(hEvent);
                m_heirloomInventory.Add(_heirloom);
                m_inventory.Add(_heirloom);
                return true;
            }
            return false;
        }

        public static void RemoveHeirloomImmediate(HeirloomData _heirloom)
        {
            // Unequipping first makes sure that no slot keeps a reference to an item that is no
            // longer owned.
            UnequipHeirloom(_heirloom);
            m_heirloomInventory.Remove(_heirloom);
            m_inventory.Remove(_heirloom);
        }

        public static void RemoveAllHeirlooms()
        {
            // Goes backwards because each removal shrinks m_heirloomInventory.
            for (int i = m_heirloomInventory.Count - 1; i >= 0; --i)
            {
                RemoveHeirloomImmediate(m_heirloomInventory[i]);
            }
        }

        /// <summary>
        /// Writes the slot contents, the owned heirlooms and the combined list to the console.
        /// Empty entries print as "null".
        /// </summary>
        public static void DebugHeirlooms()
        {
            Console.WriteLine("Heirlooms equipped: " + MyEquippedHeirlooms.Length);
            for (int i = 0; i < MyEquippedHeirlooms.Length; ++i)
            {
                if (MyEquippedHeirlooms[i] != null)
                {
                    Console.Write(MyEquippedHeirlooms[i].Name + ", ");
                }
                else
                {
                    Console.Write("null, ");
                }
            }

            Console.WriteLine("");

            Console.WriteLine("Heirlooms total: " + MyHeirlooms.Count);
            for (int i = 0; i < MyHeirlooms.Count; ++i)
            {
                if (MyHeirlooms[i] != null)
                {
                    Console.Write(MyHeirlooms[i].Name + ", ");
                }
                else
                {
                    Console.Write("null, ");
                }
            }

            Console.WriteLine("Inventory list");

            for (int i = 0; i < m_inventory.Count; ++i)
            {
                Console.Write(m_inventory[i].Name + ", ");
            }

            Console.WriteLine("");
        }

        public static void RemoveHeirloomDelayed(HeirloomData _heirloom)
        {
            RemoveItemDelayed(_heirloom);
        }

        /// <summary>
        /// Uses the lowest-index empty slot. Returns false when every slot is filled.
        /// </summary>
        public static bool TryEquipHeirloom(HeirloomData _heirloom)
        {
            int num = m_equippedHeirlooms.Length;
            for (int i = 0; i < num; ++i)
            {
                if (m_equippedHeirlooms[i] == null)
                {
                    return EquipHeirloom(_heirloom, i);
                }
            }
            return false;
        }

        //equipment
        public static bool EquipHeirloom(HeirloomData _heirloom, int _slotIndex)
        {
            if (HasHeirloom(_heirloom.HeirloomType) == null)
            {
                AddHeirloom(_heirloom);
            }

            if (_slotIndex < m_equippedHeirlooms.Length)
            {
                m_equippedHeirlooms[_slotIndex] = _heirloom;
                _heirloom.Equipped = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches by instance and clears only the first slot that holds it.
        /// </summary>
        public static bool UnequipHeirloom(HeirloomData _heirloom)
        {
            int num = m_equippedHeirlooms.Length;
            for (int i = 0; i < num; ++i)
            {
                HeirloomData data = m_equippedHeirlooms[i];
                if (data == _heirloom)
                {
                    data.Equipped = false;
                    m_equippedHeirlooms[i] = null;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true for any in-range index, even when the slot was already empty.
        /// </summary>
        public static bool UnequipHeirloom(int _slotIndex)
        {
            if (_slotIndex < m_equippedHeirlooms.Length)
            {
                if (m_equippedHeirlooms[_slotIndex] != null)
                {
                    m_equippedHeirlooms[_slotIndex].Equipped = false;
                    m_equippedHeirlooms[_slotIndex] = null;
                }
                return true;
            }
            return false;
        }

        public static void UnequipAllHeirlooms()
        {
            int num = m_equippedHeirlooms.Length;
            for (int i = 0; i < num; ++i)
            {
                UnequipHeirloom(i);
            }
        }

        //TOY
        public static ToyData CreateToyInfo(ToyEnum _toyEnum)
        {
            ToyData data;
            m_toyDictionary.TryGetValue(_toyEnum, out data);
            if (data != null)
            {
                return (ToyData)data.Clone();
            }
            return null;
        }

        public static ToyData HasToy(ToyEnum _toyEnum)
        {
            // Guards against being called before InitInventory has created the list.
            if (m_toyInventory != null)
            {
                int num = m_toyInventory.Count;
                for (int i = 0; i < num; ++i)
                {
                    if (m_toyInventory[i].ToyType == _toyEnum)
                    {
                        return m_toyInventory[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches this exact instance, not merely the same toy type.
        /// </summary>
        public static ToyData HasToy(ToyData _toyData)
        {
            int num = m_toyInventory.Count;
            for (int i = 0; i < num; ++i)
            {
                if (m_toyInventory[i] == _toyData)
                {
                    return m_toyInventory[i];
                }
            }
            return null;
        }

        public static ToyData HasToyEquipped(ToyEnum _toy)
        {
            // The null check allows this to be called before InitInventory.
            if (m_equippedToys != null)
            {
                int num = m_equippedToys.Length;
                for (int i = 0; i < num; ++i)
                {
                    if (m_equippedToys[i] != null && m_equippedToys[i].ToyType == _toy)
                    {
                        return m_equippedToys[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans every slot without stopping early. The result is true when any slot holds a toy of
        /// that type.
        /// </summary>
        public static bool HasToyInBag(ToyEnum _toy)
        {
            bool inBag = false;
            int num = m_toyBag.Length;
            for (int i = 0; i < num; ++i)
            {
                if (m_toyBag[i] != null && m_toyBag[i].ToyType == _toy)
                {
                    inBag = true;
                }
            }
            return inBag;
        }

        /// <summary>
        /// Unlike heirlooms, several toys of the same type can be owned as separate instances. Only
        /// the same instance is rejected. No event is fired.
        /// </summary>
        public static bool AddToy(ToyData _toy)
        {
            if (!m_toyInventory.Contains(_toy))
            {
                m_toyInventory.Add(_toy);
                m_inventory.Add(_toy);
                return true;
            }
            return false;
        }

        public static void RemoveToyImmediate(ToyData _toy)
        {
            // Unequipping with _toToyBag set to false, followed by the bag removal, keeps the toy
            // from landing back in the bag while it is being removed.
            UnequipToy(_toy, false);
            RemoveToyFromBag(_toy);
            m_toyInventory.Remove(_toy);
            m_inventory.Remove(_toy);
        }

        public static void RemoveAllToys()
        {
            for (int i = m_toyInventory.Count - 1; i >= 0; --i)
            {
                RemoveToyImmediate(m_toyInventory[i]);
            }
        }

        public static void RemoveToyDelayed(ToyData _toy)
        {
            RemoveItemDelayed(_toy);
        }

        /// <summary>
        /// Before truncating, toys in slots at or above the new size are unequipped into the bag.
        /// For example, going from 3 slots to 1 sends the toys in slots 1 and 2 to the bag, and if
        /// the bag is full they stay owned but are placed nowhere. Array.Resize keeps the lower
        /// slots and fills new slots with null when the array grows.
        /// </summary>
        public static void ResizeEquipSlots(int _size)
        {
            if (_size < 0)
            {
                throw new System.ArgumentException("Toy equip slot num cannot be negative");
            }

            int num = m_equippedToys.Length;
            for (int i = 0; i < num; ++i)
            {
                if (i >= _size && m_equippedToys[i] != null)
                {
                    UnequipToy(i, true);
                }
            }
            Array.Resize<ToyData>(ref m_equippedToys, _size);
        }

        /// <summary>
        /// Puts the toy in the lowest-index empty bag slot. Returns false when the bag is full.
        /// </summary>
        public static bool TryAddToyToBag(ToyData _toy)
        {
            int num = m_toyBag.Length;
            for (int i = 0; i < num; ++i)
            {
                if (m_toyBag[i] == null)
                {
                    AddToyToBag(_toy, i);
                    return true;
                }
            }
            Console.WriteLine("FAILED ADD TOY TO BAG");
            return false;
        }

        /// <summary>
        /// Only the upper bound of the index is checked. The toy is made owned first if needed. If
        /// the same instance is already in any bag slot, nothing changes and the method returns
        /// false.
        /// </summary>
        public static bool AddToyToBag(ToyData _toy, int _slotIndex)
        {
            if (_slotIndex < m_toyBag.Length)
            {
                if (!HasItem(_toy))
                {
                    AddItem(_toy);
                }

                bool inBagAlready = false;
                int num = m_toyBag.Length;
                for (int i = 0; i < num; ++i)
                {
                    if (m_toyBag[i] == _toy)
                    {
                        inBagAlready = true;
                        break;
                    }
                }
                if (!inBagAlready)
                {
                    // Clearing the target slot first fires ToyRemovedFromBag for any toy that was
                    // there, and leaves that toy owned but unplaced.
                    RemoveToyFromBag(_slotIndex);
                    m_toyBag[_slotIndex] = _toy;
                    _toy.InToyBag = true;
                    // Unequipping without a bag placement keeps the rule that a toy is never both
                    // equipped and bagged.
                    UnequipToy(_toy, false);
                    DadQuest.src.events.ToyIndexEvent hEvent = new src.events.ToyIndexEvent(src.events.EventType.ToyAddedToBag, _toy, _slotIndex);
                    Dad.EventManager.FireEvent(hEvent);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears every bag slot that holds this exact instance and fires one removal event per
        /// slot.
        /// </summary>
        public static void RemoveToyFromBag(ToyData _toy)
        {
            int num = m_toyBag.Length;
            for (int i = 0; i < num; ++i)
            {
                if (m_toyBag[i] == _toy)
                {
                    RemoveToyFromBag(i);
                }
            }
        }

        public static void RemoveToyFromBag(int _slotIndex)
        {
            if (_slotIndex < m_toyBag.Length)
            {
                ToyData data = m_toyBag[_slotIndex];
                // An empty slot fires no event.
                if (data != null)
                {
                    data.InToyBag = false;
                    m_toyBag[_slotIndex] = null;
                    DadQuest.src.events.ToyIndexEvent hEvent = new src.events.ToyIndexEvent(src.events.EventType.ToyRemovedFromBag, data, _slotIndex);
                    Dad.EventManager.FireEvent(hEvent);
                }
            }
        }

        /// <summary>
        /// Each occupied slot fires its own ToyRemovedFromBag event.
        /// </summary>
        public static void RemoveAllToysFromBag()
        {
            int num = m_toyBag.Length;
            for (int i = 0; i < num; ++i)
            {
                RemoveToyFromBag(i);
            }
        }

        /// <summary>
        /// If there is no free slot, including the case of zero slots, the toy goes to the bag when
        /// _tryAddToBagIfFail is set. Non-short-circuit &amp; evaluates both operands, and the
        /// result is the same as with &amp;&amp;.
        /// </summary>
        public static bool TryEquipToy(ToyData _toy, bool _tryAddToBagIfFail = true)
        {
            bool success = false;
            int num = m_equippedToys.Length;
            for (int i = 0; i < num; ++i)
            {
                if (m_equippedToys[i] == null)
                {
                    success = EquipToy(_toy, i);
                    break;
                }
            }
            if (!success & _tryAddToBagIfFail)
            {
                TryAddToyToBag(_toy);
            }
            return success;
        }

        /// <summary>
        /// The toy is made owned if this exact instance is not in the list. A toy already in the
        /// target slot is overwritten without its Equipped flag being changed. Only the upper bound
        /// of the index is checked.
        /// </summary>
        public static bool EquipToy(ToyData _toy, int _slotIndex)
        {
            if (HasToy(_toy) == null)
            {
                AddToy(_toy);
            }

            if (_slotIndex < m_equippedToys.Length)
            {
                m_equippedToys[_slotIndex] = _toy;
                _toy.Equipped = true;
                // Leaving the bag keeps equipped and bagged exclusive. Its ToyRemovedFromBag event
                // fires before ToyEquipped.
                RemoveToyFromBag(_toy);
                ToyManager.Get(_toy.ToyType).Active = true;
                DadQuest.src.events.ToyIndexEvent hEvent = new src.events.ToyIndexEvent(src.events.EventType.ToyEquipped, _toy, _slotIndex);
                Dad.EventManager.FireEvent(hEvent);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches by instance and handles only the first slot that holds it.
        /// </summary>
        public static bool UnequipToy(ToyData _toy, bool _toToyBag)
        {
            int num = m_equippedToys.Length;
            for (int i = 0; i < num; ++i)
            {
                ToyData data = m_equippedToys[i];
                if (data == _toy)
                {
                    data.Equipped = false;
                    // The slot is cleared before the bag placement. The UnequipToy call inside
                    // AddToyToBag then finds nothing, so it fires no second ToyUnequipped event.
                    m_equippedToys[i] = null;
                    if (_toToyBag)
                    {
                        TryAddToyToBag(data);
                    }
                    ToyManager.Get(data.ToyType).Active = false;
                    DadQuest.src.events.ToyIndexEvent hEvent = new src.events.ToyIndexEvent(src.events.EventType.ToyUnequipped, _toy, i);
                    Dad.EventManager.FireEvent(hEvent);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true for any in-range index, even an empty one. Events and ToyManager changes
        /// happen only when the slot held a toy.
        /// </summary>
        public static bool UnequipToy(int _slotIndex, bool _toToyBag)
        {
            if (_slotIndex < m_equippedToys.Length)
            {
                if (m_equippedToys[_slotIndex] != null)
                {
                    ToyData data = m_equippedToys[_slotIndex];
                    m_equippedToys[_slotIndex].Equipped = false;
                    m_equippedToys[_slotIndex] = null;
                    if (_toToyBag)
                    {
                        TryAddToyToBag(data);
                    }
                    ToyManager.Get(data.ToyType).Active = false;
                    DadQuest.src.events.ToyIndexEvent hEvent = new src.events.ToyIndexEvent(src.events.EventType.ToyUnequipped, data, _slotIndex);
                    Dad.EventManager.FireEvent(hEvent);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each toy goes to the bag. Toys that do not fit because the bag is full stay owned but
        /// are placed nowhere.
        /// </summary>
        public static void UnequipAllToys()
        {
            int num = m_equippedToys.Length;
            for (int i = 0; i < num; ++i)
            {
                UnequipToy(i, true);
            }
        }

        /// <summary>
        /// Counts empty bag slots. A bag of size 5 with 2 toys reports 3.
        /// </summary>
        public static int ToySlotsAvailable
        {
            get
            {
                int slotsAvailable = 0;
                int num = m_toyBag.Length;
                for (int i = 0; i < num; ++i)
                {
                    if (m_toyBag[i] == null)
                    {
                        ++slotsAvailable;
                    }
                }
                return slotsAvailable;
            }
        }

        //BADGE
        public static BadgeData CreateBadgeInfo(BadgeEnum _badgeEnum)
        {
            BadgeData data;
            m_badgeDictionary.TryGetValue(_badgeEnum, out data);
            if (data != null)
            {
                return (BadgeData)data.Clone();
            }
            return null;
        }

        /// <summary>
        /// Returns the owned badge of that type, or null. Only one badge per type can be owned.
        /// </summary>
        public static BadgeData HasBadge(BadgeEnum _badgeEnum)
        {
            int num = m_badgeInventory.Count;
            for (int i = 0; i < num; ++i)
            {
                if (m_badgeInventory[i].BadgeType == _badgeEnum)
                {
                    return m_badgeInventory[i];
                }
            }
            return null;
        }

        /// <summary>
        /// One badge per type. Unlike AddHeirloom, BadgeAdded fires after both lists are updated,
        /// so handlers can see the badge.
        /// </summary>
        public static bool AddBadge(BadgeData _badge)
        {
            if (HasBadge(_badge.BadgeType) == null && !m_badgeInventory.Contains(_badge))
            {
                m_badgeInventory.Add(_badge);
                m_inventory.Add(_badge);
                DadQuest.src.events.BadgeEvent hEvent = new src.events.BadgeEvent(src.events.EventType.BadgeAdded, _badge);
                Dad.EventManager.FireEvent(hEvent);
                return true;
            }
            return false;
        }

        /// <summary>
        /// BadgeRemoved fires even if the badge was not owned.
        /// </summary>
        public static void RemoveBadgeImmediate(BadgeData _badge)
        {
            m_badgeInventory.Remove(_badge);
            m_inventory.Remove(_badge);
            DadQuest.src.events.BadgeEvent hEvent = new src.events.BadgeEvent(src.events.EventType.BadgeRemoved, _badge);
            Dad.EventManager.FireEvent(hEvent);
        }

        public static void RemoveBadgeDelayed(BadgeData _badge)
        {
            RemoveItemDelayed(_badge);
        }

        //UPDATE
        public static void Update()
        {
            if (initialized)
            {
                int inventoryNum = m_inventoryRemoveList.Count;
                for (int i = 0; i < inventoryNum; ++i)
                {
                    // Uses the same type dispatch as RemoveItemImmediate, but other ItemData kinds
                    // are not removed from m_inventory here.
                    ItemData data = m_inventoryRemoveList[i];
                    if (data is HeirloomData)
                    {
                        RemoveHeirloomImmediate((HeirloomData)data);
                    }
                    else if (data is ToyData)
                    {
                        RemoveToyImmediate((ToyData)data);
                    }
                    else if (data is BadgeData)
                    {
                        RemoveBadgeImmediate((BadgeData)data);
                    }
                }
                m_inventoryRemoveList.Clear();
            }
        }

        public static TextureEnum GetItemTextureEnum(ItemData _item)
        {
            // Parses the item's display Name. Names that differ from a TextureEnum member, such as
            // names with spaces, throw, while the enum overloads use the underscored enum names.
            return (TextureEnum)Enum.Parse(typeof(TextureEnum), _item.Name);
        }
        public static TextureEnum GetItemTextureEnum(HeirloomEnum _heirloomEnum)
        {
            return (TextureEnum)Enum.Parse(typeof(TextureEnum), _heirloomEnum.ToString());
        }
        public static TextureEnum GetItemTextureEnum(ToyEnum _toyEnum)
        {
            return (TextureEnum)Enum.Parse(typeof(TextureEnum), _toyEnum.ToString());
        }
        public static TextureEnum GetItemTextureEnum(BadgeEnum _badgeEnum)
        {
            return (TextureEnum)Enum.Parse(typeof(TextureEnum), _badgeEnum.ToString());
        }

        /// <summary>
        /// The Inventory flag holds the heirloom names followed by the toy names. For example,
        /// heirlooms A and B with toys X and Y give "A|B|X|Y": A then "|", then B, and the toy loop
        /// adds the missing "|" before X. Heirloom_Child is skipped because InitInventory recreates
        /// it.
        /// </summary>
        public static void SaveToFlags()
        {
            string flag = "";
            for (int i = 0; i < m_heirloomInventory.Count; ++i)
            {
                if (m_heirloomInventory[i].HeirloomType != HeirloomEnum.Heirloom_Child)
                {
                    flag += m_heirloomInventory[i].EnumName;
                    if (i + 1 < m_heirloomInventory.Count)
                    {
                        flag += "|";
                    }
                }
            }

            // A separator is added only when this toy is bagged or equipped and is not the last
            // toy, so a trailing "|" can remain. For example, X bagged and Y not gives "X|". On
            // load the empty piece fails Enum.TryParse and is skipped. Only names are saved, not
            // slot positions.
            string bagString = "";
            string equipString = "";
            for (int i = 0; i < m_toyInventory.Count; ++i)
            {
                ToyData data = m_toyInventory[i];
                if (data.InToyBag)
                {
                    bagString += data.EnumName;
                }
                if (data.Equipped)
                {
                    equipString += data.EnumName;
                }
                // When a skipped Heirloom_Child was the last heirloom, the flag already ends in
                // "|", and this check keeps the separator from being doubled.
                if (flag.Length > 0 && !flag.EndsWith("|"))
                {
                    flag += "|";
                }
                flag += data.EnumName;
                if (i + 1 < m_toyInventory.Count)
                {
                    flag += "|";
                    if (data.InToyBag)
                    {
                        bagString += "|";
                    }
                    if (data.Equipped)
                    {
                        equipString += "|";
                    }
                }
            }
            // The equip slot count is not written here. LoadFromFlags reads it from
            // FlagType.NumToyEquipSlots.
            Flags.SetString(FlagType.Inventory, flag);

            Flags.SetString(FlagType.ToyBag, bagString);
            Flags.SetString(FlagType.EquippedToys, equipString);

            // Badge names are pipe-joined with no trailing separator.
            string badges = "";
            for (int i = 0; i < m_badgeInventory.Count; ++i)
            {
                badges += m_badgeInventory[i].EnumName;
                if (i + 1 < m_badgeInventory.Count)
                {
                    badges += "|";
                }
            }
            Flags.SetString(FlagType.Dadges, badges);
        }

        /// <summary>
        /// Rebuilds state from flags in a fixed order: owned items, then bag, then equip slots,
        /// then badges. Bag and equip lookups each take an owned toy of the type not yet placed,
        /// so only toys added in the first step can be placed. Existing contents are not cleared
        /// first.
        /// </summary>
        public static void LoadFromFlags()
        {
            // Each name is tried as a heirloom first and then as a toy. A name that matches
            // neither, including an empty piece, is skipped.
            string[] inventory = Flags.GetString(FlagType.Inventory).Split('|');
            for (int i = 0; i < inventory.Length; ++i)
            {
                HeirloomEnum heirloomEnum;
                if (Enum.TryParse(inventory[i], out heirloomEnum))
                {
                    // Each restored heirloom fires HeirloomReceived through AddHeirloom. A
                    // duplicate type is rejected.
                    AddHeirloom(CreateHeirloomInfo(heirloomEnum));
                }
                else
                {
                    ToyEnum toyEnum;
                    if (Enum.TryParse(inventory[i], out toyEnum))
                    {
                        AddToy(CreateToyInfo(toyEnum));
                    }
                }
            }

            Console.WriteLine("TOYBAG: " + Flags.GetString(FlagType.ToyBag));
            foreach (string str in Flags.GetString(FlagType.ToyBag).Split('|'))
            {
                ToyEnum toyEnum;
                if (Enum.TryParse(str, out toyEnum))
                {
                    // Picking an owned toy of this type that is not yet bagged lets repeated
                    // names, such as "X|X", place two different X instances.
                    ToyData data = m_toyInventory.FirstOrDefault(t => t.ToyType == toyEnum && !t.InToyBag);
                    if (data != null)
                    {
                        TryAddToyToBag(data);
                    }
                }
            }

            // The slot count is restored before equipping. Shrinking moves any toys in the cut
            // slots into the bag.
            ResizeEquipSlots(Flags.GetInt(FlagType.NumToyEquipSlots));
            foreach (string str in Flags.GetString(FlagType.EquippedToys).Split('|'))
            {
                ToyEnum toyEnum;
                if (Enum.TryParse(str, out toyEnum))
                {
                    // Bagged toys are excluded so that equipping does not take toys just placed in
                    // the bag. If no slot is free, TryEquipToy's default fallback puts the toy in
                    // the bag.
                    ToyData data = m_toyInventory.FirstOrDefault(t => t.ToyType == toyEnum && !t.Equipped && !t.InToyBag);
                    if (data != null)
                    {
                        TryEquipToy(data);
                    }
                }
            }

            foreach (string str in Flags.GetString(FlagType.Dadges).Split('|'))
            {
                BadgeEnum badgeEnum;
                if (Enum.TryParse(str, out badgeEnum))
                {
                    // AddBadge rejects a second badge of the same type and fires BadgeAdded for
                    // each one it accepts.
                    AddBadge(CreateBadgeInfo(badgeEnum));
                }
            }
        }
    }
}
