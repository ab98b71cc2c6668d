/*
 * Supplies the machinery half of AdventureResult: a constructor for every stored field and a
 * static schema that registers the type's 22 fields with TypeRepository. It also gives positional
 * get and set of those fields, a numeric view of the number, bool and enum fields, and hand-down
 * of a MasterRepository to the nested reward items. The schema positions are the keys of all four
 * accessor switches, so the list and the switches must change together. The DungeonMaster and
 * CharacterMaster lookups in the other half read the repository that SetRepository saves, so they
 * need it set first.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;
using System.Reactive.Subjects;

namespace BrateVo.DotRike {

	public partial class AdventureResult :
		IRecordAccessor
	,	IRecordNumberAccessor
	,	IDependent<MasterRepository>	{
		/// <summary>
		/// Null until SetRepository runs. The DungeonMaster and CharacterMaster associations read
		/// it through the private MasterRepository property.
		/// </summary>
		protected MasterRepository _masters;


		/// <summary>
		/// Every parameter has a default, which is what lets the schema factory call new
		/// AdventureResult() with no arguments. It writes IsProtectedInternal directly, so
		/// ProtectedChanged keeps its starting false even when true is passed in. Rank is left at
		/// 0.
		/// </summary>
		public AdventureResult (bool? isProtectedInternal = default (bool?), int dungeonMasterId = 0, int characterMasterId = 0, DungeonResultType resultType = DungeonResultType.GameClear, string resultContent = null, int level = 0, int exp = 0, int maxHp = 0, int power = 0, int maxPower = 0, int gold = 0, RewardItem weapon = null, RewardItem shield = null, RewardItem accessory = null, int elapsedTurns = 0, int elapsedSeconds = 0, int completedFloorNumber = 0, int[] lapRecordsSeconds = null, int score = 0, bool isSkinDiving = false, bool isStartFromCheckpoint = false, DateTimeOffset date = default (DateTimeOffset))
		{
			this.IsProtectedInternal = isProtectedInternal;
			this.DungeonMasterId = dungeonMasterId;
			this.CharacterMasterId = characterMasterId;
			this.ResultType = resultType;
			this.ResultContent = resultContent;
			this.Level = level;
			this.Exp = exp;
			this.MaxHp = maxHp;
			this.Power = power;
			this.MaxPower = maxPower;
			this.Gold = gold;
			this.Weapon = weapon;
			this.Shield = shield;
			this.Accessory = accessory;
			this.ElapsedTurns = elapsedTurns;
			this.ElapsedSeconds = elapsedSeconds;
			this.CompletedFloorNumber = completedFloorNumber;
			this.LapRecordsSeconds = lapRecordsSeconds;
			this.Score = score;
			this.IsSkinDiving = isSkinDiving;
			this.IsStartFromCheckpoint = isStartFromCheckpoint;
			this.Date = date;
		}


		/// <summary>
		/// Runs once before the type is first used, so the schema is registered before any instance
		/// exists. Each RecordFieldInfo holds the field's type, its snake_case name and its
		/// position; positions run from 0 (is_protected_internal) to 21 (date).
		/// </summary>
		static AdventureResult ()
		{
			var complexType = new ComplexTypeInfo (typeof (AdventureResult),
				new RecordFieldInfo [] {
					new RecordFieldInfo (typeof (bool?), "is_protected_internal", 0, true),
					new RecordFieldInfo (typeof (int), "dungeon_master_id", 1, true),
					new RecordFieldInfo (typeof (int), "character_master_id", 2, true),
					new RecordFieldInfo (typeof (DungeonResultType), "result_type", 3, true),
					new RecordFieldInfo (typeof (string), "result_content", 4, false),
					new RecordFieldInfo (typeof (int), "level", 5, true),
					new RecordFieldInfo (typeof (int), "exp", 6, true),
					new RecordFieldInfo (typeof (int), "max_hp", 7, true),
					new RecordFieldInfo (typeof (int), "power", 8, true),
					new RecordFieldInfo (typeof (int), "max_power", 9, true),
					new RecordFieldInfo (typeof (int), "gold", 10, true),
					new RecordFieldInfo (typeof (RewardItem), "weapon", 11, false),
					new RecordFieldInfo (typeof (RewardItem), "shield", 12, false),
					new RecordFieldInfo (typeof (RewardItem), "accessory", 13, false),
					new RecordFieldInfo (typeof (int), "elapsed_turns", 14, true),
					new RecordFieldInfo (typeof (int), "elapsed_seconds", 15, true),
					new RecordFieldInfo (typeof (int), "completed_floor_number", 16, true),
					new RecordFieldInfo (typeof (int[]), "lap_records_seconds", 17, false),
					new RecordFieldInfo (typeof (int), "score", 18, true),
					new RecordFieldInfo (typeof (bool), "is_skin_diving", 19, true),
					new RecordFieldInfo (typeof (bool), "is_start_from_checkpoint", 20, true),
					new RecordFieldInfo (typeof (DateTimeOffset), "date", 21, false)
				},
				-1047153153,
				() => new AdventureResult (),
				null
			);
			TypeRepository.Register (typeof (AdventureResult), complexType);
		}


		#region IRecordAccessor 

		/// <summary>
		/// Returns the field at a schema position, boxing value types. For example, Get(7) returns
		/// MaxHp as a boxed int, and any position outside 0 to 21 returns null rather than
		/// throwing.
		/// </summary>
		object IRecordAccessor.Get (int index)
		{
			switch (index) {
				case 0: return this.IsProtectedInternal;
				case 1: return this.DungeonMasterId;
				case 2: return this.CharacterMasterId;
				case 3: return this.ResultType;
				case 4: return this.ResultContent;
				case 5: return this.Level;
				case 6: return this.Exp;
				case 7: return this.MaxHp;
				case 8: return this.Power;
				case 9: return this.MaxPower;
				case 10: return this.Gold;
				case 11: return this.Weapon;
				case 12: return this.Shield;
				case 13: return this.Accessory;
				case 14: return this.ElapsedTurns;
				case 15: return this.ElapsedSeconds;
				case 16: return this.CompletedFloorNumber;
				case 17: return this.LapRecordsSeconds;
				case 18: return this.Score;
				case 19: return this.IsSkinDiving;
				case 20: return this.IsStartFromCheckpoint;
				case 21: return this.Date;
				default: return null;
			}
		}


		/// <summary>
		/// Covers only fields held as numbers, bools or the enum. Positions 4, 11 to 13, 17 and 21
		/// (string, reward items, array, date) fall to default(Number), and ResultType is converted
		/// through int first.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber (int index)
		{
			switch (index) {
				case 0: return (Number) this.IsProtectedInternal;
				case 1: return (Number) this.DungeonMasterId;
				case 2: return (Number) this.CharacterMasterId;
				case 3: return (Number) (int) this.ResultType;
				case 5: return (Number) this.Level;
				case 6: return (Number) this.Exp;
				case 7: return (Number) this.MaxHp;
				case 8: return (Number) this.Power;
				case 9: return (Number) this.MaxPower;
				case 10: return (Number) this.Gold;
				case 14: return (Number) this.ElapsedTurns;
				case 15: return (Number) this.ElapsedSeconds;
				case 16: return (Number) this.CompletedFloorNumber;
				case 18: return (Number) this.Score;
				case 19: return (Number) this.IsSkinDiving;
				case 20: return (Number) this.IsStartFromCheckpoint;
				default: return default (Number);
			}
		}


		/// <summary>
		/// These are exact unboxing casts, so the value must be boxed as the field's own type.
		/// Set(5, 3L) throws InvalidCastException, and null for a non-nullable field throws
		/// NullReferenceException. Unknown positions are ignored, and position 0 writes
		/// IsProtectedInternal without notifying ProtectedChanged.
		/// </summary>
		void IRecordAccessor.Set (int index, object value)
		{
			switch (index) {
				case 0: this.IsProtectedInternal = (bool?) value; break;
				case 1: this.DungeonMasterId = (int) value; break;
				case 2: this.CharacterMasterId = (int) value; break;
				case 3: this.ResultType = (DungeonResultType) value; break;
				case 4: this.ResultContent = (string) value; break;
				case 5: this.Level = (int) value; break;
				case 6: this.Exp = (int) value; break;
				case 7: this.MaxHp = (int) value; break;
				case 8: this.Power = (int) value; break;
				case 9: this.MaxPower = (int) value; break;
				case 10: this.Gold = (int) value; break;
				case 11: this.Weapon = (RewardItem) value; break;
				case 12: this.Shield = (RewardItem) value; break;
				case 13: this.Accessory = (RewardItem) value; break;
				case 14: this.ElapsedTurns = (int) value; break;
				case 15: this.ElapsedSeconds = (int) value; break;
				case 16: this.CompletedFloorNumber = (int) value; break;
				case 17: this.LapRecordsSeconds = (int[]) value; break;
				case 18: this.Score = (int) value; break;
				case 19: this.IsSkinDiving = (bool) value; break;
				case 20: this.IsStartFromCheckpoint = (bool) value; break;
				case 21: this.Date = (DateTimeOffset) value; break;
			}
		}


		/// <summary>
		/// Writes only the positions GetNumber reads and rebuilds the enum from the number through
		/// int. Any other position leaves the record unchanged.
		/// </summary>
		void IRecordNumberAccessor.SetNumber (int index, Number value)
		{
			switch (index) {
				case 0: this.IsProtectedInternal = (bool?) value; break;
				case 1: this.DungeonMasterId = (int) value; break;
				case 2: this.CharacterMasterId = (int) value; break;
				case 3: this.ResultType = (DungeonResultType) (int) value; break;
				case 5: this.Level = (int) value; break;
				case 6: this.Exp = (int) value; break;
				case 7: this.MaxHp = (int) value; break;
				case 8: this.Power = (int) value; break;
				case 9: this.MaxPower = (int) value; break;
				case 10: this.Gold = (int) value; break;
				case 14: this.ElapsedTurns = (int) value; break;
				case 15: this.ElapsedSeconds = (int) value; break;
				case 16: this.CompletedFloorNumber = (int) value; break;
				case 18: this.Score = (int) value; break;
				case 19: this.IsSkinDiving = (bool) value; break;
				case 20: this.IsStartFromCheckpoint = (bool) value; break;
			}
		}

		#endregion


		#region IDependent 

		/// <summary>
		/// Stores the repository and forwards it to whichever reward items are present. A
		/// RewardItem assigned to Weapon, Shield or Accessory after this call does not get the
		/// repository until this runs again.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository (MasterRepository repository)
		{
			this._masters = repository;
			if (this.Weapon != null) this.Weapon.SetRepository (repository);
			if (this.Shield != null) this.Shield.SetRepository (repository);
			if (this.Accessory != null) this.Accessory.SetRepository (repository);
		}

		#endregion


	}
}
