/*
 * Holds an ability id and an integer value as a record that a generic serializer reads and writes
 * by field index. It also maps an enemy category to its matching killer or protector ability id.
 * The static constructor registers the field layout with TypeRepository: id at index 0 and value
 * at index 1. The Get/Set and GetNumber/SetNumber pairs all depend on those same indices.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
  public class Ability : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
  {

    /// <summary>
    /// Only the seven listed enemy types map to an ability; any other type returns null, so callers
    /// must handle the case where no killer ability exists.
    /// </summary>
    public static AbilityType? GetEnemyKillerAbilityType(EnemyType type)
    {
      switch (type)
      {
        case EnemyType.Beast:
          return AbilityType.BeastKiller;
        case EnemyType.Inorganic:
          return AbilityType.InorganicKiller;
        case EnemyType.DemiHuman:
          return AbilityType.DemiHumanKiller;
        case EnemyType.Dragon:
          return AbilityType.DragonKiller;
        case EnemyType.Slime:
          return AbilityType.SlimeKiller;
        case EnemyType.Plant:
          return AbilityType.PlantKiller;
        case EnemyType.Devil:
          return AbilityType.DevilKiller;
      }

      return null;
    }

    /// <summary>
    /// Covers the same seven enemy types as GetEnemyKillerAbilityType but returns the protector
    /// variant; unlisted types also return null.
    /// </summary>
    public static AbilityType? GetEnemyProtectorAbilityType(EnemyType type)
    {
      switch (type)
      {
        case EnemyType.Beast:
          return AbilityType.BeastProtector;
        case EnemyType.Inorganic:
          return AbilityType.InorganicProtector;
        case EnemyType.DemiHuman:
          return AbilityType.DemiHumanProtector;
        case EnemyType.Dragon:
          return AbilityType.DragonProtector;
        case EnemyType.Slime:
          return AbilityType.SlimeProtector;
        case EnemyType.Plant:
          return AbilityType.PlantProtector;
        case EnemyType.Devil:
          return AbilityType.DevilProtector;
      }

      return null;
    }

    public AbilityType Id { get; set; }
    public int Value { get; set; }

    public Ability(AbilityType id = AbilityType.None, int value = 0)
    {
      Id = id;
      Value = value;
    }

    static Ability()
    {
      // The indices registered here (0 for "id", 1 for "value") must agree with every accessor
      // switch below; renumbering one side alone would swap the two fields when a record is read
      // or written.
      TypeRepository.Register(typeof(Ability), new ComplexTypeInfo(typeof(Ability), new RecordFieldInfo[]
      {
        new RecordFieldInfo(typeof(AbilityType), "id", 0, true),
        new RecordFieldInfo(typeof(int), "value", 1, true),
      }, -430688702, () => new Ability(), null));
    }

    object IRecordAccessor.Get(int index)
    {
      switch (index)
      {
        case 0: return Id;
        case 1: return Value;
      }
      // An index outside 0–1 returns null instead of throwing.
      return null;
    }

    Number IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index)
      {
        // The enum goes through int so it can be held as a Number; SetNumber reverses this with
        // (AbilityType)(int).
        case 0: return (Number)(int)Id;
        case 1: return (Number)Value;
      }
      return default(Number);
    }

    /// <summary>
    /// Indices outside 0–1 are ignored and leave the object unchanged.
    /// </summary>
    void IRecordAccessor.Set(int index, object value)
    {
      switch (index)
      {
        case 0: Id = (AbilityType)value; break;
        case 1: Value = (int)value; break;
      }
    }

    void IRecordNumberAccessor.SetNumber(int index, Number value)
    {
      switch (index)
      {
        case 0: Id = (AbilityType)(int)value; break;
        case 1: Value = (int)value; break;
      }
    }

    Identity IIdentifiable.Id
    {
      // The identity comes from the ability id alone, so two abilities with the same id but
      // different values share one identity.
      get { return Id.ToIdentity(); }
    }
  }
}
