/*
 * Holds a flat record of 32 values: counters, flags, id arrays, item and record arrays, one
 * current-expedition object and one timestamp. A generic record layer reads and writes these
 * values by position rather than by property name. The static constructor registers a field table
 * that gives each property a snake_case name and an index from 0 to 31. Get and Set move boxed
 * values by those indices, while GetNumber and SetNumber cover only the 13 int, int?, bool and
 * bool? indices through the Number type. Once the record is filled, SetRepository hands a
 * MasterRepository to this object and passes it on to some of the nested values, so those values
 * must already be assigned when it runs.
 */
namespace BrateVo.DotRike {

    /// <summary>
    /// The three interfaces are implemented explicitly, so Get, Set, GetNumber, GetNumber's setter
    /// and SetRepository are reachable only through an interface reference and not on a plain
    /// SyncResult. The integer index used by every accessor is the one registered for that property
    /// in the static constructor.
    /// </summary>
    public class SyncResult : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository> {
        public int Gold { get; set; }
        public int ExpeditionTicket { get; set; }
        /// <summary>
        /// Like every array here, this is null unless it is assigned. Get returns null both for an
        /// unassigned array and for an unknown index, so a caller cannot tell those two cases
        /// apart.
        /// </summary>
        public global::Id[] EquippedItemIds { get; set; }
        /// <summary>
        /// BaggageItems and StorehouseItems are the two Item arrays that SetRepository passes the
        /// repository on to.
        /// </summary>
        public global::BrateVo.DotRike.Item[] BaggageItems { get; set; }
        public global::BrateVo.DotRike.Item[] StorehouseItems { get; set; }
        public global::Id[] PurchasedExtendStorehouseCapacityProductMasterIds { get; set; }
        /// <summary>
        /// This is nullable, so null is a distinct state from 0. It is still one of the numeric
        /// indices (6), handled by GetNumber and SetNumber through Number's int? conversions.
        /// </summary>
        public int? LatestSelectedCharacterId { get; set; }
        public global::Id[] UnlockedCharacterIds { get; set; }
        public bool IsDungeonSalvation { get; set; }
        public global::BrateVo.DotRike.ActionRecordDungeon[] DungeonRecords { get; set; }
        public global::BrateVo.DotRike.GalleryAchievement[] GalleryAchievements { get; set; }
        public global::BrateVo.DotRike.ActionRecordExpedition[] ExpeditionRecords { get; set; }
        /// <summary>
        /// This is a single object rather than an array. It is null by default, and SetRepository
        /// skips it while it is null.
        /// </summary>
        public global::BrateVo.DotRike.CurrentExpedition CurrentExpedition { get; set; }
        public global::BrateVo.DotRike.ExpeditionCompleteInstantlyLog ExpeditionCompleteInstantlyLog { get; set; }
        public int ExpeditionNetworkFailedCount { get; set; }
        public int ExpeditionValidationSuccessCount { get; set; }
        public global::BrateVo.DotRike.ReadDrama[] ReadDramas { get; set; }
        public global::BrateVo.DotRike.ReadTips[] ReadTips { get; set; }
        public bool IsOpeningRead { get; set; }
        public bool IsEndingRead { get; set; }
        public bool IsAchievedTimeAttack { get; set; }
        public global::Id[] PurchasedShopMasterIds { get; set; }
        public global::Id[] ShopLineupIds { get; set; }
        public global::Id[] DungeonLineupIds { get; set; }
        public bool IsAcquiredBread { get; set; }
        public bool IsHideAdBanner { get; set; }
        public global::Id[] OpenedDungeonRewardGiftIds { get; set; }
        public global::Id[] OpenedOneTimeGiftIds { get; set; }
        public global::Id[] OpenedGalleryGiftIds { get; set; }
        /// <summary>
        /// This is the only DateTimeOffset in the record. Its registry flag is false and it has no
        /// case in the number accessors, so it moves only as a boxed value through Get and Set. It
        /// defaults to default(DateTimeOffset), which is DateTimeOffset.MinValue.
        /// </summary>
        public global::System.DateTimeOffset OpenedDailyGiftDateTime { get; set; }
        public int TotalDungeonPlayTimeSeconds { get; set; }
        /// <summary>
        /// This is a nullable bool at the last index, 31. It is handled by the number accessors
        /// alongside the plain bools.
        /// </summary>
        public bool? IsAcquiredTrophy { get; set; }

        /// <summary>
        /// Every parameter is optional, so the registered factory's new SyncResult() produces
        /// zeros, false, nulls and DateTimeOffset.MinValue. Arrays and objects are stored by
        /// reference, not copied, so later edits to a passed-in array show up in this record.
        /// </summary>
        public SyncResult(int gold = 0, int expeditionTicket = 0, global::Id[] equippedItemIds = null, global::BrateVo.DotRike.Item[] baggageItems = null, global::BrateVo.DotRike.Item[] storehouseItems = null, global::Id[] purchasedExtendStorehouseCapacityProductMasterIds = null, int? latestSelectedCharacterId = null, global::Id[] unlockedCharacterIds = null, bool isDungeonSalvation = false, global::BrateVo.DotRike.ActionRecordDungeon[] dungeonRecords = null, global::BrateVo.DotRike.GalleryAchievement[] galleryAchievements = null, global::BrateVo.DotRike.ActionRecordExpedition[] expeditionRecords = null, global::BrateVo.DotRike.CurrentExpedition currentExpedition = null, global::BrateVo.DotRike.ExpeditionCompleteInstantlyLog expeditionCompleteInstantlyLog = null, int expeditionNetworkFailedCount = 0, int expeditionValidationSuccessCount = 0, global::BrateVo.DotRike.ReadDrama[] readDramas = null, global::BrateVo.DotRike.ReadTips[] readTips = null, bool isOpeningRead = false, bool isEndingRead = false, bool isAchievedTimeAttack = false, global::Id[] purchasedShopMasterIds = null, global::Id[] shopLineupIds = null, global::Id[] dungeonLineupIds = null, bool isAcquiredBread = false, bool isHideAdBanner = false, global::Id[] openedDungeonRewardGiftIds = null, global::Id[] openedOneTimeGiftIds = null, global::Id[] openedGalleryGiftIds = null, global::System.DateTimeOffset openedDailyGiftDateTime = default(global::System.DateTimeOffset), int totalDungeonPlayTimeSeconds = 0, bool? isAcquiredTrophy = null) {
            this.Gold = gold;
            this.ExpeditionTicket = expeditionTicket;
            this.EquippedItemIds = equippedItemIds;
            this.BaggageItems = baggageItems;
            this.StorehouseItems = storehouseItems;
            this.PurchasedExtendStorehouseCapacityProductMasterIds = purchasedExtendStorehouseCapacityProductMasterIds;
            this.LatestSelectedCharacterId = latestSelectedCharacterId;
            this.UnlockedCharacterIds = unlockedCharacterIds;
            this.IsDungeonSalvation = isDungeonSalvation;
            this.DungeonRecords = dungeonRecords;
            this.GalleryAchievements = galleryAchievements;
            this.ExpeditionRecords = expeditionRecords;
            this.CurrentExpedition = currentExpedition;
            this.ExpeditionCompleteInstantlyLog = expeditionCompleteInstantlyLog;
            this.ExpeditionNetworkFailedCount = expeditionNetworkFailedCount;
            this.ExpeditionValidationSuccessCount = expeditionValidationSuccessCount;
            this.ReadDramas = readDramas;
            this.ReadTips = readTips;
            this.IsOpeningRead = isOpeningRead;
            this.IsEndingRead = isEndingRead;
            this.IsAchievedTimeAttack = isAchievedTimeAttack;
            this.PurchasedShopMasterIds = purchasedShopMasterIds;
            this.ShopLineupIds = shopLineupIds;
            this.DungeonLineupIds = dungeonLineupIds;
            this.IsAcquiredBread = isAcquiredBread;
            this.IsHideAdBanner = isHideAdBanner;
            this.OpenedDungeonRewardGiftIds = openedDungeonRewardGiftIds;
            this.OpenedOneTimeGiftIds = openedOneTimeGiftIds;
            this.OpenedGalleryGiftIds = openedGalleryGiftIds;
            this.OpenedDailyGiftDateTime = openedDailyGiftDateTime;
            this.TotalDungeonPlayTimeSeconds = totalDungeonPlayTimeSeconds;
            this.IsAcquiredTrophy = isAcquiredTrophy;
        }
        
        /// <summary>
        /// The runtime runs this once, before the type's first instance is created or its first
        /// static member is used. That way the field table is registered before any instance is
        /// built.
        /// </summary>
        static SyncResult() {
            // Each RecordFieldInfo entry's index must match the case with the same number in Get
            // and Set; for example, "gold" at 0 matches case 0, which is Gold. The last flag is
            // true for exactly the 13 indices that GetNumber and SetNumber handle, and false for
            // the arrays, objects and the DateTimeOffset. A new property needs an entry here, Get
            // and Set cases with the same index, and number cases too if its flag is true.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(SyncResult), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(SyncResult), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "gold", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "expedition_ticket", 1, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "equipped_item_ids", 2, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.Item[]), "baggage_items", 3, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.Item[]), "storehouse_items", 4, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "purchased_extend_storehouse_capacity_product_master_ids", 5, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int?), "latest_selected_character_id", 6, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "unlocked_character_ids", 7, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "is_dungeon_salvation", 8, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.ActionRecordDungeon[]), "dungeon_records", 9, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.GalleryAchievement[]), "gallery_achievements", 10, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.ActionRecordExpedition[]), "expedition_records", 11, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.CurrentExpedition), "current_expedition", 12, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.ExpeditionCompleteInstantlyLog), "expedition_complete_instantly_log", 13, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "expedition_network_failed_count", 14, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "expedition_validation_success_count", 15, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.ReadDrama[]), "read_dramas", 16, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.ReadTips[]), "read_tips", 17, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "is_opening_read", 18, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "is_ending_read", 19, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "is_achieved_time_attack", 20, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "purchased_shop_master_ids", 21, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "shop_lineup_ids", 22, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "dungeon_lineup_ids", 23, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "is_acquired_bread", 24, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "is_hide_ad_banner", 25, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "opened_dungeon_reward_gift_ids", 26, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "opened_one_time_gift_ids", 27, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::Id[]), "opened_gallery_gift_ids", 28, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.DateTimeOffset), "opened_daily_gift_date_time", 29, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "total_dungeon_play_time_seconds", 30, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool?), "is_acquired_trophy", 31, true) }, 1386060803, new global::System.Func<object>(() => new SyncResult()), null));
        }
        /// <summary>
        /// Returns the property at the index as an object, so int and bool values are boxed on each
        /// call. An index outside 0 to 31 falls through to null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            switch (index) {
            case 0:
                return this.Gold;
            case 1:
                return this.ExpeditionTicket;
            case 2:
                return this.EquippedItemIds;
            case 3:
                return this.BaggageItems;
            case 4:
                return this.StorehouseItems;
            case 5:
                return this.PurchasedExtendStorehouseCapacityProductMasterIds;
            case 6:
                return this.LatestSelectedCharacterId;
            case 7:
                return this.UnlockedCharacterIds;
            case 8:
                return this.IsDungeonSalvation;
            case 9:
                return this.DungeonRecords;
            case 10:
                return this.GalleryAchievements;
            case 11:
                return this.ExpeditionRecords;
            case 12:
                return this.CurrentExpedition;
            case 13:
                return this.ExpeditionCompleteInstantlyLog;
            case 14:
                return this.ExpeditionNetworkFailedCount;
            case 15:
                return this.ExpeditionValidationSuccessCount;
            case 16:
                return this.ReadDramas;
            case 17:
                return this.ReadTips;
            case 18:
                return this.IsOpeningRead;
            case 19:
                return this.IsEndingRead;
            case 20:
                return this.IsAchievedTimeAttack;
            case 21:
                return this.PurchasedShopMasterIds;
            case 22:
                return this.ShopLineupIds;
            case 23:
                return this.DungeonLineupIds;
            case 24:
                return this.IsAcquiredBread;
            case 25:
                return this.IsHideAdBanner;
            case 26:
                return this.OpenedDungeonRewardGiftIds;
            case 27:
                return this.OpenedOneTimeGiftIds;
            case 28:
                return this.OpenedGalleryGiftIds;
            case 29:
                return this.OpenedDailyGiftDateTime;
            case 30:
                return this.TotalDungeonPlayTimeSeconds;
            case 31:
                return this.IsAcquiredTrophy;
            }
            return null;
        }
        /// <summary>
        /// Only the 13 numeric indices have a case here. Any other index, such as 2 (an Id array)
        /// or 29 (the DateTimeOffset), returns default(Number). The cast applies Number's explicit
        /// conversion for the property's type, including int? at 6 and bool? at 31.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
            case 0:
                return (GeneratedCommon.Serialization.Number)this.Gold;
            case 1:
                return (GeneratedCommon.Serialization.Number)this.ExpeditionTicket;
            case 6:
                return (GeneratedCommon.Serialization.Number)this.LatestSelectedCharacterId;
            case 8:
                return (GeneratedCommon.Serialization.Number)this.IsDungeonSalvation;
            case 14:
                return (GeneratedCommon.Serialization.Number)this.ExpeditionNetworkFailedCount;
            case 15:
                return (GeneratedCommon.Serialization.Number)this.ExpeditionValidationSuccessCount;
            case 18:
                return (GeneratedCommon.Serialization.Number)this.IsOpeningRead;
            case 19:
                return (GeneratedCommon.Serialization.Number)this.IsEndingRead;
            case 20:
                return (GeneratedCommon.Serialization.Number)this.IsAchievedTimeAttack;
            case 24:
                return (GeneratedCommon.Serialization.Number)this.IsAcquiredBread;
            case 25:
                return (GeneratedCommon.Serialization.Number)this.IsHideAdBanner;
            case 30:
                return (GeneratedCommon.Serialization.Number)this.TotalDungeonPlayTimeSeconds;
            case 31:
                return (GeneratedCommon.Serialization.Number)this.IsAcquiredTrophy;
            }
            return default(GeneratedCommon.Serialization.Number);
        }
        /// <summary>
        /// The casts unbox, which needs the exact boxed type. A boxed long passed for index 0
        /// throws InvalidCastException, and null for a plain int or bool index throws
        /// NullReferenceException. Null is accepted for the array, object and nullable indices, and
        /// an unknown index is ignored without error.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0:
                this.Gold = (global::System.Int32)value;
                break;
            case 1:
                this.ExpeditionTicket = (global::System.Int32)value;
                break;
            case 2:
                this.EquippedItemIds = (global::Id[])value;
                break;
            case 3:
                this.BaggageItems = (global::BrateVo.DotRike.Item[])value;
                break;
            case 4:
                this.StorehouseItems = (global::BrateVo.DotRike.Item[])value;
                break;
            case 5:
                this.PurchasedExtendStorehouseCapacityProductMasterIds = (global::Id[])value;
                break;
            case 6:
                // An int? cast accepts either null or a boxed int, so this index can be cleared
                // back to no value.
                this.LatestSelectedCharacterId = (global::System.Int32?)value;
                break;
            case 7:
                this.UnlockedCharacterIds = (global::Id[])value;
                break;
            case 8:
                this.IsDungeonSalvation = (global::System.Boolean)value;
                break;
            case 9:
                this.DungeonRecords = (global::BrateVo.DotRike.ActionRecordDungeon[])value;
                break;
            case 10:
                this.GalleryAchievements = (global::BrateVo.DotRike.GalleryAchievement[])value;
                break;
            case 11:
                this.ExpeditionRecords = (global::BrateVo.DotRike.ActionRecordExpedition[])value;
                break;
            case 12:
                this.CurrentExpedition = (global::BrateVo.DotRike.CurrentExpedition)value;
                break;
            case 13:
                this.ExpeditionCompleteInstantlyLog = (global::BrateVo.DotRike.ExpeditionCompleteInstantlyLog)value;
                break;
            case 14:
                this.ExpeditionNetworkFailedCount = (global::System.Int32)value;
                break;
            case 15:
                this.ExpeditionValidationSuccessCount = (global::System.Int32)value;
                break;
            case 16:
                this.ReadDramas = (global::BrateVo.DotRike.ReadDrama[])value;
                break;
            case 17:
                this.ReadTips = (global::BrateVo.DotRike.ReadTips[])value;
                break;
            case 18:
                this.IsOpeningRead = (global::System.Boolean)value;
                break;
            case 19:
                this.IsEndingRead = (global::System.Boolean)value;
                break;
            case 20:
                this.IsAchievedTimeAttack = (global::System.Boolean)value;
                break;
            case 21:
                this.PurchasedShopMasterIds = (global::Id[])value;
                break;
            case 22:
                this.ShopLineupIds = (global::Id[])value;
                break;
            case 23:
                this.DungeonLineupIds = (global::Id[])value;
                break;
            case 24:
                this.IsAcquiredBread = (global::System.Boolean)value;
                break;
            case 25:
                this.IsHideAdBanner = (global::System.Boolean)value;
                break;
            case 26:
                this.OpenedDungeonRewardGiftIds = (global::Id[])value;
                break;
            case 27:
                this.OpenedOneTimeGiftIds = (global::Id[])value;
                break;
            case 28:
                this.OpenedGalleryGiftIds = (global::Id[])value;
                break;
            case 29:
                // This needs a boxed DateTimeOffset exactly. A boxed DateTime throws
                // InvalidCastException here even though the two types convert implicitly when
                // unboxing is not involved.
                this.OpenedDailyGiftDateTime = (global::System.DateTimeOffset)value;
                break;
            case 30:
                this.TotalDungeonPlayTimeSeconds = (global::System.Int32)value;
                break;
            case 31:
                this.IsAcquiredTrophy = (global::System.Boolean?)value;
                break;
            }
        }
        /// <summary>
        /// The cases mirror GetNumber's 13 indices, converting Number back to each property's type.
        /// Any other index, for example an array index, leaves the record unchanged.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            case 0:
                this.Gold = (global::System.Int32)value;
                break;
            case 1:
                this.ExpeditionTicket = (global::System.Int32)value;
                break;
            case 6:
                this.LatestSelectedCharacterId = (global::System.Int32?)value;
                break;
            case 8:
                this.IsDungeonSalvation = (global::System.Boolean)value;
                break;
            case 14:
                this.ExpeditionNetworkFailedCount = (global::System.Int32)value;
                break;
            case 15:
                this.ExpeditionValidationSuccessCount = (global::System.Int32)value;
                break;
            case 18:
                this.IsOpeningRead = (global::System.Boolean)value;
                break;
            case 19:
                this.IsEndingRead = (global::System.Boolean)value;
                break;
            case 20:
                this.IsAchievedTimeAttack = (global::System.Boolean)value;
                break;
            case 24:
                this.IsAcquiredBread = (global::System.Boolean)value;
                break;
            case 25:
                this.IsHideAdBanner = (global::System.Boolean)value;
                break;
            case 30:
                this.TotalDungeonPlayTimeSeconds = (global::System.Int32)value;
                break;
            case 31:
                this.IsAcquiredTrophy = (global::System.Boolean?)value;
                break;
            }
        }
        /// <summary>
        /// This stays null until SetRepository is called.
        /// </summary>
        protected global::BrateVo.DotRike.MasterRepository _masters;
        private global::BrateVo.DotRike.MasterRepository MasterRepository => this._masters;
        /// <summary>
        /// This stores the repository and then passes it on to the item arrays, the gallery
        /// achievements and the current expedition, in that order. It works on whatever those
        /// properties hold at the time of the call. An array or object assigned afterwards through
        /// Set or a setter gets no repository until this is called again. DungeonRecords,
        /// ExpeditionRecords, ReadDramas, ReadTips and ExpeditionCompleteInstantlyLog are not
        /// passed the repository here.
        /// </summary>
        void GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository) {
            this._masters = repository;
            // The null checks are needed because each of these properties defaults to null. A
            // record built by the factory without these values would otherwise hand null to the
            // extension method.
            if (!(this.BaggageItems == null)) GeneratedCommon.Dependency.DependentExtensions.SetRepository<global::BrateVo.DotRike.Item, global::BrateVo.DotRike.MasterRepository>(this.BaggageItems, repository);
            if (!(this.StorehouseItems == null)) GeneratedCommon.Dependency.DependentExtensions.SetRepository<global::BrateVo.DotRike.Item, global::BrateVo.DotRike.MasterRepository>(this.StorehouseItems, repository);
            if (!(this.GalleryAchievements == null)) GeneratedCommon.Dependency.DependentExtensions.SetRepository<global::BrateVo.DotRike.GalleryAchievement, global::BrateVo.DotRike.MasterRepository>(this.GalleryAchievements, repository);
            // This uses the single-object overload of SetRepository, unlike the array overload
            // used on the three lines above.
            if (!(this.CurrentExpedition == null)) GeneratedCommon.Dependency.DependentExtensions.SetRepository<global::BrateVo.DotRike.MasterRepository>(CurrentExpedition, repository);
        }
    }
}
