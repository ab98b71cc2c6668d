/*
 * Stores the player's state as a record that a generic serializer reads and writes by field index.
 * It adds satiety, power, experience, gold, inventory and equipment to the shared character
 * fields. Equipment is kept as item ids, which are matched against Items each time they are read.
 * Level is derived from Exp by scanning the player experience table in the masters. SetRepository
 * must run before Level, ItemMaster or any equipment slot is read; it also passes the repository
 * on to the inventory when Items is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
  public class PlayerInterruptionData : CharacterInterruptionData, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
  {
    public bool IsEquipItem(Item item)
    {
      // Matches by Item.Id only. A null EquipmentItemIds counts as nothing equipped.
      return EquipmentItemIds != null && EquipmentItemIds.Any(x => x == item.Id);
    }

    public IEnumerable<Item> EquippedItems
    {
      // Evaluated lazily and in EquipmentItemIds order; every enumeration rescans Items for each
      // id. First throws if an equipped id has no matching item in Items, so an equipped id must
      // always refer to an item held in the inventory.
      get { return EquipmentItemIds != null ? EquipmentItemIds.Select(id => Items.Select(e => e.Item).First(t => t.Id == id)) : Enumerable.Empty<Item>(); }
    }

    public Item EquippedWeapon
    {
      // Returns the first equipped weapon in EquipmentItemIds order, or null if none is equipped.
      // Reading ItemMaster on each equipped item needs the repository to be set on that item.
      get { return EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Weapon); }
    }

    public Item EquippedShield
    {
      get { return EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Shield); }
    }

    public Item EquippedAccessory
    {
      get { return EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Accessory); }
    }

    public int Level
    {
      get
      {
        // Level starts at 1 and takes the highest Level among entries whose Exp threshold is at or
        // below the player's Exp, so the table's order does not matter. Example: entries (level 1,
        // exp 0), (2, 10) and (3, 30) with Exp 25 give level 2. Exp below every threshold gives 1.
        var level = 1;
        foreach (var playerExpMaster in _masters.PlayerExps)
        {
          if (playerExpMaster.Exp <= Exp)
            level = Math.Max(level, playerExpMaster.Level);
        }

        return level;
      }
    }

    public override CharacterInterruptionDataType Discriminator
    {
      // Marks this record as player data among the character interruption data types.
      get { return CharacterInterruptionDataType.PlayerInterruptionData; }
    }

    public int Satiety { get; set; }
    public int MaxSatiety { get; set; }
    public int SatietyInternal { get; set; }
    public int Power { get; set; }
    public int MaxPower { get; set; }
    public int Exp { get; set; }
    public int Gold { get; set; }
    public bool IsSkinDiving { get; set; }
    public ItemInterruptionData[] Items { get; set; }
    public int[] EquipmentItemIds { get; set; }
    public int[] IdentifiedItemMasterIds { get; set; }
    public int HpNaturalHealingFraction { get; set; }
    public int? DoubleSpeedStep { get; set; }
    public bool ItemSortedOnTurn { get; set; }

    /// <summary>
    /// The base constructor gets zero and null placeholders; the inherited Loc, Dir, Hp, MaxHp and
    /// StatusData are then assigned from the arguments in the body.
    /// </summary>
    public PlayerInterruptionData(int loc = 0, Dir dir = Dir.N, int hp = 0, int maxHp = 0, int[] statusData = null, int satiety = 0, int maxSatiety = 0, int satietyInternal = 0, int power = 0, int maxPower = 0, int exp = 0, int gold = 0, bool isSkinDiving = false, ItemInterruptionData[] items = null, int[] equipmentItemIds = null, int[] identifiedItemMasterIds = null, int hpNaturalHealingFraction = 0, int? doubleSpeedStep = null, bool itemSortedOnTurn = false)
      : base(0, Dir.N, 0, 0, null)
    {
      Loc = loc;
      this.Dir = dir;
      Hp = hp;
      MaxHp = maxHp;
      StatusData = statusData;
      Satiety = satiety;
      MaxSatiety = maxSatiety;
      SatietyInternal = satietyInternal;
      Power = power;
      MaxPower = maxPower;
      Exp = exp;
      Gold = gold;
      IsSkinDiving = isSkinDiving;
      Items = items;
      EquipmentItemIds = equipmentItemIds;
      IdentifiedItemMasterIds = identifiedItemMasterIds;
      HpNaturalHealingFraction = hpNaturalHealingFraction;
      DoubleSpeedStep = doubleSpeedStep;
      ItemSortedOnTurn = itemSortedOnTurn;
    }

    static PlayerInterruptionData()
    {
      // Indices 0–4 are the inherited character fields and 5–18 are the player fields; all four
      // accessor switches must use the same numbering. Reordering these entries without updating
      // the switches would put values into the wrong properties.
      TypeRepository.Register(typeof(PlayerInterruptionData), new MergedChildTypeInfo(typeof(PlayerInterruptionData), new RecordFieldInfo[]
      {
        new RecordFieldInfo(typeof(int), "loc", 0, true),
        new RecordFieldInfo(typeof(Dir), "dir", 1, true),
        new RecordFieldInfo(typeof(int), "hp", 2, true),
        new RecordFieldInfo(typeof(int), "max_hp", 3, true),
        new RecordFieldInfo(typeof(int[]), "status_data", 4, false),
        new RecordFieldInfo(typeof(int), "satiety", 5, true),
        new RecordFieldInfo(typeof(int), "max_satiety", 6, true),
        new RecordFieldInfo(typeof(int), "satiety_internal", 7, true),
        new RecordFieldInfo(typeof(int), "power", 8, true),
        new RecordFieldInfo(typeof(int), "max_power", 9, true),
        new RecordFieldInfo(typeof(int), "exp", 10, true),
        new RecordFieldInfo(typeof(int), "gold", 11, true),
        new RecordFieldInfo(typeof(bool), "is_skin_diving", 12, true),
        new RecordFieldInfo(typeof(ItemInterruptionData[]), "items", 13, false),
        new RecordFieldInfo(typeof(int[]), "equipment_item_ids", 14, false),
        new RecordFieldInfo(typeof(int[]), "identified_item_master_ids", 15, false),
        new RecordFieldInfo(typeof(int), "hp_natural_healing_fraction", 16, true),
        new RecordFieldInfo(typeof(int?), "double_speed_step", 17, true),
        new RecordFieldInfo(typeof(bool), "item_sorted_on_turn", 18, true),
      }, -1877842995, () => new PlayerInterruptionData(), 1, null));
    }

    object IRecordAccessor.Get(int index)
    {
      switch (index)
      {
        case 0: return Loc;
        case 1: return this.Dir;
        case 2: return Hp;
        case 3: return MaxHp;
        case 4: return StatusData;
        case 5: return Satiety;
        case 6: return MaxSatiety;
        case 7: return SatietyInternal;
        case 8: return Power;
        case 9: return MaxPower;
        case 10: return Exp;
        case 11: return Gold;
        case 12: return IsSkinDiving;
        case 13: return Items;
        case 14: return EquipmentItemIds;
        case 15: return IdentifiedItemMasterIds;
        case 16: return HpNaturalHealingFraction;
        case 17: return DoubleSpeedStep;
        case 18: return ItemSortedOnTurn;
        // An unknown index returns null instead of throwing.
        default: return null;
      }
    }

    /// <summary>
    /// The array fields at indices 4, 13, 14 and 15 are not numbers, so they fall through to
    /// default; read them through Get.
    /// </summary>
    Number IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index)
      {
        case 0: return (Number)Loc;
        case 1: return (Number)(int)this.Dir;
        case 2: return (Number)Hp;
        case 3: return (Number)MaxHp;
        case 5: return (Number)Satiety;
        case 6: return (Number)MaxSatiety;
        case 7: return (Number)SatietyInternal;
        case 8: return (Number)Power;
        case 9: return (Number)MaxPower;
        case 10: return (Number)Exp;
        case 11: return (Number)Gold;
        case 12: return (Number)IsSkinDiving;
        case 16: return (Number)HpNaturalHealingFraction;
        case 17: return (Number)DoubleSpeedStep;
        case 18: return (Number)ItemSortedOnTurn;
        default: return default(Number);
      }
    }

    void IRecordAccessor.Set(int index, object value)
    {
      switch (index)
      {
        case 0: Loc = (int)value; break;
        case 1: this.Dir = (Dir)value; break;
        case 2: Hp = (int)value; break;
        case 3: MaxHp = (int)value; break;
        case 4: StatusData = (int[])value; break;
        case 5: Satiety = (int)value; break;
        case 6: MaxSatiety = (int)value; break;
        case 7: SatietyInternal = (int)value; break;
        case 8: Power = (int)value; break;
        case 9: MaxPower = (int)value; break;
        case 10: Exp = (int)value; break;
        case 11: Gold = (int)value; break;
        case 12: IsSkinDiving = (bool)value; break;
        case 13: Items = (ItemInterruptionData[])value; break;
        case 14: EquipmentItemIds = (int[])value; break;
        case 15: IdentifiedItemMasterIds = (int[])value; break;
        case 16: HpNaturalHealingFraction = (int)value; break;
        case 17: DoubleSpeedStep = (int?)value; break;
        case 18: ItemSortedOnTurn = (bool)value; break;
      }
    }

    /// <summary>
    /// Indices 4, 13, 14 and 15 are absent here, so writing an array field through SetNumber does
    /// nothing; use Set instead.
    /// </summary>
    void IRecordNumberAccessor.SetNumber(int index, Number value)
    {
      switch (index)
      {
        case 0: Loc = (int)value; break;
        case 1: this.Dir = (Dir)(int)value; break;
        case 2: Hp = (int)value; break;
        case 3: MaxHp = (int)value; break;
        case 5: Satiety = (int)value; break;
        case 6: MaxSatiety = (int)value; break;
        case 7: SatietyInternal = (int)value; break;
        case 8: Power = (int)value; break;
        case 9: MaxPower = (int)value; break;
        case 10: Exp = (int)value; break;
        case 11: Gold = (int)value; break;
        case 12: IsSkinDiving = (bool)value; break;
        case 16: HpNaturalHealingFraction = (int)value; break;
        case 17: DoubleSpeedStep = (int?)value; break;
        case 18: ItemSortedOnTurn = (bool)value; break;
      }
    }

    void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
    {
      _masters = repository;
      // Items is null when the object is built with default arguments, and this guard keeps
      // injection from failing when there is no inventory.
      if (Items != null)
        Items.SetRepository(repository);
    }
  }
}
