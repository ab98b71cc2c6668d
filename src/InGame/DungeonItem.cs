/*
 * Models one item instance inside a dungeon, plus the factory that creates or restores such
 * instances. DungeonItem wraps a shared ItemMaster with per-instance state: a Value that counts
 * charges, arrows or upgrade level, a bonus ability and an optional temporary ability, a curse, a
 * mimic origin and an identification state that decides which name and description the player
 * sees. Its skill object is built once from the master and handles use and hit behaviour.
 * DungeonItemFactory keeps a static id counter and alias maker, so Initialize must run before any
 * item is created. New items draw ids from that counter, while restored ones reuse saved ids and
 * then reapply identification, mimic, curse and temporary ability.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Subjects;
using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame
{
  public class DungeonItem
  {
    /// <summary>
    /// Backing field for Value; it is written only through the Value setter, so every change is
    /// pushed to ValueChanged.
    /// </summary>
    int _value;
    readonly ItemMaster _master;
    readonly SkillBase _skill;
    /// <summary>
    /// Every assignment to Value emits here, even when the new number equals the old one.
    /// </summary>
    Subject<int> _valueChanged = new Subject<int>();
    /// <summary>
    /// Null means the item did not drop from a mimic; it is set once, through SetMimic.
    /// </summary>
    int? _mimicEnemyId;

    /// <summary>
    /// Items start fully identified (None); the factory may lower this afterwards through
    /// SetUnidentified.
    /// </summary>
    public DungeonItem(int id, ItemMaster master, BonusAbility bonusAbility, int value = 1)
    {
      // ユーザーがバグを見つけて報告してくれたときに、
      // どのインスタンスか見分けるためにIDが必要
      Id = id;

      _master = master;
      Value = value;
      BonusAbility = bonusAbility;

      // The skill is created once per item from the master's skill setting, and all use, hit and
      // escape queries go through it.
      _skill = SkillFactory.Create(_master.Skill, new SkillOwner(SkillOwnerType.Item, master.SkillId, null, master, null));

      IdentificationState = ItemIdentificationState.None;

      // Only weapons and shields are capped, and only from above: with StrengthUpgradeUpperLimit 3
      // and value 5 the item starts at 3, while a negative value such as -2 is kept.
      if (master.Type == ItemCategoryType.Weapon || master.Type == ItemCategoryType.Shield)
      {
        Value = Math.Min(master.StrengthUpgradeUpperLimit, Value);
      }
    }

    public ItemCategoryType Type => _master.Type;

    public bool IsWeapon => Type == ItemCategoryType.Weapon;

    public bool IsShield => Type == ItemCategoryType.Shield;

    public bool IsArrow => Type == ItemCategoryType.Arrow;

    public bool IsFood => Type == ItemCategoryType.Food;

    public bool IsPotion => Type == ItemCategoryType.Potion;

    public bool IsMagic => Type == ItemCategoryType.Magic;

    public bool IsWand => Type == ItemCategoryType.Wand;

    public bool IsGold => Type == ItemCategoryType.Gold;

    public bool IsAccessory => Type == ItemCategoryType.Accessory;

    public bool IsCrystal => Type == ItemCategoryType.Crystal;

    /// <summary>
    /// Weapons, shields, arrows, food, gold and crystals always show the master description.
    /// Potions, magic, wands and accessories hide it only in Alias state, so an item in the False
    /// state already shows its description. Any other category trips Assert.Fail and falls back to
    /// the unidentified text.
    /// </summary>
    public string Desc
    {
      get
      {
        var knows = false;
        switch (Type)
        {
          case ItemCategoryType.Weapon:
          case ItemCategoryType.Shield:
          case ItemCategoryType.Arrow:
          case ItemCategoryType.Food:
          case ItemCategoryType.Gold:
          case ItemCategoryType.Crystal:
            knows = true;
            break;
          case ItemCategoryType.Potion:
          case ItemCategoryType.Magic:
          case ItemCategoryType.Wand:
          case ItemCategoryType.Accessory:
            if (IdentificationState != ItemIdentificationState.Alias)
            {
              knows = true;
            }
            break;
          default:
            Assert.Fail();
            break;
        }
        return knows ? _master.Description : TermDefinition.Common.Unidentified;
      }
    }

    public int ImageId => _master.ImageId;

    public int Order => _master.Order;

    public Ability Ability => _master.Ability;

    /// <summary>
    /// Null when the item has no bonus; RedrawBonusAbility needs it to be set.
    /// </summary>
    public BonusAbility BonusAbility { get; private set; }

    /// <summary>
    /// Set from restored save data through SetTemporaryAbility; it is the third ability source read
    /// by HasAbility and GetAbilityValues.
    /// </summary>
    public Ability TemporaryAbility { get; private set; }

    /// <summary>
    /// An ability type matches if any of the three sources (master, bonus, temporary) has that id;
    /// null sources are skipped.
    /// </summary>
    public bool HasAbility(AbilityType type)
    {
      if (Ability?.Id == type)
      {
        return true;
      }
      if (BonusAbility?.Ability.Id == type)
      {
        return true;
      }
      if (TemporaryAbility?.Id == type)
      {
        return true;
      }
      return false;
    }

    public int MasterId => _master.Id;

    public ItemMaster Master => _master;

    public int Id { get; private set; }

    /// <summary>
    /// アイテムの強さ
    /// </summary>
    public int Strength => _master.Strength;

    /// <summary>
    /// アイテムの値が変化したときにイベントを発行する
    /// </summary>
    public IObservable<int> ValueChanged => _valueChanged;

    /// <summary>
    /// 使用回数やアイテムのレベル
    /// </summary>
    public int Value
    {
      get { return _value; }
      private set { _value = value; _valueChanged.OnNext(value); }
    }

    /// <summary>
    /// true: ミミックからドロップしたか
    /// </summary>
    public bool IsMimic => _mimicEnemyId != null;

    /// <summary>
    /// アイテムが識別済みかどうか
    /// </summary>
    public ItemIdentificationState IdentificationState { get; private set; }

    /// <summary>
    /// true: このアイテムは何かわからない
    /// </summary>
    public bool IsUnidentified
    {
      // Alias state hides every category; the in-between False state still counts as unknown only
      // for accessories and wands.
      get
      {
        if (IdentificationState == ItemIdentificationState.Alias)
        {
          return true;
        }
        if (IdentificationState == ItemIdentificationState.False)
        {
          switch (Type)
          {
            case ItemCategoryType.Accessory:
            case ItemCategoryType.Wand:
              return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// アイテムの表示名が未識別のときの表示名
    /// </summary>
    string Alias { get; set; }

    /// <summary>
    /// true: 呪われてる状態
    /// </summary>
    public bool IsCursed { get; private set; }

    /// <summary>
    /// 特殊効果付きのアイテムかどうか
    /// </summary>
    public bool HasAnySkill => !(_skill is SkillNone);

    /// <summary>
    /// 装備可能なアイテムの種類か
    /// </summary>
    public bool CanEquip
    {
      // Potions, food, gold, magic, wands and crystals are used or consumed rather than equipped.
      get
      {
        switch (Type)
        {
          case ItemCategoryType.Weapon:
          case ItemCategoryType.Shield:
          case ItemCategoryType.Arrow:
          case ItemCategoryType.Accessory:
            return true;
          default:
            return false;
        }
      }
    }

    public bool ShouldDisplayWandHitEffect => _skill.ShouldDisplayWandHitEffect;

    /// <summary>
    /// アイテムの正式名称
    /// </summary>
    public string TrueName => _master.GetDisplayName(Value);

    /// <summary>
    /// 識別状態に応じたアイテムの表示名
    /// </summary>
    public string DisplayName
    {
      // In the False state only wands keep a reduced name, the master's plain Name instead of
      // GetDisplayName(Value); every other category already shows its true name.
      get
      {
        // 以下の順に名前が優先される
        // エイリアス名
        // （杖の）識別済みだが未使用の表示名
        // 正式名

        if (IdentificationState == ItemIdentificationState.Alias)
        {
          return Alias;
        }
        if (IsWand && IdentificationState == ItemIdentificationState.False)
        {
          return _master.Name;
        }

        return TrueName;
      }
    }

    /// <summary>
    /// アイテムを使用した時にどんな挙動を示すか
    /// </summary>
    public SkillExecuteType SkillExecuteType => _skill.SkillExecuteType;

    /// <summary>
    /// アイテムの特殊効果の種類
    /// </summary>
    public SkillType SkillId => _skill.SkillId;

    /// <summary>
    /// ダンジョンから脱出するアイテムかどうか
    /// </summary>
    public bool IsEscape => _skill.IsEscape;

    public SkillEscapeDungeonType EscapeType => _skill.EscapeType;

    public bool IsMoveNextFloorRequested => _skill.IsMoveNextFloorRequested;

    /// <summary>
    /// デバッグ用のアビリティ付与
    /// </summary>
    public void Debug_AddBonusAbility(Ability ability)
    {
      // A null argument clears the bonus; otherwise any previous bonus is replaced by a new
      // object.
      BonusAbility = ability == null ? null : new BonusAbility(1, ability);
    }

    /// <summary>
    /// Precondition: the item must not already be in Alias state, and the target state must be
    /// False or Alias. The alias string is fetched even for False, though DisplayName reads it only
    /// in Alias state.
    /// </summary>
    public void SetUnidentified(ItemIdentificationState identificationState, AliasMaker aliasMaker)
    {
      Assert.IsFalse(IdentificationState == ItemIdentificationState.Alias);
      Assert.IsTrue(identificationState == ItemIdentificationState.False ||
                    identificationState == ItemIdentificationState.Alias);
      IdentificationState = identificationState;
      Alias = aliasMaker.GetAlias(_master);
    }

    public void SetMimic(int mimicEnemyId)
    {
      // A mimic origin can be set only once per item.
      Assert.IsFalse(IsMimic);
      _mimicEnemyId = mimicEnemyId;
    }

    public void SetCurse()
    {
      // Cursing is allowed only once, and only on weapons, shields and accessories; RemoveCurse
      // has no such checks.
      Assert.IsFalse(IsCursed);
      Assert.IsTrue(IsWeapon || IsShield || IsAccessory);
      IsCursed = true;
    }

    internal void SetTemporaryAbility(Ability temporaryAbility)
    {
      TemporaryAbility = temporaryAbility;
    }

    public int GetMimicEnemyId()
    {
      // Callers must check IsMimic first, because a non-mimic item trips this assertion.
      Assert.IsTrue(_mimicEnemyId.HasValue);
      return _mimicEnemyId.Value;
    }

    /// <summary>
    /// 指定のスキルを持っているかどうか
    /// </summary>
    public bool HasSkill(SkillType skillType)
    {
      return _skill.SkillId == skillType;
    }

    /// <summary>
    /// 指定のタイプのアビリティの値を取得する
    /// </summary>
    public IEnumerable<int> GetAbilityValues(AbilityType abilityType)
    {
      // Yields up to three values, one per matching source, in the order master, bonus, temporary.
      if (Ability?.Id == abilityType)
      {
        yield return Ability.Value;
      }
      if (BonusAbility?.Ability.Id == abilityType)
      {
        yield return BonusAbility.Ability.Value;
      }
      if (TemporaryAbility?.Id == abilityType)
      {
        yield return TemporaryAbility.Value;
      }
    }

    /// <summary>
    /// Returns null rather than 0 when no source matches, so callers can tell an absent ability
    /// from a zero one. A master value of 2 and a temporary value of 3 of the same type give 5. The
    /// sequence is enumerated twice, once for Any and once for Sum.
    /// </summary>
    public int? GetAbilitySumValue(AbilityType abilityType)
    {
      var sources = GetAbilityValues(abilityType);
      return sources.Any() ? sources.Sum() : null;
    }

    /// <summary>
    /// このアイテムの正式名を確認済みにする。
    /// </summary>
    public void IdentifyDirectly()
    {
      // None is the fully identified state, so this clears both Alias and False.
      IdentificationState = ItemIdentificationState.None;
    }

    /// <summary>
    /// 間接的にこのアイテムの正式名を確認済みにする。
    /// </summary>
    public void IdentifyIndirectly()
    {
      // A fully identified item stays that way. An Alias or False item moves to False, which
      // reveals the description and, except for wands, the true name, while IsUnidentified still
      // reports accessories and wands as unknown.
      if (IdentificationState == ItemIdentificationState.None)
      {
        return;
      }
      IdentificationState = ItemIdentificationState.False;
    }

    /// <summary>
    /// The Use and Hit overloads hand back the skill's coroutine without starting it; the caller
    /// must drive the IEnumerator.
    /// </summary>
    public IEnumerator Use(CharacterBase sender, MainSystem sys)
    {
      return _skill.Use(sender, sys);
    }

    public IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
    {
      return _skill.Use(sender, targetItem, sys);
    }

    public IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
    {
      return _skill.Hit(sender, target, sys);
    }

    public IEnumerator Hit(CharacterBase sender, Loc target, MainSystem sys)
    {
      return _skill.Hit(sender, target, sys);
    }

    public void IncreaseValue(int n)
    {
      Assert.IsTrue(IsArrow || IsWand);
      // Only arrows and wands track a count this way; the setter publishes the new total to
      // ValueChanged.
      Value += n;
    }

    public void DecreaseValue(int n)
    {
      Assert.IsTrue(IsArrow || IsWand);
      // An arrow stack must stay at 1 or more and a wand at 0 or more; the checks run after the
      // new value has already been stored and published.
      Value -= n;
      if (IsArrow)
      {
        // 矢は0以下になることがない
        Assert.IsTrue(Value > 0);
      }
      if (IsWand)
      {
        // 杖は0未満になることがない
        Assert.IsTrue(Value >= 0);
      }
    }

    public void Repair()
    {
      Assert.IsTrue(IsWeapon || IsShield);
      // Only a negative value is lifted to 0; a positive upgrade level is left as it is.
      if (Value < 0)
      {
        Value = 0;
      }
    }

    public bool CanUpgradeStrength()
    {
      Assert.IsTrue(IsWeapon || IsShield);
      var previousValue = Value;
      // Predicts the outcome of UpgradeStrength(1) without changing anything, treating a negative
      // upper limit as 0. With limit 3, Value 3 gives min(3, 4) = 3, so false; Value -1 gives
      // min(3, 0) = 0, so true.
      var currentValue = Math.Min(Math.Max(0, _master.StrengthUpgradeUpperLimit), Value + 1);
      return previousValue < currentValue;
    }

    public bool UpgradeStrength(int delta)
    {
      Assert.IsTrue(IsWeapon || IsShield);
      var previousValue = Value;
      // Stores the clamped result even when it is unchanged, so ValueChanged fires on every call.
      // With limit 3, Value 2 and delta 5 the result is 3 and true; a second call stays at 3 and
      // returns false.
      Value = Math.Min(Math.Max(0, _master.StrengthUpgradeUpperLimit), Value + delta);
      return previousValue < Value;
    }

    public bool DowngradeStrength(int delta, int equipmentCorrectionValueLowerLimit)
    {
      Assert.IsTrue(IsWeapon || IsShield);
      Assert.IsTrue(delta > 0);
      var previousValue = Value;
      // The result never goes below the caller's lower limit. With Value 1, delta 3 and limit -2
      // the result is -2 and true; a further call keeps -2 and returns false.
      Value = Math.Max(equipmentCorrectionValueLowerLimit, Value - delta);
      return previousValue > Value;
    }

    /// <summary>
    /// 呪いを解く
    /// </summary>
    public void RemoveCurse()
    {
      IsCursed = false;
    }

    public DungeonItem RemoveOne()
    {
      // The stack must hold at least two arrows, so the original item keeps at least one after the
      // split.
      Assert.IsTrue(IsArrow);
      Assert.IsTrue(Value > 1);
      DecreaseValue(1);
      // The split-off single arrow gets a fresh id from the factory counter and the same master.
      // It shares this stack's BonusAbility object rather than a copy.
      return DungeonItemFactory.CreateWithValue(this, 1);
    }

    public bool RedrawBonusAbility(MasterRepository masters, int rankUpProbability, RandomBase random)
    {
      var rankUp = false;

      // Starts from the corrected rank of the current bonus, so BonusAbility must not be null
      // here.
      var rank = BonusAbility.CorrectedRank;
      // rankUpProbability acts as a percentage against Next(100): with 30, a roll below 30 raises
      // the rank by one.
      if (random.Next(100) < rankUpProbability)
      {
        rankUp = true;
        rank += 1;
      }

      var newBonusAbility = masters.RedrawAbility(rank, BonusAbility.Ability, Master, random);
      // Only the Ability inside the existing BonusAbility object is swapped, and the object itself
      // is kept. The return value reports whether the rank was raised, not whether the ability
      // changed.
      BonusAbility.Ability = newBonusAbility.Ability;
      return rankUp;
    }

    /// <summary>
    /// Captures everything a restore needs: the plain Item record plus location, discovery, mimic
    /// origin, identification state and temporary ability, which ToItem leaves out.
    /// </summary>
    public ItemInterruptionData ToInterruptionData(int row, int col, bool isDiscovered)
    {
      return new ItemInterruptionData(
        ToItem(),
        new Loc(row, col).ToInterruptionData(),
        isDiscovered,
        _mimicEnemyId,
        IdentificationState,
        TemporaryAbility);
    }

    public Item ToItem()
    {
      // Carries only id, master, value, bonus ability and curse.
      return new Item(Id, MasterId, Value, BonusAbility, IsCursed);
    }
  }

  public static class DungeonItemFactory
  {
    /// <summary>
    /// Next id to hand out, shared by every creation path that does not reuse a saved id, including
    /// the paths that return an Item.
    /// </summary>
    static int _itemIdCounter;
    static AliasMaker _aliasMaker;

    /// <summary>
    /// Must be called before any item is created: the alias maker is needed for unidentified items,
    /// and the counter sets the first new id.
    /// </summary>
    public static void Initialize(int itemIdCounter, AliasMaker aliasMaker)
    {
      _itemIdCounter = itemIdCounter;
      _aliasMaker = aliasMaker;
    }

    /// <summary>
    /// Lets the caller save the counter, so a later Initialize can continue without reusing ids.
    /// </summary>
    public static int GetItemIdCounter()
    {
      return _itemIdCounter;
    }

    static int CalcItemValue(ItemMaster itemMaster, RandomBase random)
    {
      var v = 0;
      switch (itemMaster.Type)
      {
        case ItemCategoryType.Weapon:
        case ItemCategoryType.Shield:
          // Five weighted outcomes summing to 100; the pick is shifted down by 2 to give the
          // starting strength value.
          var rand = new[] { 3, 12, 70, 12, 3 };
          var x = Utils.ChooseWithProbability(rand, random);
          v = x - 2;
          break;
        case ItemCategoryType.Arrow:
        case ItemCategoryType.Wand:
        case ItemCategoryType.Gold:
          // The usage count is drawn from the master's range, and the +1 keeps MaxUsageCount
          // reachable when Next excludes its upper bound. Other categories start at 0.
          v = random.Next(itemMaster.MinUsageCount, itemMaster.MaxUsageCount + 1);
          break;
      }
      return v;
    }

    static DungeonItem CreateDungeonItem(ItemMaster itemMaster,
      int value,
      BonusAbility bonusAbility,
      ItemIdentificationType itemIdentificationFlags = ItemIdentificationType.All)
    {
      // Post-increment: with the counter at 10 the item gets id 10 and the counter moves to 11.
      return CreateDungeonItemWithId(_itemIdCounter++, itemMaster, value, bonusAbility, itemIdentificationFlags);
    }

    static DungeonItem CreateDungeonItemWithId(int id,
      ItemMaster itemMaster,
      int value,
      BonusAbility bonusAbility,
      ItemIdentificationType itemIdentificationFlags = ItemIdentificationType.All)
    {
      // This path does not touch the counter, so restore paths pass saved ids here. An item
      // becomes Alias-unidentified when the flags lack its category bit and its skill is not
      // IdentifyDirectly.
      var item = new DungeonItem(id, itemMaster, bonusAbility, value);

      // 識別情報の設定
      if (itemIdentificationFlags.IsUnidentified(item.Type) && !item.HasSkill(SkillType.IdentifyDirectly))
      {
        item.SetUnidentified(ItemIdentificationState.Alias, _aliasMaker);
      }

      return item;
    }

    public static Item Create(ExpeditionMaster expeditionMaster, ItemMaster itemMaster, RandomBase random)
    {
      // The bonus ability is rolled before the value, so both draw from the same random source in
      // that order.
      var bonusAbility = expeditionMaster.LotteryAbility(itemMaster, random);
      return Create(itemMaster, bonusAbility, CalcItemValue(itemMaster, random));
    }

    public static Item Create(ItemMaster itemMaster, BonusAbility bonusAbility, int value)
    {
      // Produces a plain Item record, not a DungeonItem, yet still consumes an id from the shared
      // counter; new records are never cursed.
      return new Item(_itemIdCounter++, itemMaster.Id, value, bonusAbility, false);
    }

    public static DungeonItem Create(ItemMaster itemMaster, DungeonMaster dungeonMaster, int floor, RandomBase random, ItemIdentificationType itemIdentificationFlags)
    {
      // The bonus ability is rolled for the given floor before the value is rolled.
      var bonusAbility = dungeonMaster.LotteryAbility(itemMaster, floor, random);
      return Create(itemMaster, bonusAbility, random, itemIdentificationFlags);
    }

    public static DungeonItem Create(ItemMaster itemMaster, BonusAbility bonusAbility, RandomBase random, ItemIdentificationType itemIdentificationFlags)
    {
      var value = CalcItemValue(itemMaster, random);
      return CreateWithValue(itemMaster, value, bonusAbility, itemIdentificationFlags);
    }

    public static DungeonItem CreateFromInterruptionData(ItemInterruptionData itemInterruptionData, ItemMaster itemMaster)
    {
      Assert.IsNotNull(itemMaster);
      var dbItem = itemInterruptionData.Item;
      // Restores the item with its saved id and the default flags; the saved identification state
      // then overwrites the result below.
      var item = CreateDungeonItemWithId(dbItem.Id, itemMaster, dbItem.Value, dbItem.BonusAbility);

      switch (itemInterruptionData.ItemIdentificationState)
      {
        case ItemIdentificationState.False:
        case ItemIdentificationState.Alias:
          // 識別状態だけは、普通に購入した未識別アイテムと異なる方法で設定する
          item.SetUnidentified(itemInterruptionData.ItemIdentificationState, _aliasMaker);
          break;
      }

      // Mimic origin, curse and temporary ability are reapplied after identification; the
      // temporary ability is set even when the saved one is null.
      if (itemInterruptionData.MimicEnemyId.HasValue)
      {
        item.SetMimic(itemInterruptionData.MimicEnemyId.Value);
      }
      if (itemInterruptionData.Item.IsCursed)
      {
        item.SetCurse();
      }
      item.SetTemporaryAbility(itemInterruptionData.TemporaryAbility);

      return item;
    }

    /// <summary>
    /// 持ち物アイテムを再現する
    /// </summary>
    public static DungeonItem[] CreateFromInterruptionData(PlayerInterruptionData data, ItemMaster[] itemMasters)
    {
      var playerItems = new List<DungeonItem>();
      foreach (var item in data.Items)
      {
        // Saved items whose master id is not among itemMasters are dropped, and the rest keep
        // their saved order.
        var artifactItemMaster = itemMasters.FirstOrDefault(x => x.Id == item.Item.ItemMasterId);
        if (artifactItemMaster != null)
        {
          var dungeonItem = CreateFromInterruptionData(item, artifactItemMaster);
          playerItems.Add(dungeonItem);
        }
      }
      return playerItems.ToArray();
    }

    public static DungeonItem CreateWithValue(DungeonItem dungeonItem, int value)
    {
      // Copies the master and bonus ability of an existing item but gets a new id and the default
      // identification flags; curse, mimic origin and identification state are not carried over.
      return CreateDungeonItem(dungeonItem.Master, value, dungeonItem.BonusAbility);
    }

    public static DungeonItem CreateWithValue(ItemMaster itemMaster,
      int value,
      BonusAbility bonusAbility,
      ItemIdentificationType itemIdentificationFlags)
    {
      // The value is taken as given instead of rolled.
      return CreateDungeonItem(itemMaster, value, bonusAbility, itemIdentificationFlags);
    }

    public static DungeonItem CreateFromItem(Item item, ItemMaster itemMaster, ItemIdentificationType itemIdentificationFlags)
    {
      // Keeps the record's id. Only the curse is restored from the record; identification comes
      // from the flags.
      var dungeonItem = CreateDungeonItemWithId(item.Id, itemMaster, item.Value, item.BonusAbility, itemIdentificationFlags);
      if (item.IsCursed)
      {
        dungeonItem.SetCurse();
      }
      return dungeonItem;
    }

    public static void Debug_SetUnidentified(DungeonItem item)
    {
      // Forces Alias state; like SetUnidentified, it asserts the item is not already in Alias.
      item.SetUnidentified(ItemIdentificationState.Alias, _aliasMaker);
    }
  }
}
