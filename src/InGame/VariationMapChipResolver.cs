/*
 * Chooses map chip numbers with a little random variety. A floor is usually chip 0, but a draw
 * below 6 turns it into chip 1 or 2, picked by a second draw. A front wall becomes the stick chip
 * on a draw below 12, and only in three dungeon types. Walls surrounded by walls always get one
 * fixed chip. Each call takes draws from the random source it is given, so the order of calls
 * changes the results.
 */
using WelneLio.Randoms;

namespace InGame
{
	/// <summary>
	/// マップチップの見た目の揺らぎを決める: 床、正面の壁 (燭台・杖置き場)、壁に囲まれた壁のチップ番号。
	/// 見た目だけなので、ゲームロジックとは別の乱数を使う。
	/// </summary>
	public class VariationMapChipResolver
	{
		public const int FloorChipNo = 0;
		public const int FloorVariationChipNo1 = 1;
		public const int FloorVariationChipNo2 = 2;
		public const int FrontWallChipNo = 25;
		public const int StickChipNo = 84;
		public const int WallSurroundedByWallsChipNo = 37;

		/// <summary>床に模様のあるチップが出る確率 (%)。</summary>
		public const int FloorVariationProbability = 6;

		/// <summary>正面の壁に燭台 (杖置き場) が出る確率 (%)。</summary>
		public const int StickProbability = 12;

		private readonly DungeonMapChipType _type;
		private readonly RandomBase _random;

		public VariationMapChipResolver(DungeonMapChipType type, RandomBase random)
		{
			_type = type;
			_random = random;
		}

		bool HasStick
		{
			get
			{
				switch (_type) {
				case DungeonMapChipType.HumanVillage:
				case DungeonMapChipType.Sdm:
				case DungeonMapChipType.WaterCave:
					return true;
				default:
					return false;
				}
			}
		}

		public int GetFloorMapChipId()
		{
			if (_random.Next(100) < FloorVariationProbability) {
				return _random.Next(2) == 0 ? FloorVariationChipNo1 : FloorVariationChipNo2;
			}
			return FloorChipNo;
		}

		public int GetFrontWallMapChipId()
		{
			// HasStick is checked first, so dungeon types without sticks take no draw from the
			// random source.
			if (HasStick && _random.Next(100) < StickProbability) {
				return StickChipNo;
			}
			return FrontWallChipNo;
		}

		public int GetWallMapChipIdSurroundByWalls()
		{
			return WallSurroundedByWallsChipNo;
		}
	}
}
