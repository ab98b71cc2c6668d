/*
 * Wraps a FloorSettingMaster and exposes the parameters used to build a floor. The count helpers
 * draw a value from an inclusive min and max pair in the master. Most of them draw through the
 * private RandomRange with a RandomBase, but the room count draws with System.Random through
 * Utils.RandomRange and is never below 1. The prearranged id methods return empty arrays when the
 * master lists no ids.
 */
using System;
using System.Linq;
using InGame;
using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame.FloorBuilder
{
	public class FloorSetting
	{
		private FloorSettingMaster _settingMaster;

		public FloorSetting(FloorSettingMaster settingMaster)
		{
			_settingMaster = settingMaster;
		}

		/// <summary>
		/// Read from the MH fields, which also supply the enemy house counts below.
		/// </summary>
		public int EnemyHouseProbability { get { return _settingMaster.MHProbability; } }
		public int MapChipId { get { return _settingMaster.MapChipId; } }
		public int WaterRate { get { return _settingMaster.WaterRate; } }
		public bool IsSpotlight { get { return _settingMaster.IsSpotlight; } }

		public int FloorRowSize { get {return _settingMaster.FloorRowSize;  } }
		public int FloorColSize { get {return _settingMaster.FloorColSize;  } }
		public int DiggingRate { get {return _settingMaster.DiggingRate;  } }
		/// <summary>
		/// A floor counts as fixed whenever FixedFloorId is non-null.
		/// </summary>
		public bool IsFixedFloor { get { return _settingMaster.FixedFloorId != null;  } }
		public FixedFloorMaster FixedFloorMaster { get { return _settingMaster.FixedFloorMaster; } }

		/// <summary>
		/// Both bounds are inclusive, and max is raised to min when smaller, so a min of 3 and a
		/// max of 1 calls Next(3, 4).
		/// </summary>
		private int RandomRange(int minInclude, int maxInclude, RandomBase random)
		{
			int min = minInclude;
			int max = Math.Max(min, maxInclude);
			return random.Next(min, max+1);
		}

		public int RandomFloorRoomCount(System.Random random)
		{
			// A range that yields 0 or less is raised to 1 room.
			return Math.Max(1, Utils.RandomRange(_settingMaster.FloorRoomMinCount, _settingMaster.FloorRoomMaxCount, random));
		}

		public int RandomEnemyCount(RandomBase random)
		{
			return RandomRange(_settingMaster.PlaceEnemyMinCount, _settingMaster.PlaceEnemyMaxCount, random);
		}

		public int RandomItemCount(RandomBase random)
		{
			return RandomRange(_settingMaster.PlaceItemMinCount, _settingMaster.PlaceItemMaxCount, random);
		}

		public int RandomTrapCount(RandomBase random)
		{
			return RandomRange(_settingMaster.PlaceTrapMinCount, _settingMaster.PlaceTrapMaxCount, random);
		}

		public int RandomEnemyHouseEnemyCount(RandomBase random)
		{
			return RandomRange(_settingMaster.MHPlaceEnemyMinCount, _settingMaster.MHPlaceEnemyMaxCount, random);
		}

		public int RandomEnemyHouseItemCount(RandomBase random)
		{
			return RandomRange(_settingMaster.MHPlaceItemMinCount, _settingMaster.MHPlaceItemMaxCount, random);
		}

		public int RandomEnemyHouseTrapCount(RandomBase random)
		{
			return RandomRange(_settingMaster.MHPlaceTrapMinCount, _settingMaster.MHPlaceTrapMaxCount, random);
		}

		public int[] PrearrangedItemMasterIds(bool isExcludeDungeonEscapeItem)
		{
			// With no ids configured, this returns an empty array rather than null.
			if (_settingMaster.ItemMasterIds == null)
			{
				return Enumerable.Empty<int>().ToArray();
			}

			return _settingMaster.ItemMaster
				.EmptyIfNull()
				.Where(e => !isExcludeDungeonEscapeItem || !e.HasDungeonEscapeSkill)
				.Select(e => e.Id)
				.ToArray();
		}

		public int[] PrearrangedEnemyMasterIds()
		{
			if (_settingMaster.EnemyMasterIds == null)
			{
				return Enumerable.Empty<int>().ToArray();
			}

			// Returns a new array of the configured enemy ids.
			return _settingMaster.EnemyMasterIds.EmptyIfNull().ToArray();
		}
	}
}
