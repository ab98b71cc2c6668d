/*
 * Captures the full state of a dungeon run in progress as one indexed record: random state and
 * seed, turn and time counters, minimap, item id counters, and nested item, trap, tips, player and
 * enemy records. The static constructor registers 24 fields at indexes 0 to 23. Get and Set reach
 * every index, while GetNumber and SetNumber reach only the 14 indexes flagged true, which are the
 * Int32, Boolean and Int32? fields. SetRepository stores the repository and pushes it into three
 * of the nested records, so it must be called after those records are assigned.
 */
using System;
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	public class DungeonInterruptionData : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
	{
		/// <summary>
		/// Filled only by SetRepository; the constructor and the registered factory leave it null.
		/// </summary>
		protected MasterRepository _masters;

		public Int32 Version { get; set; }
		public Int32 DungeonId { get; set; }
		/// <summary>
		/// Kept as raw bytes, so it travels only through the boxed accessors; GetNumber(2) returns
		/// the default Number.
		/// </summary>
		public byte[] GameLogicRandomState { get; set; }
		public Int32 FloorGenerationRandomSeed { get; set; }
		public Int32 DungeonTurnCount { get; set; }
		public Int32 FloorTurnCount { get; set; }
		public Int32 FloorNumber { get; set; }
		public Int32 ElapsedTime { get; set; }
		public Int32[] LapRecordsSeconds { get; set; }
		public Boolean IsStartFromCheckpoint { get; set; }
		/// <summary>
		/// Like EnemyCrystalDropCountdownCounter, this is nullable: Get boxes a missing value as
		/// null, and Set accepts null through the (Int32?) cast without throwing.
		/// </summary>
		public Int32? EnemyHouseRoomNo { get; set; }
		public Boolean EnemyHouseVisited { get; set; }
		public Int32[] Minimap { get; set; }
		public Int32 InitialItemIdCounter { get; set; }
		public Int32 ItemIdCounter { get; set; }
		public ItemInterruptionData[] ItemInterruptionDataArray { get; set; }
		public TrapInterruptionData[] TrapInterruptionDataArray { get; set; }
		public TipsInterruptionData[] TipsInterruptionDataArray { get; set; }
		public Int32 PlayerCharacterMasterId { get; set; }
		public PlayerInterruptionData PlayerInterruptionData { get; set; }
		public EnemyInterruptionData[] EnemyInterruptionDataArray { get; set; }
		public Int32[] EnemyAchievements { get; set; }
		public Int32[] ItemAchievements { get; set; }
		public Int32? EnemyCrystalDropCountdownCounter { get; set; }
		/// <summary>
		/// Every parameter is optional so the registered factory can call it with none, leaving
		/// integers at 0, flags false and all arrays and nested records null until Set fills them.
		/// </summary>
		public DungeonInterruptionData(Int32 version = 0, Int32 dungeonId = 0, byte[] gameLogicRandomState = null, Int32 floorGenerationRandomSeed = 0, Int32 dungeonTurnCount = 0, Int32 floorTurnCount = 0, Int32 floorNumber = 0, Int32 elapsedTime = 0, Int32[] lapRecordsSeconds = null, Boolean isStartFromCheckpoint = false, Int32? enemyHouseRoomNo = null, Boolean enemyHouseVisited = false, Int32[] minimap = null, Int32 initialItemIdCounter = 0, Int32 itemIdCounter = 0, ItemInterruptionData[] itemInterruptionDataArray = null, TrapInterruptionData[] trapInterruptionDataArray = null, TipsInterruptionData[] tipsInterruptionDataArray = null, Int32 playerCharacterMasterId = 0, PlayerInterruptionData playerInterruptionData = null, EnemyInterruptionData[] enemyInterruptionDataArray = null, Int32[] enemyAchievements = null, Int32[] itemAchievements = null, Int32? enemyCrystalDropCountdownCounter = null)
		{
			this.Version = version;
			this.DungeonId = dungeonId;
			this.GameLogicRandomState = gameLogicRandomState;
			this.FloorGenerationRandomSeed = floorGenerationRandomSeed;
			this.DungeonTurnCount = dungeonTurnCount;
			this.FloorTurnCount = floorTurnCount;
			this.FloorNumber = floorNumber;
			this.ElapsedTime = elapsedTime;
			// Arrays are stored by reference without copying or checking, so a null or empty array
			// is kept exactly as given.
			this.LapRecordsSeconds = lapRecordsSeconds;
			this.IsStartFromCheckpoint = isStartFromCheckpoint;
			this.EnemyHouseRoomNo = enemyHouseRoomNo;
			this.EnemyHouseVisited = enemyHouseVisited;
			this.Minimap = minimap;
			this.InitialItemIdCounter = initialItemIdCounter;
			this.ItemIdCounter = itemIdCounter;
			this.ItemInterruptionDataArray = itemInterruptionDataArray;
			this.TrapInterruptionDataArray = trapInterruptionDataArray;
			this.TipsInterruptionDataArray = tipsInterruptionDataArray;
			this.PlayerCharacterMasterId = playerCharacterMasterId;
			this.PlayerInterruptionData = playerInterruptionData;
			this.EnemyInterruptionDataArray = enemyInterruptionDataArray;
			this.EnemyAchievements = enemyAchievements;
			this.ItemAchievements = itemAchievements;
			this.EnemyCrystalDropCountdownCounter = enemyCrystalDropCountdownCounter;
		}
		static DungeonInterruptionData()
		{
			// Field names, types and indexes here form the schema; each entry's index must equal
			// the case label used for the same property in Get, Set, GetNumber and SetNumber, or
			// values land in the wrong property. The fourth argument is true for exactly the
			// indexes that the numeric accessors handle.
			TypeRepository.Register(typeof(DungeonInterruptionData), new GeneratedCommon.Reflection.ComplexTypeInfo(
				typeof(DungeonInterruptionData), 
				new GeneratedCommon.Reflection.RecordFieldInfo[]{
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "version", 0, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "dungeon_id", 1, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(byte[]), "game_logic_random_state", 2, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "floor_generation_random_seed", 3, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "dungeon_turn_count", 4, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "floor_turn_count", 5, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "floor_number", 6, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "elapsed_time", 7, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32[]), "lap_records_seconds", 8, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Boolean), "is_start_from_checkpoint", 9, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32?), "enemy_house_room_no", 10, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Boolean), "enemy_house_visited", 11, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32[]), "minimap", 12, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "initial_item_id_counter", 13, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "item_id_counter", 14, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(ItemInterruptionData[]), "item_interruption_data_array", 15, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(TrapInterruptionData[]), "trap_interruption_data_array", 16, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(TipsInterruptionData[]), "tips_interruption_data_array", 17, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "player_character_master_id", 18, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(PlayerInterruptionData), "player_interruption_data", 19, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(EnemyInterruptionData[]), "enemy_interruption_data_array", 20, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32[]), "enemy_achievements", 21, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32[]), "item_achievements", 22, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32?), "enemy_crystal_drop_countdown_counter", 23, true),
				}, 
				-220502161, 
				() => new DungeonInterruptionData(), 
				null));
		}
		
		/// <summary>
		/// Value-type properties are boxed, so each call for a numeric index allocates; arrays and
		/// nested records are returned as the live objects, not copies.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0:
					return this.Version;
				case 1:
					return this.DungeonId;
				case 2:
					return this.GameLogicRandomState;
				case 3:
					return this.FloorGenerationRandomSeed;
				case 4:
					return this.DungeonTurnCount;
				case 5:
					return this.FloorTurnCount;
				case 6:
					return this.FloorNumber;
				case 7:
					return this.ElapsedTime;
				case 8:
					return this.LapRecordsSeconds;
				case 9:
					return this.IsStartFromCheckpoint;
				case 10:
					return this.EnemyHouseRoomNo;
				case 11:
					return this.EnemyHouseVisited;
				case 12:
					return this.Minimap;
				case 13:
					return this.InitialItemIdCounter;
				case 14:
					return this.ItemIdCounter;
				case 15:
					return this.ItemInterruptionDataArray;
				case 16:
					return this.TrapInterruptionDataArray;
				case 17:
					return this.TipsInterruptionDataArray;
				case 18:
					return this.PlayerCharacterMasterId;
				case 19:
					return this.PlayerInterruptionData;
				case 20:
					return this.EnemyInterruptionDataArray;
				case 21:
					return this.EnemyAchievements;
				case 22:
					return this.ItemAchievements;
				case 23:
					return this.EnemyCrystalDropCountdownCounter;
			}
			// Any index outside 0 to 23 gives null, indistinguishable from an unset array or
			// record.
			return null;
		}
		
		/// <summary>
		/// Indexes 2, 8, 12, 15 to 17 and 19 to 22 hold arrays or records and are left out here;
		/// asking for them gives the default Number, as does any index outside 0 to 23.
		/// </summary>
		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0:
					return this.Version;
				case 1:
					return this.DungeonId;
				case 3:
					return this.FloorGenerationRandomSeed;
				case 4:
					return this.DungeonTurnCount;
				case 5:
					return this.FloorTurnCount;
				case 6:
					return this.FloorNumber;
				case 7:
					return this.ElapsedTime;
				case 9:
					// Booleans and the nullable room number are converted to Number implicitly;
					// for index 10 the Number is built from a possibly null Int32?, which is how a
					// missing room number is carried.
					return this.IsStartFromCheckpoint;
				case 10:
					return this.EnemyHouseRoomNo;
				case 11:
					return this.EnemyHouseVisited;
				case 13:
					return this.InitialItemIdCounter;
				case 14:
					return this.ItemIdCounter;
				case 18:
					return this.PlayerCharacterMasterId;
				case 23:
					return this.EnemyCrystalDropCountdownCounter;
			}
			return default(GeneratedCommon.Serialization.Number);
		}

		/// <summary>
		/// Casts each boxed value to the property's exact type. For example, Set(0, null) throws a
		/// NullReferenceException while unboxing, Set(10, null) stores null, and a boxed long at
		/// index 4 throws an InvalidCastException. Unknown indexes are ignored without error.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					this.Version = (Int32)value;
					break;
				case 1:
					this.DungeonId = (Int32)value;
					break;
				case 2:
					// Stores the caller's byte array itself, so later changes to that array show
					// through GameLogicRandomState.
					this.GameLogicRandomState = (byte[])value;
					break;
				case 3:
					this.FloorGenerationRandomSeed = (Int32)value;
					break;
				case 4:
					this.DungeonTurnCount = (Int32)value;
					break;
				case 5:
					this.FloorTurnCount = (Int32)value;
					break;
				case 6:
					this.FloorNumber = (Int32)value;
					break;
				case 7:
					this.ElapsedTime = (Int32)value;
					break;
				case 8:
					this.LapRecordsSeconds = (Int32[])value;
					break;
				case 9:
					this.IsStartFromCheckpoint = (Boolean)value;
					break;
				case 10:
					this.EnemyHouseRoomNo = (Int32?)value;
					break;
				case 11:
					this.EnemyHouseVisited = (Boolean)value;
					break;
				case 12:
					this.Minimap = (Int32[])value;
					break;
				case 13:
					this.InitialItemIdCounter = (Int32)value;
					break;
				case 14:
					this.ItemIdCounter = (Int32)value;
					break;
				case 15:
					this.ItemInterruptionDataArray = (ItemInterruptionData[])value;
					break;
				case 16:
					this.TrapInterruptionDataArray = (TrapInterruptionData[])value;
					break;
				case 17:
					this.TipsInterruptionDataArray = (TipsInterruptionData[])value;
					break;
				case 18:
					this.PlayerCharacterMasterId = (Int32)value;
					break;
				case 19:
					this.PlayerInterruptionData = (PlayerInterruptionData)value;
					break;
				case 20:
					this.EnemyInterruptionDataArray = (EnemyInterruptionData[])value;
					break;
				case 21:
					this.EnemyAchievements = (Int32[])value;
					break;
				case 22:
					this.ItemAchievements = (Int32[])value;
					break;
				case 23:
					this.EnemyCrystalDropCountdownCounter = (Int32?)value;
					break;
			}
		}
		
		/// <summary>
		/// Handles the same index set as GetNumber; any index it does not list, including the array
		/// and record fields, is ignored, so those values must come through Set.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0:
					this.Version = (Int32)value;
					break;
				case 1:
					this.DungeonId = (Int32)value;
					break;
				case 3:
					this.FloorGenerationRandomSeed = (Int32)value;
					break;
				case 4:
					this.DungeonTurnCount = (Int32)value;
					break;
				case 5:
					this.FloorTurnCount = (Int32)value;
					break;
				case 6:
					this.FloorNumber = (Int32)value;
					break;
				case 7:
					this.ElapsedTime = (Int32)value;
					break;
				case 9:
					this.IsStartFromCheckpoint = (Boolean)value;
					break;
				case 10:
					this.EnemyHouseRoomNo = (Int32?)value;
					break;
				case 11:
					this.EnemyHouseVisited = (Boolean)value;
					break;
				case 13:
					this.InitialItemIdCounter = (Int32)value;
					break;
				case 14:
					this.ItemIdCounter = (Int32)value;
					break;
				case 18:
					this.PlayerCharacterMasterId = (Int32)value;
					break;
				case 23:
					this.EnemyCrystalDropCountdownCounter = (Int32?)value;
					break;
			}
		}

        private MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Passes the repository down only to the item array, the player record and the enemy
        /// array; the trap and tips arrays are not passed it. Records assigned after this call do
        /// not receive the repository, so setting all fields first and calling this last leaves
        /// every reachable child with the same repository.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
			_masters = repository;
			// The null checks skip absent children; an empty array is still handed on.
			if (this.ItemInterruptionDataArray != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(this.ItemInterruptionDataArray, repository);
			if (this.PlayerInterruptionData != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(this.PlayerInterruptionData, repository);
			// Each enemy record receives the same repository instance as this record.
			if (this.EnemyInterruptionDataArray != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(this.EnemyInterruptionDataArray, repository);
        }
    }
}
