/*
 * Saves the outcome of a finished run and writes the one-line summary shown with it. SaveResult
 * collects turn counts, play time, lap records, the summary text, the used brought items, player
 * data, replay data and achievements. It passes them to _dungeonResultManager in one call, then
 * deletes the interruption data. GetDungeonResult is a static call that builds the DungeonResult
 * from what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using GeneratedCommon.Dependency;

namespace InGame
{
	/// <summary>
	/// MainSystem: 冒険の結果 (保存と、保存したものから DungeonResult を作る)
	/// </summary>
	public partial class MainSystem
	{
		//-------------------------------------------------------------------------
		// 保存

		/// <summary>結果を保存し、中断データを消す</summary>
		private void SaveResult(DungeonResultType resultType)
		{
			// A null _replayManager is replaced here by a new ReplayManager, so CreateReplayData
			// and ToInterruptionData still receive an instance.
			var replayManager = _replayManager ?? new ReplayManager();
			var replayData = replayManager.CreateReplayData(resultType);
			_dungeonResultManager.Save(
				resultType,
				_dungeon.Id,
				_dungeon.DungeonTurnCount,
				_dungeon.FloorTurnCount,
				_dungeon.FloorNumber,
				(int)_playTimer.ElapsedTime.TotalSeconds,
				_dungeon.LapRecordsSeconds,
				_dungeon.IsStartFromCheckpoint,
				CreateOutlineMessage(resultType),
				CollectUsedItems(),
				_dungeon.CharacterMaster.Id,
				_player.ToInterruptionData(replayManager),
				replayData,
				_achievementRecorder.ToGalleryAchievements(),
				_dungeon.InitialItemIdCounter);
			// Interruption data is deleted only after Save returns; if Save throws, it is kept.
			_interruptionManager?.Delete();
		}

		/// <summary>持ち込んで、もう持っていないアイテム (使った・投げた・落とした)</summary>
		private IEnumerable<Item> CollectUsedItems()
		{
			// Null baggage counts as empty. Brought items are matched by Id against everything the
			// player still holds: with brought ids 1, 2 and 3, and the player holding item 1 and
			// crystal 3, only item 2 is returned.
			var brought = _model.BaggageItems ?? new Item[0];
			var owned = new HashSet<int>(_player.Items.Concat(_player.Crystals).Select(e => e.Id));
			return brought.Where(e => !owned.Contains(e.Id)).ToArray();
		}

		/// <summary>結果の一言 (どこで、なにで倒れたか)</summary>
		private string CreateOutlineMessage(DungeonResultType resultType)
		{
			var name = _dungeon.DungeonName;
			// A negative floor number is shown as 0.
			var floor = Math.Max(0, _dungeon.FloorNumber);
			// Clear and the three escape types return here, so the death cause is read only for
			// other results.
			switch (resultType)
			{
				case DungeonResultType.GameClear:
					return string.Format(TermDefinition.AdventureResultDetailDialog.ClearDungeonFormat, name);
				case DungeonResultType.EscapeWithAllItems:
				case DungeonResultType.EscapeWithOnlyEquipments:
				case DungeonResultType.EscapeWithOnlyWeaponAndShield:
					return string.Format(TermDefinition.AdventureResultDetailDialog.EscapeDungeonFormat, name, floor);
			}

			var cause = _player.DeathReason;
			if (cause == null)
			{
				// With no recorded cause, the generic defeat text is used with an empty cause
				// name.
				return string.Format(TermDefinition.AdventureResultDetailDialog.DefeatPlayerFormat, name, floor, string.Empty);
			}
			switch (cause.Type)
			{
				case CauseType.Enemy:
					return string.Format(TermDefinition.AdventureResultDetailDialog.EnemyDefeatPlayerFormat, name, floor, cause.Name);
				case CauseType.Hunger:
					return string.Format(TermDefinition.AdventureResultDetailDialog.HungerDefeatPlayerFormat, name, floor);
				case CauseType.Poison:
					return string.Format(TermDefinition.AdventureResultDetailDialog.PoisonDefeatPlayerFormat, name, floor);
				case CauseType.ItemFood:
					return string.Format(TermDefinition.AdventureResultDetailDialog.FoodDefeatPlayerFormat, name, floor, cause.Name);
				case CauseType.ItemMagic:
					return string.Format(TermDefinition.AdventureResultDetailDialog.MagicDefeatPlayerFormat, name, floor, cause.Name);
				case CauseType.ItemPotion:
					return string.Format(TermDefinition.AdventureResultDetailDialog.PotionDefeatPlayerFormat, name, floor, cause.Name);
				// Cause types without their own text use the generic defeat format with the cause
				// name.
				default:
					return string.Format(TermDefinition.AdventureResultDetailDialog.DefeatPlayerFormat, name, floor, cause.Name);
			}
		}

		//-------------------------------------------------------------------------
		// 結果

		/// <summary>
		/// 保存された結果から、冒険の記録 (AdventureResult) と持ち帰るアイテムを作る (DungeonResult.Create)
		/// </summary>
		public static DungeonResult GetDungeonResult(MasterRepository masters, DungeonResultType resultType, DungeonResultManager dungeonResultManager, DungeonMaster master)
		{
			return DungeonResult.Create(masters, resultType, dungeonResultManager, master);
		}
	}
}
