/*
 * An inventory item record that a generic serializer reads and writes by field index. It looks up
 * its static definition through a MasterRepository that is injected after construction. Offense
 * and Defense add the item's Value to the master's Strength, with zero as the floor, and apply
 * only to weapons and shields respectively. SetRepository must be called before ItemMaster,
 * Offense or Defense is read.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
  public class Item : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
  {
    /// <summary>
    /// This field stays null until SetRepository runs, and ItemMaster dereferences it, so reading
    /// ItemMaster, Offense or Defense before injection throws a NullReferenceException.
    /// </summary>
    protected MasterRepository _masters;

    public int? Offense
    {
      // Example: Strength 5 with Value -7 gives Max(0, -2) = 0; any category other than Weapon
      // gives null.
      get { return ItemMaster.Type == ItemCategoryType.Weapon ? Math.Max(0, ItemMaster.Strength + Value) : null; }
    }

    public int? Defense
    {
      // Same formula as Offense, but only for shields.
      get { return ItemMaster.Type == ItemCategoryType.Shield ? Math.Max(0, ItemMaster.Strength + Value) : null; }
    }

    public int Id { get; set; }
    public int ItemMasterId { get; set; }
    public int Value { get; set; }
    public BonusAbility BonusAbility { get; set; }
    public bool IsCursed { get; set; }

    public Item(int id = 0, int itemMasterId = 0, int value = 0, BonusAbility bonusAbility = null, bool isCursed = false)
    {
      Id = id;
      ItemMasterId = itemMasterId;
      Value = value;
      BonusAbility = bonusAbility;
      IsCursed = isCursed;
    }

    static Item()
    {
      // Indices 0–4 must match every accessor switch below. Index 3 (bonus_ability) holds an
      // object, so only Get and Set handle it; the Number accessors skip it.
      TypeRepository.Register(typeof(Item), new ComplexTypeInfo(typeof(Item), new RecordFieldInfo[]
      {
        new RecordFieldInfo(typeof(int), "id", 0, true),
        new RecordFieldInfo(typeof(int), "item_master_id", 1, true),
        new RecordFieldInfo(typeof(int), "value", 2, true),
        new RecordFieldInfo(typeof(BonusAbility), "bonus_ability", 3, false),
        new RecordFieldInfo(typeof(bool), "is_cursed", 4, true),
      }, -1022110739, () => new Item(), null));
    }

    object IRecordAccessor.Get(int index)
    {
      switch (index)
      {
        case 0: return Id;
        case 1: return ItemMasterId;
        case 2: return Value;
        case 3: return BonusAbility;
        case 4: return IsCursed;
        // An unknown index returns null instead of throwing.
        default: return null;
      }
    }

    /// <summary>
    /// Index 3 falls through to default because BonusAbility is not a number; read it through Get.
    /// </summary>
    Number IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index)
      {
        case 0: return (Number)Id;
        case 1: return (Number)ItemMasterId;
        case 2: return (Number)Value;
        case 4: return (Number)IsCursed;
        default: return default(Number);
      }
    }

    void IRecordAccessor.Set(int index, object value)
    {
      switch (index)
      {
        case 0: Id = (int)value; break;
        case 1: ItemMasterId = (int)value; break;
        case 2: Value = (int)value; break;
        case 3: BonusAbility = (BonusAbility)value; break;
        case 4: IsCursed = (bool)value; break;
      }
    }

    /// <summary>
    /// Writes to index 3 or to unknown indices are ignored here; BonusAbility can only be set
    /// through Set.
    /// </summary>
    void IRecordNumberAccessor.SetNumber(int index, Number value)
    {
      switch (index)
      {
        case 0: Id = (int)value; break;
        case 1: ItemMasterId = (int)value; break;
        case 2: Value = (int)value; break;
        case 4: IsCursed = (bool)value; break;
      }
    }

    Identity IIdentifiable.Id
    {
      get { return Id.ToIdentity(); }
    }

    private MasterRepository MasterRepository
    {
      get { return _masters; }
    }

    void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
    {
      _masters = repository;
    }

    public ItemMaster ItemMaster
    {
      // The item master is looked up again on every access, not cached, so a change to
      // ItemMasterId takes effect at once.
      get { return MasterRepository.GetItem(ItemMasterId); }
    }
  }
}
