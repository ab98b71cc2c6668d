/*
 * Supplies the machinery half of DungeonResultData: an all-fields constructor and a static schema
 * that registers 16 fields with TypeRepository. It also gives positional and numeric field access
 * keyed by schema position, and hands a MasterRepository down to nested records. The IsTutorial
 * property in the other half reads _masters.Dungeon, so it needs SetRepository to have run. Schema
 * positions and the case labels of the four accessor switches must stay in step.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike {

	public partial class DungeonResultData :
		IRecordAccessor
	,	IRecordNumberAccessor
	,	IDependent<MasterRepository>	{
		/// <summary>
		/// Set only by SetRepository. IsTutorial dereferences it, so that property throws while
		/// this is still null.
		/// </summary>
		protected MasterRepository _masters;


		/// <summary>
		/// All parameters have defaults, so the factory's new DungeonResultData() is valid.
		/// ResultType then starts as GameClear, and every array and nested record starts as null.
		/// </summary>
		public DungeonResultData (int version = 0, DungeonResultType resultType = DungeonResultType.GameClear, int dungeonId = 0, int dungeonTurnCount = 0, int floorTurnCount = 0, int floorNumber = 0, int elapsedTime = 0, int[] lapRecordsSeconds = null, bool isStartFromCheckpoint = false, string resultOutlineMessage = null, Item[] usedItems = null, int playerCharacterMasterId = 0, PlayerInterruptionData playerInterruptionData = null, GalleryAchievement[] galleryAchievements = null, int initialItemIdCounter = 0, DungeonReplayData dungeonReplayData = null)
		{
			this.Version = version;
			this.ResultType = resultType;
			this.DungeonId = dungeonId;
			this.DungeonTurnCount = dungeonTurnCount;
			this.FloorTurnCount = floorTurnCount;
			this.FloorNumber = floorNumber;
			this.ElapsedTime = elapsedTime;
			this.LapRecordsSeconds = lapRecordsSeconds;
			this.IsStartFromCheckpoint = isStartFromCheckpoint;
			this.ResultOutlineMessage = resultOutlineMessage;
			this.UsedItems = usedItems;
			this.PlayerCharacterMasterId = playerCharacterMasterId;
			this.PlayerInterruptionData = playerInterruptionData;
			this.GalleryAchievements = galleryAchievements;
			this.InitialItemIdCounter = initialItemIdCounter;
			this.DungeonReplayData = dungeonReplayData;
		}


		/// <summary>
		/// Runs once before the type is first used. Positions run 0 to 15, and the same numbers
		/// appear as case labels in Get, Set, GetNumber and SetNumber.
		/// </summary>
		static DungeonResultData ()
		{
			var complexType = new ComplexTypeInfo (typeof (DungeonResultData),
				new RecordFieldInfo [] {
					new RecordFieldInfo (typeof (int), "version", 0, true),
					new RecordFieldInfo (typeof (DungeonResultType), "result_type", 1, true),
					new RecordFieldInfo (typeof (int), "dungeon_id", 2, true),
					new RecordFieldInfo (typeof (int), "dungeon_turn_count", 3, true),
					new RecordFieldInfo (typeof (int), "floor_turn_count", 4, true),
					new RecordFieldInfo (typeof (int), "floor_number", 5, true),
					new RecordFieldInfo (typeof (int), "elapsed_time", 6, true),
					new RecordFieldInfo (typeof (int[]), "lap_records_seconds", 7, false),
					new RecordFieldInfo (typeof (bool), "is_start_from_checkpoint", 8, true),
					new RecordFieldInfo (typeof (string), "result_outline_message", 9, false),
					new RecordFieldInfo (typeof (Item[]), "used_items", 10, false),
					new RecordFieldInfo (typeof (int), "player_character_master_id", 11, true),
					new RecordFieldInfo (typeof (PlayerInterruptionData), "player_interruption_data", 12, false),
					new RecordFieldInfo (typeof (GalleryAchievement[]), "gallery_achievements", 13, false),
					new RecordFieldInfo (typeof (int), "initial_item_id_counter", 14, true),
					new RecordFieldInfo (typeof (DungeonReplayData), "dungeon_replay_data", 15, false)
				},
				-1486904831,
				() => new DungeonResultData (),
				null
			);
			TypeRepository.Register (typeof (DungeonResultData), complexType);
		}


		#region IRecordAccessor 

		/// <summary>
		/// Boxes the field at a position. For example, Get(10) returns the UsedItems array
		/// reference itself, and a position outside 0 to 15 returns null.
		/// </summary>
		object IRecordAccessor.Get (int index)
		{
			switch (index) {
				case 0: return this.Version;
				case 1: return this.ResultType;
				case 2: return this.DungeonId;
				case 3: return this.DungeonTurnCount;
				case 4: return this.FloorTurnCount;
				case 5: return this.FloorNumber;
				case 6: return this.ElapsedTime;
				case 7: return this.LapRecordsSeconds;
				case 8: return this.IsStartFromCheckpoint;
				case 9: return this.ResultOutlineMessage;
				case 10: return this.UsedItems;
				case 11: return this.PlayerCharacterMasterId;
				case 12: return this.PlayerInterruptionData;
				case 13: return this.GalleryAchievements;
				case 14: return this.InitialItemIdCounter;
				case 15: return this.DungeonReplayData;
				default: return null;
			}
		}


		/// <summary>
		/// Only the int, bool and enum positions are numeric. Positions 7, 9, 10, 12, 13 and 15
		/// return default(Number), and ResultType is converted through int.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber (int index)
		{
			switch (index) {
				case 0: return (Number) this.Version;
				case 1: return (Number) (int) this.ResultType;
				case 2: return (Number) this.DungeonId;
				case 3: return (Number) this.DungeonTurnCount;
				case 4: return (Number) this.FloorTurnCount;
				case 5: return (Number) this.FloorNumber;
				case 6: return (Number) this.ElapsedTime;
				case 8: return (Number) this.IsStartFromCheckpoint;
				case 11: return (Number) this.PlayerCharacterMasterId;
				case 14: return (Number) this.InitialItemIdCounter;
				default: return default (Number);
			}
		}


		/// <summary>
		/// These are exact unboxing casts, so a value boxed as a different type throws
		/// InvalidCastException. Null for an int or bool position throws NullReferenceException,
		/// and positions outside 0 to 15 are ignored.
		/// </summary>
		void IRecordAccessor.Set (int index, object value)
		{
			switch (index) {
				case 0: this.Version = (int) value; break;
				case 1: this.ResultType = (DungeonResultType) value; break;
				case 2: this.DungeonId = (int) value; break;
				case 3: this.DungeonTurnCount = (int) value; break;
				case 4: this.FloorTurnCount = (int) value; break;
				case 5: this.FloorNumber = (int) value; break;
				case 6: this.ElapsedTime = (int) value; break;
				case 7: this.LapRecordsSeconds = (int[]) value; break;
				case 8: this.IsStartFromCheckpoint = (bool) value; break;
				case 9: this.ResultOutlineMessage = (string) value; break;
				case 10: this.UsedItems = (Item[]) value; break;
				case 11: this.PlayerCharacterMasterId = (int) value; break;
				case 12: this.PlayerInterruptionData = (PlayerInterruptionData) value; break;
				case 13: this.GalleryAchievements = (GalleryAchievement[]) value; break;
				case 14: this.InitialItemIdCounter = (int) value; break;
				case 15: this.DungeonReplayData = (DungeonReplayData) value; break;
			}
		}


		/// <summary>
		/// Writes only the positions GetNumber reads; every other position is skipped without
		/// error.
		/// </summary>
		void IRecordNumberAccessor.SetNumber (int index, Number value)
		{
			switch (index) {
				case 0: this.Version = (int) value; break;
				case 1: this.ResultType = (DungeonResultType) (int) value; break;
				case 2: this.DungeonId = (int) value; break;
				case 3: this.DungeonTurnCount = (int) value; break;
				case 4: this.FloorTurnCount = (int) value; break;
				case 5: this.FloorNumber = (int) value; break;
				case 6: this.ElapsedTime = (int) value; break;
				case 8: this.IsStartFromCheckpoint = (bool) value; break;
				case 11: this.PlayerCharacterMasterId = (int) value; break;
				case 14: this.InitialItemIdCounter = (int) value; break;
			}
		}

		#endregion


		#region IDependent 

		/// <summary>
		/// Stores the repository and passes it to every non-null nested value. UsedItems and
		/// GalleryAchievements are each handed whole to a SetRepository call on the array. Values
		/// assigned after this call need another call.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository (MasterRepository repository)
		{
			this._masters = repository;
			if (this.UsedItems != null) this.UsedItems.SetRepository (repository);
			if (this.PlayerInterruptionData != null) this.PlayerInterruptionData.SetRepository (repository);
			if (this.GalleryAchievements != null) this.GalleryAchievements.SetRepository (repository);
			if (this.DungeonReplayData != null) this.DungeonReplayData.SetRepository (repository);
		}

		#endregion


	}
}
