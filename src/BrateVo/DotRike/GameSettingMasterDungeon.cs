/*
 * Carries the dungeon-wide setting record: player limits and thresholds, several hit and wake-up
 * probabilities, item and product ids, count limits, and two nested arrays of action limits and
 * guardian events. The static constructor registers its 25 columns as a merged child of
 * GameSettingMaster under the Dungeon discriminator, and the four explicit accessors read and
 * write them by those indices. SetRepository stores the repository and passes it on to both nested
 * arrays. After that, the three lookup properties at the end can resolve their ids.
 */
using System;
using GeneratedCommon.Dependency;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ダンジョンに関するゲーム設定情報
    /// </summary>
    public class GameSettingMasterDungeon : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Matches the (int)GameSettingMasterType.Dungeon value passed at registration.
        /// </summary>
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Dungeon;

        public int PlayerMaxHp { get; set; }
        public int PlayerMaxPower { get; set; }
        public int PlayerHpNaturalHealing { get; set; }
        /// <summary>
        /// No relation between fields is checked in this class, such as PlayerHpAlertThreshold
        /// against PlayerMaxHp. Each setter stores any int it is given.
        /// </summary>
        public int PlayerHpAlertThreshold { get; set; }
        public int PlayerSatietyAlertThreshold { get; set; }
        public int PlayerSatietyIncreaseValueByPotion { get; set; }
        public int PlayerAttackHitProbability { get; set; }
        public int PlayerArrowHitProbability { get; set; }
        public int PlayerItemHitProbability { get; set; }
        public int TrapArrowHitProbability { get; set; }
        public int DeepSleepWakeUpProbability { get; set; }
        public int EquipmentCorrectionValueLowerLimit { get; set; }
        public int IncreaseUpperLimit { get; set; }
        /// <summary>
        /// EnemyArrowItemId and the ids from here through SalvageProductMasterId point into other
        /// masters. Only the bread, rotten food and salvage ids get resolving properties in this
        /// class.
        /// </summary>
        public int EnemyArrowItemId { get; set; }
        public int BreadItemMasterId { get; set; }
        public int RottenFoodItemMasterId { get; set; }
        public int SalvageProductMasterId { get; set; }
        public int FloorReplayTurns { get; set; }
        /// <summary>
        /// HistoryMaxCount and ScoreRankingMaxCount are returned as stored, with no clamping here.
        /// </summary>
        public int HistoryMaxCount { get; set; }
        public int ScoreRankingMaxCount { get; set; }
        public int ProtectionMaxCount { get; set; }
        /// <summary>
        /// Kept as a raw id, because no property in this class resolves it.
        /// </summary>
        public int TutorialCharacterMasterId { get; set; }
        /// <summary>
        /// The two arrays are the only non-int columns. Their registration flag is false, the
        /// number accessors skip them, and they may be null, which SetRepository tolerates.
        /// </summary>
        public ActionLimitInfo[] ActionLimitInfos { get; set; }
        public GuardianEvent[] GuardianEvents { get; set; }

        /// <summary>
        /// All 25 parameters are optional, so the factory registered below creates an instance with
        /// every int at 0 and both arrays null.
        /// </summary>
        public GameSettingMasterDungeon(int id = default(int), int playerMaxHp = default(int), int playerMaxPower = default(int), int playerHpNaturalHealing = default(int), int playerHpAlertThreshold = default(int), int playerSatietyAlertThreshold = default(int), int playerSatietyIncreaseValueByPotion = default(int), int playerAttackHitProbability = default(int), int playerArrowHitProbability = default(int), int playerItemHitProbability = default(int), int trapArrowHitProbability = default(int), int deepSleepWakeUpProbability = default(int), int equipmentCorrectionValueLowerLimit = default(int), int increaseUpperLimit = default(int), int enemyArrowItemId = default(int), int breadItemMasterId = default(int), int rottenFoodItemMasterId = default(int), int salvageProductMasterId = default(int), int floorReplayTurns = default(int), int historyMaxCount = default(int), int scoreRankingMaxCount = default(int), int protectionMaxCount = default(int), int tutorialCharacterMasterId = default(int), ActionLimitInfo[] actionLimitInfos = default(ActionLimitInfo[]), GuardianEvent[] guardianEvents = default(GuardianEvent[]))
            : base(default(int))
        {
            // Id must be set here because the base constructor was given 0, not the id argument.
            Id = id;
            PlayerMaxHp = playerMaxHp;
            PlayerMaxPower = playerMaxPower;
            PlayerHpNaturalHealing = playerHpNaturalHealing;
            PlayerHpAlertThreshold = playerHpAlertThreshold;
            PlayerSatietyAlertThreshold = playerSatietyAlertThreshold;
            PlayerSatietyIncreaseValueByPotion = playerSatietyIncreaseValueByPotion;
            PlayerAttackHitProbability = playerAttackHitProbability;
            PlayerArrowHitProbability = playerArrowHitProbability;
            PlayerItemHitProbability = playerItemHitProbability;
            TrapArrowHitProbability = trapArrowHitProbability;
            DeepSleepWakeUpProbability = deepSleepWakeUpProbability;
            EquipmentCorrectionValueLowerLimit = equipmentCorrectionValueLowerLimit;
            IncreaseUpperLimit = increaseUpperLimit;
            EnemyArrowItemId = enemyArrowItemId;
            BreadItemMasterId = breadItemMasterId;
            RottenFoodItemMasterId = rottenFoodItemMasterId;
            SalvageProductMasterId = salvageProductMasterId;
            FloorReplayTurns = floorReplayTurns;
            HistoryMaxCount = historyMaxCount;
            ScoreRankingMaxCount = scoreRankingMaxCount;
            ProtectionMaxCount = protectionMaxCount;
            TutorialCharacterMasterId = tutorialCharacterMasterId;
            // The arrays are stored by reference, not copied, so later changes the caller makes to
            // their elements show up in this record.
            ActionLimitInfos = actionLimitInfos;
            GuardianEvents = guardianEvents;
        }

        static GameSettingMasterDungeon()
        {
            // Column indices here must stay in step with the case numbers in all four accessors,
            // so a new column needs an entry in this list, the constructor and each switch. The
            // flag is true for indices 0 to 22 and false for the two arrays.
            TypeRepository.Register(typeof(GameSettingMasterDungeon), new MergedChildTypeInfo(typeof(GameSettingMasterDungeon), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "player_max_hp", 1, true), new RecordFieldInfo(typeof(int), "player_max_power", 2, true), new RecordFieldInfo(typeof(int), "player_hp_natural_healing", 3, true), new RecordFieldInfo(typeof(int), "player_hp_alert_threshold", 4, true), new RecordFieldInfo(typeof(int), "player_satiety_alert_threshold", 5, true), new RecordFieldInfo(typeof(int), "player_satiety_increase_value_by_potion", 6, true), new RecordFieldInfo(typeof(int), "player_attack_hit_probability", 7, true), new RecordFieldInfo(typeof(int), "player_arrow_hit_probability", 8, true), new RecordFieldInfo(typeof(int), "player_item_hit_probability", 9, true), new RecordFieldInfo(typeof(int), "trap_arrow_hit_probability", 10, true), new RecordFieldInfo(typeof(int), "deep_sleep_wake_up_probability", 11, true), new RecordFieldInfo(typeof(int), "equipment_correction_value_lower_limit", 12, true), new RecordFieldInfo(typeof(int), "increase_upper_limit", 13, true), new RecordFieldInfo(typeof(int), "enemy_arrow_item_id", 14, true), new RecordFieldInfo(typeof(int), "bread_item_master_id", 15, true), new RecordFieldInfo(typeof(int), "rotten_food_item_master_id", 16, true), new RecordFieldInfo(typeof(int), "salvage_product_master_id", 17, true), new RecordFieldInfo(typeof(int), "floor_replay_turns", 18, true), new RecordFieldInfo(typeof(int), "history_max_count", 19, true), new RecordFieldInfo(typeof(int), "score_ranking_max_count", 20, true), new RecordFieldInfo(typeof(int), "protection_max_count", 21, true), new RecordFieldInfo(typeof(int), "tutorial_character_master_id", 22, true), new RecordFieldInfo(typeof(ActionLimitInfo[]), "action_limit_infos", 23, false), new RecordFieldInfo(typeof(GuardianEvent[]), "guardian_events", 24, false) }, 1784421419, () => new GameSettingMasterDungeon(), (int)GameSettingMasterType.Dungeon));
        }

        #region IRecordAccessor Impl

        /// <summary>
        /// Returns each int boxed and each array as the stored reference. For example, Get(7) gives
        /// PlayerAttackHitProbability and Get(25) gives null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return PlayerMaxHp;
                case 2: return PlayerMaxPower;
                case 3: return PlayerHpNaturalHealing;
                case 4: return PlayerHpAlertThreshold;
                case 5: return PlayerSatietyAlertThreshold;
                case 6: return PlayerSatietyIncreaseValueByPotion;
                case 7: return PlayerAttackHitProbability;
                case 8: return PlayerArrowHitProbability;
                case 9: return PlayerItemHitProbability;
                case 10: return TrapArrowHitProbability;
                case 11: return DeepSleepWakeUpProbability;
                case 12: return EquipmentCorrectionValueLowerLimit;
                case 13: return IncreaseUpperLimit;
                case 14: return EnemyArrowItemId;
                case 15: return BreadItemMasterId;
                case 16: return RottenFoodItemMasterId;
                case 17: return SalvageProductMasterId;
                case 18: return FloorReplayTurns;
                case 19: return HistoryMaxCount;
                case 20: return ScoreRankingMaxCount;
                case 21: return ProtectionMaxCount;
                case 22: return TutorialCharacterMasterId;
                case 23: return ActionLimitInfos;
                // Index 24 is the last column. Anything above it reaches the null return below.
                case 24: return GuardianEvents;
            }
            return null;
        }

        /// <summary>
        /// Only indices 0 to 22 are numeric. Asking for 23 or 24 falls through to default(Number),
        /// the same as an unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return PlayerMaxHp;
                case 2: return PlayerMaxPower;
                case 3: return PlayerHpNaturalHealing;
                case 4: return PlayerHpAlertThreshold;
                case 5: return PlayerSatietyAlertThreshold;
                case 6: return PlayerSatietyIncreaseValueByPotion;
                case 7: return PlayerAttackHitProbability;
                case 8: return PlayerArrowHitProbability;
                case 9: return PlayerItemHitProbability;
                case 10: return TrapArrowHitProbability;
                case 11: return DeepSleepWakeUpProbability;
                case 12: return EquipmentCorrectionValueLowerLimit;
                case 13: return IncreaseUpperLimit;
                case 14: return EnemyArrowItemId;
                case 15: return BreadItemMasterId;
                case 16: return RottenFoodItemMasterId;
                case 17: return SalvageProductMasterId;
                case 18: return FloorReplayTurns;
                case 19: return HistoryMaxCount;
                case 20: return ScoreRankingMaxCount;
                case 21: return ProtectionMaxCount;
                case 22: return TutorialCharacterMasterId;
            }
            return default(Number);
        }

        /// <summary>
        /// Each int case unboxes, so a boxed non-int throws InvalidCastException and null throws
        /// NullReferenceException. The array cases are reference casts, so null is stored and an
        /// array of another element type throws InvalidCastException. Unknown indices change
        /// nothing.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: PlayerMaxHp = (int)value; break;
                case 2: PlayerMaxPower = (int)value; break;
                case 3: PlayerHpNaturalHealing = (int)value; break;
                case 4: PlayerHpAlertThreshold = (int)value; break;
                case 5: PlayerSatietyAlertThreshold = (int)value; break;
                case 6: PlayerSatietyIncreaseValueByPotion = (int)value; break;
                case 7: PlayerAttackHitProbability = (int)value; break;
                case 8: PlayerArrowHitProbability = (int)value; break;
                case 9: PlayerItemHitProbability = (int)value; break;
                case 10: TrapArrowHitProbability = (int)value; break;
                case 11: DeepSleepWakeUpProbability = (int)value; break;
                case 12: EquipmentCorrectionValueLowerLimit = (int)value; break;
                case 13: IncreaseUpperLimit = (int)value; break;
                case 14: EnemyArrowItemId = (int)value; break;
                case 15: BreadItemMasterId = (int)value; break;
                case 16: RottenFoodItemMasterId = (int)value; break;
                case 17: SalvageProductMasterId = (int)value; break;
                case 18: FloorReplayTurns = (int)value; break;
                case 19: HistoryMaxCount = (int)value; break;
                case 20: ScoreRankingMaxCount = (int)value; break;
                case 21: ProtectionMaxCount = (int)value; break;
                case 22: TutorialCharacterMasterId = (int)value; break;
                case 23: ActionLimitInfos = (ActionLimitInfo[])value; break;
                case 24: GuardianEvents = (GuardianEvent[])value; break;
            }
        }

        /// <summary>
        /// Writes only the 23 int columns. SetNumber with index 23 or 24 is ignored, so the arrays
        /// can be set only through Set or the constructor.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: PlayerMaxHp = (int)value; break;
                case 2: PlayerMaxPower = (int)value; break;
                case 3: PlayerHpNaturalHealing = (int)value; break;
                case 4: PlayerHpAlertThreshold = (int)value; break;
                case 5: PlayerSatietyAlertThreshold = (int)value; break;
                case 6: PlayerSatietyIncreaseValueByPotion = (int)value; break;
                case 7: PlayerAttackHitProbability = (int)value; break;
                case 8: PlayerArrowHitProbability = (int)value; break;
                case 9: PlayerItemHitProbability = (int)value; break;
                case 10: TrapArrowHitProbability = (int)value; break;
                case 11: DeepSleepWakeUpProbability = (int)value; break;
                case 12: EquipmentCorrectionValueLowerLimit = (int)value; break;
                case 13: IncreaseUpperLimit = (int)value; break;
                case 14: EnemyArrowItemId = (int)value; break;
                case 15: BreadItemMasterId = (int)value; break;
                case 16: RottenFoodItemMasterId = (int)value; break;
                case 17: SalvageProductMasterId = (int)value; break;
                case 18: FloorReplayTurns = (int)value; break;
                case 19: HistoryMaxCount = (int)value; break;
                case 20: ScoreRankingMaxCount = (int)value; break;
                case 21: ProtectionMaxCount = (int)value; break;
                case 22: TutorialCharacterMasterId = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// This class lists IDependent again, so for interface calls this implementation replaces
        /// the base one and must assign _masters itself. The same repository is then passed to each
        /// non-null array through the SetRepository extension.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // The null checks are needed because both arrays are null when the constructor's
            // defaults are used.
            if (ActionLimitInfos != null) ActionLimitInfos.SetRepository(repository);
            if (GuardianEvents != null) GuardianEvents.SetRepository(repository);
        }

        /// <summary>
        /// Resolved on every access, not cached. Calling it before SetRepository throws
        /// NullReferenceException because _masters is still null.
        /// </summary>
        public ItemMaster BreadItemMaster => MasterRepository.GetItem(BreadItemMasterId);

        /// <summary>
        /// Same lookup as BreadItemMaster, keyed by RottenFoodItemMasterId.
        /// </summary>
        public ItemMaster RottenFoodItemMaster => MasterRepository.GetItem(RottenFoodItemMasterId);

        /// <summary>
        /// Uses GetProduct rather than GetItem, so SalvageProductMasterId must name a product
        /// record.
        /// </summary>
        public ProductMaster SalvageProductMaster => MasterRepository.GetProduct(SalvageProductMasterId);
    }
}
