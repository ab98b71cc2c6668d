/*
 * Builds a fixed fallback floor setting for use when no master is found. It places 3 to 5 enemies,
 * 3 to 6 items and 1 to 3 traps, sets every mH probability and count to zero, and passes empty
 * enemy and item master id arrays with no fixed floor.
 */
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// マスタが見つからないときに使う既定のマスタを作る。
	/// </summary>
	public static class DefaultMasterCreator
	{
		/// <summary>既定のフロア設定: 32x48 のランダムフロア、部屋 4〜8、明るいフロア、水なし。</summary>
		public static FloorSettingMaster CreateFloorSettingMaster()
		{
			return new FloorSettingMaster(
				id: 0,
				floorRowSize: 32,
				floorColSize: 48,
				floorRoomMinCount: 4,
				floorRoomMaxCount: 8,
				diggingRate: 50,
				waterRate: 0,
				mapChipId: 1,
				isSpotlight: false,
				placeEnemyMinCount: 3,
				placeEnemyMaxCount: 5,
				placeItemMinCount: 3,
				placeItemMaxCount: 6,
				placeTrapMinCount: 1,
				placeTrapMaxCount: 3,
				mHProbability: 0,
				mHPlaceEnemyMinCount: 0,
				mHPlaceEnemyMaxCount: 0,
				mHPlaceItemMinCount: 0,
				mHPlaceItemMaxCount: 0,
				mHPlaceTrapMinCount: 0,
				mHPlaceTrapMaxCount: 0,
				enemyMasterIds: new int[0],
				itemMasterIds: new int[0],
				fixedFloorId: null,
				memo: "default");
		}
	}
}
