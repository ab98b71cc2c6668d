/*
 * Defines three serializable master-data records: a character, a running expedition and a dungeon.
 * Each record holds its fields in three matching forms: properties with MsgId/JsonId attributes, a
 * field table that the static constructor registers with TypeRepository, and integer-indexed
 * Get/Set switches for generic access. The index passed to the accessors equals the MsgId and the
 * position in the registered table, so all three must change together when a field is added or
 * reordered. Each record keeps a MasterRepository received through SetRepository and forwards it
 * to nested members. Its lookup properties resolve other masters through that repository, so they
 * work only after SetRepository has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using GeneratedCommon.Serialization.Msgpack;
using WelneLio.Common;
using WelneLio.Inventories;
using WelneLio.Randoms;
using BrateVo.DotRike;
namespace BrateVo.DotRike
{
  /// <summary>
  /// Character record with fourteen serialized fields, indexed 0 to 13. GetUnlockConditionPaid
  /// returns UnlockCondition cast to UnlockConditionPaid only when it is non-null and its
  /// Discriminator is Paid, and null otherwise, so callers can test for the paid case without
  /// casting.
  /// </summary>
  [MsgFormatGeneration, JsonFormatGeneration]
  public class CharacterMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
  {
///<summary>
///Indices of 7
///</summary>
public UnlockConditionPaid GetUnlockConditionPaid() =>
  (UnlockCondition != null && UnlockCondition.Discriminator == UnlockConditionType.Paid) ? (UnlockConditionPaid)UnlockCondition : null;
///<summary>
///キャラクターごとにユニークな ID
///</summary>
[MsgId(0)] [JsonId("id")]public int Id { get; set; }
///<summary>
///表示順序
///</summary>
[MsgId(1)] [JsonId("order")]public int Order { get; set; }
///<summary>
///表示用の名前
///</summary>
[MsgId(2)] [JsonId("name")]public string Name { get; set; }
///<summary>
///キャラクター説明
///</summary>
[MsgId(3)] [JsonId("description")]public string Description { get; set; }
///<summary>
///画像 ID
///</summary>
[MsgId(4)] [JsonId("image_id")]public int ImageId { get; set; }
///<summary>
///アクター表示用マスター ID
///</summary>
[MsgId(5)] [JsonId("actor")]public DramaActorDisplay Actor { get; set; }
///<summary>
///解禁時メッセージ
///</summary>
[MsgId(6)] [JsonId("unlock_message")]public string UnlockMessage { get; set; }
///<summary>
///開放条件
///</summary>
[MsgId(7)] [JsonId("unlock_condition")]public UnlockCondition UnlockCondition { get; set; }
///<summary>
///初期 HP
///</summary>
[MsgId(8)] [JsonId("initial_hp")]public int InitialHp { get; set; }
///<summary>
///初期攻撃力
///</summary>
[MsgId(9)] [JsonId("power")]public int Power { get; set; }
///<summary>
///最大アイテム所持数
///</summary>
[MsgId(10)] [JsonId("item_max_count")]public int ItemMaxCount { get; set; }
///<summary>
///最大クリスタル所持数
///</summary>
[MsgId(11)] [JsonId("crystal_max_count")]public int CrystalMaxCount { get; set; }
///<summary>
///初期習得歩法
///</summary>
[MsgId(12)] [JsonId("abilities")]public Ability[] Abilities { get; set; }
///<summary>
///メモ
///</summary>
[MsgId(13)] [JsonId("memo")]public string Memo { get; set; }
/// <summary>
/// Every parameter is optional and defaults to zero or null, so the registered factory can build an
/// empty instance with new CharacterMaster() for Set to fill later. Arguments are stored as given,
/// and the Abilities array reference is kept, not copied.
/// </summary>
public CharacterMaster(int id = default(int), int order = default(int), string name = default(string), string description = default(string), int imageId = default(int), DramaActorDisplay actor = default(DramaActorDisplay), string unlockMessage = default(string), UnlockCondition unlockCondition = default(UnlockCondition), int initialHp = default(int), int power = default(int), int itemMaxCount = default(int), int crystalMaxCount = default(int), Ability[] abilities = default(Ability[]), string memo = default(string))
{
  this.Id = id;
  this.Order = order;
  this.Name = name;
  this.Description = description;
  this.ImageId = imageId;
  this.Actor = actor;
  this.UnlockMessage = unlockMessage;
  this.UnlockCondition = unlockCondition;
  this.InitialHp = initialHp;
  this.Power = power;
  this.ItemMaxCount = itemMaxCount;
  this.CrystalMaxCount = crystalMaxCount;
  this.Abilities = abilities;
  this.Memo = memo;
}
    /// <summary>
    /// Runs once before the type is first used and registers its field table. Each entry gives the
    /// field type, the JSON key, the index shared with MsgId and the accessor switches, and a flag
    /// that is true exactly for the indices GetNumber and SetNumber handle. The lambda supplies the
    /// parameterless factory.
    /// </summary>
    static CharacterMaster()
    {
      TypeRepository.Register(typeof(CharacterMaster), new ComplexTypeInfo(typeof(CharacterMaster), new RecordFieldInfo[]{
            new RecordFieldInfo(typeof(int), "id", 0, true),
            new RecordFieldInfo(typeof(int), "order", 1, true),
            new RecordFieldInfo(typeof(string), "name", 2, false),
            new RecordFieldInfo(typeof(string), "description", 3, false),
            new RecordFieldInfo(typeof(int), "image_id", 4, true),
            new RecordFieldInfo(typeof(DramaActorDisplay), "actor", 5, false),
            new RecordFieldInfo(typeof(string), "unlock_message", 6, false),
            new RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 7, false),
            new RecordFieldInfo(typeof(int), "initial_hp", 8, true),
            new RecordFieldInfo(typeof(int), "power", 9, true),
            new RecordFieldInfo(typeof(int), "item_max_count", 10, true),
            new RecordFieldInfo(typeof(int), "crystal_max_count", 11, true),
            new RecordFieldInfo(typeof(Ability[]), "abilities", 12, false),
            new RecordFieldInfo(typeof(string), "memo", 13, false)
          }, 1664110497, () =>  new CharacterMaster(), null));
    }
    /// <summary>
    /// Returns the property at the index boxed as object, so int fields come back as boxed ints. An
    /// index outside 0 to 13 yields null rather than throwing, which a caller cannot tell apart
    /// from a null reference field such as Name.
    /// </summary>
    object IRecordAccessor.Get(int index)
    {
      switch(index)
      {
        case 0:
          return Id;
        case 1:
          return Order;
        case 2:
          return Name;
        case 3:
          return Description;
        case 4:
          return ImageId;
        case 5:
          return Actor;
        case 6:
          return UnlockMessage;
        case 7:
          return UnlockCondition;
        case 8:
          return InitialHp;
        case 9:
          return Power;
        case 10:
          return ItemMaxCount;
        case 11:
          return CrystalMaxCount;
        case 12:
          return Abilities;
        case 13:
          return Memo;
        default:
          return null;
      }
    }
    /// <summary>
    /// Covers only the int fields (indices 0, 1, 4, 8, 9, 10 and 11), each converted to Number
    /// implicitly. String, array and object fields, and unknown indices, all give default(Number).
    /// </summary>
    Number IRecordNumberAccessor.GetNumber(int index)
    {
      switch(index)
      {
        case 0:
          return Id;
        case 1:
          return Order;
        case 4:
          return ImageId;
        case 8:
          return InitialHp;
        case 9:
          return Power;
        case 10:
          return ItemMaxCount;
        case 11:
          return CrystalMaxCount;
        default:
          return default(Number);
      }
    }
    /// <summary>
    /// Unboxes value to the exact property type, so an int field needs a boxed int. For index 0, a
    /// boxed long throws InvalidCastException and a null throws NullReferenceException. Reference
    /// fields accept null, and unknown indices are ignored without error.
    /// </summary>
    void IRecordAccessor.Set(int index, object value)
    {
      switch(index)
      {
        case 0:
          Id = (int)value;
          break;
        case 1:
          Order = (int)value;
          break;
        case 2:
          Name = (string)value;
          break;
        case 3:
          Description = (string)value;
          break;
        case 4:
          ImageId = (int)value;
          break;
        case 5:
          Actor = (DramaActorDisplay)value;
          break;
        case 6:
          UnlockMessage = (string)value;
          break;
        case 7:
          UnlockCondition = (UnlockCondition)value;
          break;
        case 8:
          InitialHp = (int)value;
          break;
        case 9:
          Power = (int)value;
          break;
        case 10:
          ItemMaxCount = (int)value;
          break;
        case 11:
          CrystalMaxCount = (int)value;
          break;
        case 12:
          Abilities = (Ability[])value;
          break;
        case 13:
          Memo = (string)value;
          break;
      }
    }
    /// <summary>
    /// Mirrors GetNumber: the same seven int indices are written by converting the Number to int.
    /// Any other index, including the reference fields, is skipped silently.
    /// </summary>
    void IRecordNumberAccessor.SetNumber(int index, Number value)
    {
      switch(index)
      {
        case 0:
          Id = (int)value;
          break;
        case 1:
          Order = (int)value;
          break;
        case 4:
          ImageId = (int)value;
          break;
        case 8:
          InitialHp = (int)value;
          break;
        case 9:
          Power = (int)value;
          break;
        case 10:
          ItemMaxCount = (int)value;
          break;
        case 11:
          CrystalMaxCount = (int)value;
          break;
      }
    }
    /// <summary>
    /// Exposes the int Id as an Identity through the explicit interface, so the record is keyed by
    /// the same value it serializes at index 0.
    /// </summary>
    Identity IIdentifiable.Id => Id.ToIdentity();
    /// <summary>
    /// Assigned only by SetRepository and null until then. The field is protected so derived types
    /// can reach it, and the private property gives read access inside the class.
    /// </summary>
    protected MasterRepository _masters; private MasterRepository MasterRepository {
      get { return _masters; }
    }
    /// <summary>
    /// Stores the repository and passes it to Actor and UnlockCondition when they are present, so
    /// those nested records can resolve their own references. Null members are skipped.
    /// </summary>
    void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
    {
      _masters = repository;
      if(Actor != null) Actor.SetRepository(repository);
      if(UnlockCondition != null) UnlockCondition.SetRepository(repository);
    }
    
  }
}
namespace BrateVo.DotRike
{
  /// <summary>
  /// Tracks one running expedition: a character snapshot, the expedition master id and the start
  /// time. EndTime adds the master's Minutes to StartDateTime; a start of 10:00 with Minutes 90
  /// gives 11:30. RemainingTime subtracts the current local time from EndTime and goes negative
  /// once EndTime has passed. Both read ExpeditionMaster, which looks up ExpeditionMasterId in the
  /// repository on every access, so they need SetRepository to have been called.
  /// </summary>
  [MsgFormatGeneration, JsonFormatGeneration]
  public class CurrentExpedition : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
  {
///<summary>
///Indices of 2
///</summary>
public System.TimeSpan RemainingTime => EndTime - DateTime.Now;
///<summary>
///Indices of 2
///</summary>
public System.DateTimeOffset EndTime => StartDateTime + new System.TimeSpan(0, ExpeditionMaster.Minutes, 0);
///<summary>
///開始時のキャラクター情報
///</summary>
[MsgId(0)] [JsonId("character")]public ExpeditionCharacter Character { get; set; }
///<summary>
///遠征のマスター ID
///</summary>
[MsgId(1)] [JsonId("expedition_master_id")]public int ExpeditionMasterId { get; set; }
///<summary>
///開始日時
///</summary>
[MsgId(2)] [JsonId("start_date_time")]public System.DateTimeOffset StartDateTime { get; set; }
/// <summary>
/// Defaults give a null character, id 0 and default(DateTimeOffset). The registered factory relies
/// on this parameterless form.
/// </summary>
public CurrentExpedition(ExpeditionCharacter character = default(ExpeditionCharacter), int expeditionMasterId = default(int), System.DateTimeOffset startDateTime = default(System.DateTimeOffset))
{
  this.Character = character;
  this.ExpeditionMasterId = expeditionMasterId;
  this.StartDateTime = startDateTime;
}
    /// <summary>
    /// Registers the three-field table. Only expedition_master_id is flagged true, which matches
    /// the single case in GetNumber and SetNumber.
    /// </summary>
    static CurrentExpedition()
    {
      TypeRepository.Register(typeof(CurrentExpedition), new ComplexTypeInfo(typeof(CurrentExpedition), new RecordFieldInfo[]{
            new RecordFieldInfo(typeof(ExpeditionCharacter), "character", 0, false),
            new RecordFieldInfo(typeof(int), "expedition_master_id", 1, true),
            new RecordFieldInfo(typeof(System.DateTimeOffset), "start_date_time", 2, false)
          }, -1856365362, () =>  new CurrentExpedition(), null));
    }
    /// <summary>
    /// Index 2 returns the DateTimeOffset boxed. Indices other than 0 to 2 give null.
    /// </summary>
    object IRecordAccessor.Get(int index)
    {
      switch(index)
      {
        case 0:
          return Character;
        case 1:
          return ExpeditionMasterId;
        case 2:
          return StartDateTime;
        default:
          return null;
      }
    }
    /// <summary>
    /// Only ExpeditionMasterId is numeric here. The character and the start time cannot be read as
    /// Number and yield default(Number).
    /// </summary>
    Number IRecordNumberAccessor.GetNumber(int index)
    {
      switch(index)
      {
        case 1:
          return ExpeditionMasterId;
        default:
          return default(Number);
      }
    }
    /// <summary>
    /// Each cast must match the boxed type; index 2, for example, needs a boxed DateTimeOffset, not
    /// a DateTime. Other indices are ignored.
    /// </summary>
    void IRecordAccessor.Set(int index, object value)
    {
      switch(index)
      {
        case 0:
          Character = (ExpeditionCharacter)value;
          break;
        case 1:
          ExpeditionMasterId = (int)value;
          break;
        case 2:
          StartDateTime = (System.DateTimeOffset)value;
          break;
      }
    }
    /// <summary>
    /// Writes only index 1; every other index does nothing.
    /// </summary>
    void IRecordNumberAccessor.SetNumber(int index, Number value)
    {
      switch(index)
      {
        case 1:
          ExpeditionMasterId = (int)value;
          break;
      }
    }
    /// <summary>
    /// Null until SetRepository runs. ExpeditionMaster, and therefore EndTime and RemainingTime,
    /// dereference it.
    /// </summary>
    protected MasterRepository _masters; private MasterRepository MasterRepository {
      get { return _masters; }
    }
    /// <summary>
    /// Forwards the repository to Character when it is set. ExpeditionMasterId is not resolved here
    /// but on each read of ExpeditionMaster.
    /// </summary>
    void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
    {
      _masters = repository;
      if(Character != null) Character.SetRepository(repository);
    }
    
    ///<summary>
    ///Indices of 1
    ///</summary>
    public ExpeditionMaster ExpeditionMaster => this.MasterRepository.GetExpedition(ExpeditionMasterId);
  }
}
namespace BrateVo.DotRike
{
  /// <summary>
  /// Dungeon record with twenty-seven serialized fields, indexed 0 to 26, plus unserialized state
  /// and helpers. Each Is* property compares DungeonType with one value, and GetUnlockConditionPaid
  /// returns the paid unlock condition or null. FloorMaster, the two help masters and
  /// CharacterMaster resolve their ids through the repository on every read. CharacterMaster maps
  /// ApprovedCharacterIds lazily with Select, so it expects that array to be non-null and repeats
  /// the lookups each time the sequence is enumerated.
  /// </summary>
  [MsgFormatGeneration, JsonFormatGeneration]
  public class DungeonMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
  {
/// <summary>
/// Achievement, IsUnlocked and IsNew are plain fields with no MsgId or JsonId and no entry in the
/// registered table, so the index accessors never read or write them.
/// </summary>
public WelneLio.Common.Fraction<int> Achievement;
///<summary>
///解禁済みであるか
///</summary>
public bool IsUnlocked;
///<summary>
///新規であるか
///</summary>
public bool IsNew;
///<summary>
///Indices of 10
///</summary>
public UnlockConditionPaid GetUnlockConditionPaid() =>
  (UnlockCondition != null && UnlockCondition.Discriminator == UnlockConditionType.Paid) ? (UnlockConditionPaid)UnlockCondition : null;
///<summary>
///ボーナス特性をサイコロによって抽選する
///</summary>
public BonusAbility LotteryAbility(ItemMaster itemMaster, int floor, WelneLio.Randoms.RandomBase random)
{
	// With no tables there is nothing to draw from, so the method returns null. An empty array
	// instead falls through the loop to the final return null.
	if(BonusAbilityRankLotteryTables == null) { return null; }
	// Running total of MaxFloor. Each table's MaxFloor is a span of floors added on top of the
	// earlier tables, not an absolute floor number.
	var maxFloor = 0;

	foreach(var item in BonusAbilityRankLotteryTables)
	{
		// Example: tables with MaxFloor 5 and 10 give bounds 5 and 15. Floor 3 picks the first
		// table, floor 7 skips the first and lands in the second, and floor 20 passes both.
		maxFloor += item.MaxFloor;
		
		// A floor equal to the running bound still belongs to the current table, so floor 5 in the
		// example above uses the first one. Zero or negative floors always pick the first table.
		if(floor > maxFloor) { continue; }
		
		// The first matching table wins. Its Items go to the repository's LotteryAbility together
		// with the item master and random source, so _masters must already have been set by
		// SetRepository.
		return _masters.LotteryAbility(item.Items, itemMaster, random);
	}
	
	// Reached when the floor lies beyond the sum of all MaxFloor values.
	return null;
}
///<summary>
///Indices of 6
///</summary>
public bool IsNormal => DungeonType == DungeonType.Normal;

///<summary>
///Indices of 6
///</summary>
public bool IsTimeAttack => DungeonType == DungeonType.TimeAttack;

///<summary>
///Indices of 6
///</summary>
public bool IsTutorial => DungeonType == DungeonType.Tutorial;

///<summary>
///Indices of 6
///</summary>
public bool IsPuzzle => DungeonType == DungeonType.Puzzle;

///<summary>
///Indices of 6
///</summary>
public bool IsBossRush => DungeonType == DungeonType.BossRush;


///<summary>
///ダンジョンの ID
///</summary>
[MsgId(0)] [JsonId("id")]public int Id { get; set; }
///<summary>
///フロアマスター ID
///</summary>
[MsgId(1)] [JsonId("floor_id")]public int FloorId { get; set; }
///<summary>
///表示順序
///</summary>
[MsgId(2)] [JsonId("order")]public int Order { get; set; }
///<summary>
///ダンジョン名
///</summary>
[MsgId(3)] [JsonId("dungeon_name")]public string DungeonName { get; set; }
///<summary>
///ダンジョンの説明
///</summary>
[MsgId(4)] [JsonId("description")]public string Description { get; set; }
///<summary>
///フロアの数
///</summary>
[MsgId(5)] [JsonId("floor_count")]public int FloorCount { get; set; }
///<summary>
///ダンジョンの種類
///</summary>
[MsgId(6)] [JsonId("dungeon_type")]public DungeonType DungeonType { get; set; }
///<summary>
///タイムアタック種別のダンジョンで使用する関連情報
///</summary>
[MsgId(7)] [JsonId("time_attack_info")]public TimeAttackInfo TimeAttackInfo { get; set; }
///<summary>
///セーブポイント情報
///</summary>
[MsgId(8)] [JsonId("checkpoint")]public Checkpoint Checkpoint { get; set; }
///<summary>
///解禁時に表示するメッセージ
///</summary>
[MsgId(9)] [JsonId("unlock_message")]public string UnlockMessage { get; set; }
///<summary>
///開放条件
///</summary>
[MsgId(10)] [JsonId("unlock_condition")]public UnlockCondition UnlockCondition { get; set; }
///<summary>
///不定未識別アイテムの設定
///</summary>
[MsgId(11)] [JsonId("unidentifiable_item_type")]public DungeonUnidentifiableItemType UnidentifiableItemType { get; set; }
///<summary>
///ダンジョン内で入手する武器、盾が呪い状態になる可能性 (%)
///</summary>
[MsgId(12)] [JsonId("weapon_and_shield_curse_probability")]public int WeaponAndShieldCurseProbability { get; set; }
///<summary>
///ダンジョン内で入手する装飾品が呪い状態になる可能性 (%)
///</summary>
[MsgId(13)] [JsonId("accessory_curse_probability")]public int AccessoryCurseProbability { get; set; }
///<summary>
///所持品が持ち込めるか
///</summary>
[MsgId(14)] [JsonId("can_bring_item")]public bool CanBringItem { get; set; }
///<summary>
///単発のダンジョン (探索ダンジョンでも使用する)
///</summary>
[MsgId(15)] [JsonId("is_one_time")]public bool IsOneTime { get; set; }
///<summary>
///トロフィー取得可能か
///</summary>
[MsgId(16)] [JsonId("can_acquire_trophy")]public System.Nullable<bool> CanAcquireTrophy { get; set; }
///<summary>
///エンディングを流すか
///</summary>
[MsgId(17)] [JsonId("is_play_ending")]public System.Nullable<bool> IsPlayEnding { get; set; }
///<summary>
///ダンジョン突入ヘルプのマスター ID
///</summary>
[MsgId(18)] [JsonId("dungeon_entered_help_id")]public System.Nullable<int> DungeonEnteredHelpId { get; set; }
///<summary>
///ダンジョンをクリアした時のヘルプ マスター ID
///</summary>
[MsgId(19)] [JsonId("dungeon_cleared_help_id")]public System.Nullable<int> DungeonClearedHelpId { get; set; }
///<summary>
///ダンジョンに入ることができる人物
///</summary>
[MsgId(20)] [JsonId("approved_character_ids")]public int[] ApprovedCharacterIds { get; set; }
///<summary>
///ボーナス特性ランク抽選テーブル
///</summary>
[MsgId(21)] [JsonId("bonus_ability_rank_lottery_tables")]public BonusAbilityRankLotteryTable[] BonusAbilityRankLotteryTables { get; set; }
///<summary>
///リーダーボード ID 辞書
///</summary>
[MsgId(22)] [JsonId("leaderboard_ids")]public PlatformId[] LeaderboardIds { get; set; }
///<summary>
///アチーブメント ID 辞書
///</summary>
[MsgId(23)] [JsonId("achievement_ids")]public PlatformId[] AchievementIds { get; set; }
///<summary>
///ダンジョン報酬
///</summary>
[MsgId(24)] [JsonId("dungeon_rewards")]public DungeonReward[] DungeonRewards { get; set; }
///<summary>
///ダンジョン突入時のレベル
///</summary>
[MsgId(25)] [JsonId("initial_level")]public System.Nullable<int> InitialLevel { get; set; }
///<summary>
///メモ
///</summary>
[MsgId(26)] [JsonId("memo")]public string Memo { get; set; }
/// <summary>
/// Unlike the other parameters, dungeonType defaults to DungeonType.Normal and
/// unidentifiableItemType to DungeonUnidentifiableItemType.None. The nullable fields default to
/// null, meaning unset rather than false or zero.
/// </summary>
public DungeonMaster(int id = default(int), int floorId = default(int), int order = default(int), string dungeonName = default(string), string description = default(string), int floorCount = default(int), DungeonType dungeonType = DungeonType.Normal, TimeAttackInfo timeAttackInfo = default(TimeAttackInfo), Checkpoint checkpoint = default(Checkpoint), string unlockMessage = default(string), UnlockCondition unlockCondition = default(UnlockCondition), DungeonUnidentifiableItemType unidentifiableItemType = DungeonUnidentifiableItemType.None, int weaponAndShieldCurseProbability = default(int), int accessoryCurseProbability = default(int), bool canBringItem = default(bool), bool isOneTime = default(bool), System.Nullable<bool> canAcquireTrophy = default(System.Nullable<bool>), System.Nullable<bool> isPlayEnding = default(System.Nullable<bool>), System.Nullable<int> dungeonEnteredHelpId = default(System.Nullable<int>), System.Nullable<int> dungeonClearedHelpId = default(System.Nullable<int>), int[] approvedCharacterIds = default(int[]), BonusAbilityRankLotteryTable[] bonusAbilityRankLotteryTables = default(BonusAbilityRankLotteryTable[]), PlatformId[] leaderboardIds = default(PlatformId[]), PlatformId[] achievementIds = default(PlatformId[]), DungeonReward[] dungeonRewards = default(DungeonReward[]), System.Nullable<int> initialLevel = default(System.Nullable<int>), string memo = default(string))
{
  this.Id = id;
  this.FloorId = floorId;
  this.Order = order;
  this.DungeonName = dungeonName;
  this.Description = description;
  this.FloorCount = floorCount;
  this.DungeonType = dungeonType;
  this.TimeAttackInfo = timeAttackInfo;
  this.Checkpoint = checkpoint;
  this.UnlockMessage = unlockMessage;
  this.UnlockCondition = unlockCondition;
  this.UnidentifiableItemType = unidentifiableItemType;
  this.WeaponAndShieldCurseProbability = weaponAndShieldCurseProbability;
  this.AccessoryCurseProbability = accessoryCurseProbability;
  this.CanBringItem = canBringItem;
  this.IsOneTime = isOneTime;
  this.CanAcquireTrophy = canAcquireTrophy;
  this.IsPlayEnding = isPlayEnding;
  this.DungeonEnteredHelpId = dungeonEnteredHelpId;
  this.DungeonClearedHelpId = dungeonClearedHelpId;
  this.ApprovedCharacterIds = approvedCharacterIds;
  this.BonusAbilityRankLotteryTables = bonusAbilityRankLotteryTables;
  this.LeaderboardIds = leaderboardIds;
  this.AchievementIds = achievementIds;
  this.DungeonRewards = dungeonRewards;
  this.InitialLevel = initialLevel;
  this.Memo = memo;
}
    /// <summary>
    /// The true flags mark the int, enum, bool and nullable fields, exactly the indices GetNumber
    /// and SetNumber list. A new field must be added here, in the property attributes and in all
    /// four switches, at the same index.
    /// </summary>
    static DungeonMaster()
    {
      TypeRepository.Register(typeof(DungeonMaster), new ComplexTypeInfo(typeof(DungeonMaster), new RecordFieldInfo[]{
            new RecordFieldInfo(typeof(int), "id", 0, true),
            new RecordFieldInfo(typeof(int), "floor_id", 1, true),
            new RecordFieldInfo(typeof(int), "order", 2, true),
            new RecordFieldInfo(typeof(string), "dungeon_name", 3, false),
            new RecordFieldInfo(typeof(string), "description", 4, false),
            new RecordFieldInfo(typeof(int), "floor_count", 5, true),
            new RecordFieldInfo(typeof(DungeonType), "dungeon_type", 6, true),
            new RecordFieldInfo(typeof(TimeAttackInfo), "time_attack_info", 7, false),
            new RecordFieldInfo(typeof(Checkpoint), "checkpoint", 8, false),
            new RecordFieldInfo(typeof(string), "unlock_message", 9, false),
            new RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 10, false),
            new RecordFieldInfo(typeof(DungeonUnidentifiableItemType), "unidentifiable_item_type", 11, true),
            new RecordFieldInfo(typeof(int), "weapon_and_shield_curse_probability", 12, true),
            new RecordFieldInfo(typeof(int), "accessory_curse_probability", 13, true),
            new RecordFieldInfo(typeof(bool), "can_bring_item", 14, true),
            new RecordFieldInfo(typeof(bool), "is_one_time", 15, true),
            new RecordFieldInfo(typeof(System.Nullable<bool>), "can_acquire_trophy", 16, true),
            new RecordFieldInfo(typeof(System.Nullable<bool>), "is_play_ending", 17, true),
            new RecordFieldInfo(typeof(System.Nullable<int>), "dungeon_entered_help_id", 18, true),
            new RecordFieldInfo(typeof(System.Nullable<int>), "dungeon_cleared_help_id", 19, true),
            new RecordFieldInfo(typeof(int[]), "approved_character_ids", 20, false),
            new RecordFieldInfo(typeof(BonusAbilityRankLotteryTable[]), "bonus_ability_rank_lottery_tables", 21, false),
            new RecordFieldInfo(typeof(PlatformId[]), "leaderboard_ids", 22, false),
            new RecordFieldInfo(typeof(PlatformId[]), "achievement_ids", 23, false),
            new RecordFieldInfo(typeof(DungeonReward[]), "dungeon_rewards", 24, false),
            new RecordFieldInfo(typeof(System.Nullable<int>), "initial_level", 25, true),
            new RecordFieldInfo(typeof(string), "memo", 26, false)
          }, 1799734839, () =>  new DungeonMaster(), null));
    }
    /// <summary>
    /// Enum fields come back boxed as their enum type, and nullable fields as the boxed value or
    /// null when unset. Indices beyond 26 return null.
    /// </summary>
    object IRecordAccessor.Get(int index)
    {
      switch(index)
      {
        case 0:
          return Id;
        case 1:
          return FloorId;
        case 2:
          return Order;
        case 3:
          return DungeonName;
        case 4:
          return Description;
        case 5:
          return FloorCount;
        case 6:
          return DungeonType;
        case 7:
          return TimeAttackInfo;
        case 8:
          return Checkpoint;
        case 9:
          return UnlockMessage;
        case 10:
          return UnlockCondition;
        case 11:
          return UnidentifiableItemType;
        case 12:
          return WeaponAndShieldCurseProbability;
        case 13:
          return AccessoryCurseProbability;
        case 14:
          return CanBringItem;
        case 15:
          return IsOneTime;
        case 16:
          return CanAcquireTrophy;
        case 17:
          return IsPlayEnding;
        case 18:
          return DungeonEnteredHelpId;
        case 19:
          return DungeonClearedHelpId;
        case 20:
          return ApprovedCharacterIds;
        case 21:
          return BonusAbilityRankLotteryTables;
        case 22:
          return LeaderboardIds;
        case 23:
          return AchievementIds;
        case 24:
          return DungeonRewards;
        case 25:
          return InitialLevel;
        case 26:
          return Memo;
        default:
          return null;
      }
    }
    /// <summary>
    /// Enums are cast to int before conversion to Number, while bools and nullables use conversions
    /// that Number itself provides. Reference and array fields fall through to default(Number).
    /// </summary>
    Number IRecordNumberAccessor.GetNumber(int index)
    {
      switch(index)
      {
        case 0:
          return Id;
        case 1:
          return FloorId;
        case 2:
          return Order;
        case 5:
          return FloorCount;
        case 6:
          return (int)DungeonType;
        case 11:
          return (int)UnidentifiableItemType;
        case 12:
          return WeaponAndShieldCurseProbability;
        case 13:
          return AccessoryCurseProbability;
        case 14:
          return CanBringItem;
        case 15:
          return IsOneTime;
        case 16:
          return CanAcquireTrophy;
        case 17:
          return IsPlayEnding;
        case 18:
          return DungeonEnteredHelpId;
        case 19:
          return DungeonClearedHelpId;
        case 25:
          return InitialLevel;
        default:
          return default(Number);
      }
    }
    /// <summary>
    /// Unboxing is strict: index 6 takes a boxed DungeonType and index 16 a boxed bool or null.
    /// Nullable indices accept null, which clears the value. Unknown indices are ignored.
    /// </summary>
    void IRecordAccessor.Set(int index, object value)
    {
      switch(index)
      {
        case 0:
          Id = (int)value;
          break;
        case 1:
          FloorId = (int)value;
          break;
        case 2:
          Order = (int)value;
          break;
        case 3:
          DungeonName = (string)value;
          break;
        case 4:
          Description = (string)value;
          break;
        case 5:
          FloorCount = (int)value;
          break;
        case 6:
          DungeonType = (DungeonType)value;
          break;
        case 7:
          TimeAttackInfo = (TimeAttackInfo)value;
          break;
        case 8:
          Checkpoint = (Checkpoint)value;
          break;
        case 9:
          UnlockMessage = (string)value;
          break;
        case 10:
          UnlockCondition = (UnlockCondition)value;
          break;
        case 11:
          UnidentifiableItemType = (DungeonUnidentifiableItemType)value;
          break;
        case 12:
          WeaponAndShieldCurseProbability = (int)value;
          break;
        case 13:
          AccessoryCurseProbability = (int)value;
          break;
        case 14:
          CanBringItem = (bool)value;
          break;
        case 15:
          IsOneTime = (bool)value;
          break;
        case 16:
          CanAcquireTrophy = (System.Nullable<bool>)value;
          break;
        case 17:
          IsPlayEnding = (System.Nullable<bool>)value;
          break;
        case 18:
          DungeonEnteredHelpId = (System.Nullable<int>)value;
          break;
        case 19:
          DungeonClearedHelpId = (System.Nullable<int>)value;
          break;
        case 20:
          ApprovedCharacterIds = (int[])value;
          break;
        case 21:
          BonusAbilityRankLotteryTables = (BonusAbilityRankLotteryTable[])value;
          break;
        case 22:
          LeaderboardIds = (PlatformId[])value;
          break;
        case 23:
          AchievementIds = (PlatformId[])value;
          break;
        case 24:
          DungeonRewards = (DungeonReward[])value;
          break;
        case 25:
          InitialLevel = (System.Nullable<int>)value;
          break;
        case 26:
          Memo = (string)value;
          break;
      }
    }
    /// <summary>
    /// Enum fields go through int first, so a Number holding 2 sets DungeonType to whatever value 2
    /// is, even if no member with that value is declared. Bool and nullable fields use Number's own
    /// conversions. Reference fields and unknown indices are skipped.
    /// </summary>
    void IRecordNumberAccessor.SetNumber(int index, Number value)
    {
      switch(index)
      {
        case 0:
          Id = (int)value;
          break;
        case 1:
          FloorId = (int)value;
          break;
        case 2:
          Order = (int)value;
          break;
        case 5:
          FloorCount = (int)value;
          break;
        case 6:
          DungeonType = (DungeonType)(int)value;
          break;
        case 11:
          UnidentifiableItemType = (DungeonUnidentifiableItemType)(int)value;
          break;
        case 12:
          WeaponAndShieldCurseProbability = (int)value;
          break;
        case 13:
          AccessoryCurseProbability = (int)value;
          break;
        case 14:
          CanBringItem = (bool)value;
          break;
        case 15:
          IsOneTime = (bool)value;
          break;
        case 16:
          CanAcquireTrophy = (System.Nullable<bool>)value;
          break;
        case 17:
          IsPlayEnding = (System.Nullable<bool>)value;
          break;
        case 18:
          DungeonEnteredHelpId = (System.Nullable<int>)value;
          break;
        case 19:
          DungeonClearedHelpId = (System.Nullable<int>)value;
          break;
        case 25:
          InitialLevel = (System.Nullable<int>)value;
          break;
      }
    }
    /// <summary>
    /// Keys the dungeon by its int Id, the field at index 0.
    /// </summary>
    Identity IIdentifiable.Id => Id.ToIdentity();
    /// <summary>
    /// Null until SetRepository runs. LotteryAbility and the master lookup properties all read it.
    /// </summary>
    protected MasterRepository _masters; private MasterRepository MasterRepository {
      get { return _masters; }
    }
    /// <summary>
    /// Passes the repository to TimeAttackInfo, UnlockCondition and the whole DungeonRewards array,
    /// each only when it is non-null, so those nested records can resolve their own references.
    /// </summary>
    void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
    {
      _masters = repository;
      if(TimeAttackInfo != null) TimeAttackInfo.SetRepository(repository);
      if(UnlockCondition != null) UnlockCondition.SetRepository(repository);
      if(DungeonRewards != null) DungeonRewards.SetRepository(repository);
    }
    
    ///<summary>
    ///Indices of 1
    ///</summary>
    public FloorMaster FloorMaster => this.MasterRepository.GetFloor(FloorId);
    ///<summary>
    ///Indices of 18
    ///</summary>
    public HelpMaster DungeonEnteredHelpMaster => this.MasterRepository.GetHelp(DungeonEnteredHelpId);
    ///<summary>
    ///Indices of 19
    ///</summary>
    public HelpMaster DungeonClearedHelpMaster => this.MasterRepository.GetHelp(DungeonClearedHelpId);
    ///<summary>
    ///Indices of 20
    ///</summary>
    public IEnumerable<CharacterMaster> CharacterMaster => ApprovedCharacterIds.Select(x => this.MasterRepository.GetCharacter(x));
  }
}
