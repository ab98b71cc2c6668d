/*
 * Stores the settings of one floor: grid size, room count range, digging and water rates, a map
 * chip, a spotlight flag, and minimum and maximum counts for enemies, items and traps. It also
 * holds a second set of those counts with an MH prefix plus a probability, candidate enemy and
 * item id arrays, an optional fixed floor id and a memo. The 26 fields are exposed by index, 0 to
 * 25, to the serialization layer, which gets the layout from the TypeRepository registration in
 * the static constructor. After SetRepository supplies the master repository, ItemMaster and
 * FixedFloorMaster resolve ids into master records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// フロア設定 (広さ、部屋数、配置数、モンスターハウス、固定フロア)
    /// </summary>
    public class FloorSettingMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        public int Id { get; set; }
        public int FloorRowSize { get; set; }
        public int FloorColSize { get; set; }
        public int FloorRoomMinCount { get; set; }
        public int FloorRoomMaxCount { get; set; }
        public int DiggingRate { get; set; }
        public int WaterRate { get; set; }
        public int MapChipId { get; set; }
        /// <summary>
        /// IsSpotlight is the only bool field, yet it still goes through GetNumber and SetNumber at
        /// index 8, using Number's conversions to and from bool.
        /// </summary>
        public bool IsSpotlight { get; set; }
        public int PlaceEnemyMinCount { get; set; }
        public int PlaceEnemyMaxCount { get; set; }
        public int PlaceItemMinCount { get; set; }
        public int PlaceItemMaxCount { get; set; }
        public int PlaceTrapMinCount { get; set; }
        public int PlaceTrapMaxCount { get; set; }
        /// <summary>
        /// MHProbability starts a block whose six count fields, at indices 16 to 21, mirror the
        /// PlaceEnemy, PlaceItem and PlaceTrap Min/Max fields at indices 9 to 14. Each MH index is
        /// exactly 7 higher, so PlaceItemMaxCount at 12 pairs with MHPlaceItemMaxCount at 19.
        /// </summary>
        public int MHProbability { get; set; }
        public int MHPlaceEnemyMinCount { get; set; }
        public int MHPlaceEnemyMaxCount { get; set; }
        public int MHPlaceItemMinCount { get; set; }
        public int MHPlaceItemMaxCount { get; set; }
        public int MHPlaceTrapMinCount { get; set; }
        public int MHPlaceTrapMaxCount { get; set; }
        /// <summary>
        /// Both id arrays are held by reference exactly as given. Elements changed in the caller's
        /// array later are visible through these properties and through ItemMaster.
        /// </summary>
        public int[] EnemyMasterIds { get; set; }
        public int[] ItemMasterIds { get; set; }
        /// <summary>
        /// This is nullable and is passed to GetFixedFloor unchanged, null included.
        /// </summary>
        public int? FixedFloorId { get; set; }
        public string Memo { get; set; }

        /// <summary>
        /// Every parameter has a default, and the registered factory calls this constructor with
        /// none. That gives 0 for all ints, false for IsSpotlight, and null for both arrays,
        /// FixedFloorId and Memo.
        /// </summary>
        public FloorSettingMaster(int id = default(int), int floorRowSize = default(int), int floorColSize = default(int), int floorRoomMinCount = default(int), int floorRoomMaxCount = default(int), int diggingRate = default(int), int waterRate = default(int), int mapChipId = default(int), bool isSpotlight = default(bool), int placeEnemyMinCount = default(int), int placeEnemyMaxCount = default(int), int placeItemMinCount = default(int), int placeItemMaxCount = default(int), int placeTrapMinCount = default(int), int placeTrapMaxCount = default(int), int mHProbability = default(int), int mHPlaceEnemyMinCount = default(int), int mHPlaceEnemyMaxCount = default(int), int mHPlaceItemMinCount = default(int), int mHPlaceItemMaxCount = default(int), int mHPlaceTrapMinCount = default(int), int mHPlaceTrapMaxCount = default(int), int[] enemyMasterIds = default(int[]), int[] itemMasterIds = default(int[]), int? fixedFloorId = default(int?), string memo = default(string))
        {
            Id = id;
            FloorRowSize = floorRowSize;
            FloorColSize = floorColSize;
            FloorRoomMinCount = floorRoomMinCount;
            FloorRoomMaxCount = floorRoomMaxCount;
            DiggingRate = diggingRate;
            WaterRate = waterRate;
            MapChipId = mapChipId;
            IsSpotlight = isSpotlight;
            PlaceEnemyMinCount = placeEnemyMinCount;
            PlaceEnemyMaxCount = placeEnemyMaxCount;
            PlaceItemMinCount = placeItemMinCount;
            PlaceItemMaxCount = placeItemMaxCount;
            PlaceTrapMinCount = placeTrapMinCount;
            PlaceTrapMaxCount = placeTrapMaxCount;
            MHProbability = mHProbability;
            MHPlaceEnemyMinCount = mHPlaceEnemyMinCount;
            MHPlaceEnemyMaxCount = mHPlaceEnemyMaxCount;
            MHPlaceItemMinCount = mHPlaceItemMinCount;
            MHPlaceItemMaxCount = mHPlaceItemMaxCount;
            MHPlaceTrapMinCount = mHPlaceTrapMinCount;
            MHPlaceTrapMaxCount = mHPlaceTrapMaxCount;
            EnemyMasterIds = enemyMasterIds;
            ItemMasterIds = itemMasterIds;
            FixedFloorId = fixedFloorId;
            Memo = memo;
        }

        /// <summary>
        /// As a static constructor, this runs at the first creation of an instance or the first
        /// access to a static member, not at program start.
        /// </summary>
        static FloorSettingMaster()
        {
            // Fields 22, 23 and 25 (the two arrays and the memo) carry a false flag. Every other
            // field, including the nullable fixed_floor_id, is flagged true, which matches the
            // indices the Number accessors handle.
            TypeRepository.Register(typeof(FloorSettingMaster), new ComplexTypeInfo(typeof(FloorSettingMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "floor_row_size", 1, true), new RecordFieldInfo(typeof(int), "floor_col_size", 2, true), new RecordFieldInfo(typeof(int), "floor_room_min_count", 3, true), new RecordFieldInfo(typeof(int), "floor_room_max_count", 4, true), new RecordFieldInfo(typeof(int), "digging_rate", 5, true), new RecordFieldInfo(typeof(int), "water_rate", 6, true), new RecordFieldInfo(typeof(int), "map_chip_id", 7, true), new RecordFieldInfo(typeof(bool), "is_spotlight", 8, true), new RecordFieldInfo(typeof(int), "place_enemy_min_count", 9, true), new RecordFieldInfo(typeof(int), "place_enemy_max_count", 10, true), new RecordFieldInfo(typeof(int), "place_item_min_count", 11, true), new RecordFieldInfo(typeof(int), "place_item_max_count", 12, true), new RecordFieldInfo(typeof(int), "place_trap_min_count", 13, true), new RecordFieldInfo(typeof(int), "place_trap_max_count", 14, true), new RecordFieldInfo(typeof(int), "mh_probability", 15, true), new RecordFieldInfo(typeof(int), "mh_place_enemy_min_count", 16, true), new RecordFieldInfo(typeof(int), "mh_place_enemy_max_count", 17, true), new RecordFieldInfo(typeof(int), "mh_place_item_min_count", 18, true), new RecordFieldInfo(typeof(int), "mh_place_item_max_count", 19, true), new RecordFieldInfo(typeof(int), "mh_place_trap_min_count", 20, true), new RecordFieldInfo(typeof(int), "mh_place_trap_max_count", 21, true), new RecordFieldInfo(typeof(int[]), "enemy_master_ids", 22, false), new RecordFieldInfo(typeof(int[]), "item_master_ids", 23, false), new RecordFieldInfo(typeof(int?), "fixed_floor_id", 24, true), new RecordFieldInfo(typeof(string), "memo", 25, false) }, -902523978, () => new FloorSettingMaster()));
        }

        #region IRecordAccessor Impl

        /// <summary>
        /// Each property is returned boxed. An index outside 0 to 25 yields null, and so does a
        /// null array, a null FixedFloorId or a null Memo.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return FloorRowSize;
                case 2: return FloorColSize;
                case 3: return FloorRoomMinCount;
                case 4: return FloorRoomMaxCount;
                case 5: return DiggingRate;
                case 6: return WaterRate;
                case 7: return MapChipId;
                case 8: return IsSpotlight;
                case 9: return PlaceEnemyMinCount;
                case 10: return PlaceEnemyMaxCount;
                case 11: return PlaceItemMinCount;
                case 12: return PlaceItemMaxCount;
                case 13: return PlaceTrapMinCount;
                case 14: return PlaceTrapMaxCount;
                case 15: return MHProbability;
                case 16: return MHPlaceEnemyMinCount;
                case 17: return MHPlaceEnemyMaxCount;
                case 18: return MHPlaceItemMinCount;
                case 19: return MHPlaceItemMaxCount;
                case 20: return MHPlaceTrapMinCount;
                case 21: return MHPlaceTrapMaxCount;
                // Returns the array reference itself, not a copy.
                case 22: return EnemyMasterIds;
                case 23: return ItemMasterIds;
                case 24: return FixedFloorId;
                case 25: return Memo;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return FloorRowSize;
                case 2: return FloorColSize;
                case 3: return FloorRoomMinCount;
                case 4: return FloorRoomMaxCount;
                case 5: return DiggingRate;
                case 6: return WaterRate;
                case 7: return MapChipId;
                case 8: return IsSpotlight;
                case 9: return PlaceEnemyMinCount;
                case 10: return PlaceEnemyMaxCount;
                case 11: return PlaceItemMinCount;
                case 12: return PlaceItemMaxCount;
                case 13: return PlaceTrapMinCount;
                case 14: return PlaceTrapMaxCount;
                case 15: return MHProbability;
                case 16: return MHPlaceEnemyMinCount;
                case 17: return MHPlaceEnemyMaxCount;
                case 18: return MHPlaceItemMinCount;
                case 19: return MHPlaceItemMaxCount;
                case 20: return MHPlaceTrapMinCount;
                case 21: return MHPlaceTrapMaxCount;
                case 24: return FixedFloorId;
            }
            // Indices 22, 23 and 25 are skipped and fall through to here, as do unknown indices.
            return default(Number);
        }

        /// <summary>
        /// Each case unboxes to the exact property type, so a boxed long for an int field, or an
        /// int for IsSpotlight, throws InvalidCastException. Unknown indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: FloorRowSize = (int)value; break;
                case 2: FloorColSize = (int)value; break;
                case 3: FloorRoomMinCount = (int)value; break;
                case 4: FloorRoomMaxCount = (int)value; break;
                case 5: DiggingRate = (int)value; break;
                case 6: WaterRate = (int)value; break;
                case 7: MapChipId = (int)value; break;
                case 8: IsSpotlight = (bool)value; break;
                case 9: PlaceEnemyMinCount = (int)value; break;
                case 10: PlaceEnemyMaxCount = (int)value; break;
                case 11: PlaceItemMinCount = (int)value; break;
                case 12: PlaceItemMaxCount = (int)value; break;
                case 13: PlaceTrapMinCount = (int)value; break;
                case 14: PlaceTrapMaxCount = (int)value; break;
                case 15: MHProbability = (int)value; break;
                case 16: MHPlaceEnemyMinCount = (int)value; break;
                case 17: MHPlaceEnemyMaxCount = (int)value; break;
                case 18: MHPlaceItemMinCount = (int)value; break;
                case 19: MHPlaceItemMaxCount = (int)value; break;
                case 20: MHPlaceTrapMinCount = (int)value; break;
                case 21: MHPlaceTrapMaxCount = (int)value; break;
                // Accepts null, and stores the given array without copying it.
                case 22: EnemyMasterIds = (int[])value; break;
                case 23: ItemMasterIds = (int[])value; break;
                // Unboxing to int? accepts either null or a boxed int.
                case 24: FixedFloorId = (int?)value; break;
                case 25: Memo = (string)value; break;
            }
        }

        /// <summary>
        /// This handles the same index set as GetNumber. Calls for 22, 23 or 25 are ignored, so the
        /// arrays and the memo can only be written through Set.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: FloorRowSize = (int)value; break;
                case 2: FloorColSize = (int)value; break;
                case 3: FloorRoomMinCount = (int)value; break;
                case 4: FloorRoomMaxCount = (int)value; break;
                case 5: DiggingRate = (int)value; break;
                case 6: WaterRate = (int)value; break;
                case 7: MapChipId = (int)value; break;
                case 8: IsSpotlight = (bool)value; break;
                case 9: PlaceEnemyMinCount = (int)value; break;
                case 10: PlaceEnemyMaxCount = (int)value; break;
                case 11: PlaceItemMinCount = (int)value; break;
                case 12: PlaceItemMaxCount = (int)value; break;
                case 13: PlaceTrapMinCount = (int)value; break;
                case 14: PlaceTrapMaxCount = (int)value; break;
                case 15: MHProbability = (int)value; break;
                case 16: MHPlaceEnemyMinCount = (int)value; break;
                case 17: MHPlaceEnemyMaxCount = (int)value; break;
                case 18: MHPlaceItemMinCount = (int)value; break;
                case 19: MHPlaceItemMaxCount = (int)value; break;
                case 20: MHPlaceTrapMinCount = (int)value; break;
                case 21: MHPlaceTrapMaxCount = (int)value; break;
                case 24: FixedFloorId = (int?)value; break;
            }
        }
        #endregion

        /// <summary>
        /// The identity is built from the current Id on each access.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();

        /// <summary>
        /// Assigned only through SetRepository and null until then. FixedFloorMaster throws
        /// NullReferenceException if read before it is set. ItemMaster throws only once its
        /// sequence is enumerated, because the lambda reads this field at that point.
        /// </summary>
        private MasterRepository _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Returns null, not an empty sequence, when ItemMasterIds is null. Otherwise the sequence
        /// is lazy: GetItem runs once per element on each enumeration, in array order and keeping
        /// duplicates, so ids {3, 3, 5} give GetItem(3) twice and then GetItem(5). The array is
        /// captured when this property is read, so reassigning ItemMasterIds later does not affect
        /// a sequence already obtained.
        /// </summary>
        public IEnumerable<ItemMaster> ItemMaster => ItemMasterIds?.Select(x => _masters.GetItem(x));

        /// <summary>
        /// The fixed floor is resolved through GetFixedFloor on every read, passing FixedFloorId
        /// even when it is null.
        /// </summary>
        public FixedFloorMaster FixedFloorMaster => _masters.GetFixedFloor(FixedFloorId);
    }
}
