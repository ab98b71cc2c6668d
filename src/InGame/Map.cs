/*
 * Wraps a floor's cell grid and room list and answers bounds, cell-type and room lookups, reading
 * every out-of-range cell as a wall. The constructor precomputes a cell-to-room table, so FindRoom
 * and the room tests built on it are a single array read.
 */
namespace InGame
{
	/// <summary>
	/// フロアの地形 (MapData) と部屋、見た目の設定 (マップチップ、スポットライト)。
	/// 範囲外は壁として扱う。
	/// </summary>
	public class Map
	{
		private readonly Room[,] _roomTable;

		public Map(MapData data, bool isSpotlight, int mapChipId, bool isBottomFloor)
		{
			MapData = data;
			IsSpotlight = isSpotlight;
			MapChipId = mapChipId;
			IsBottomFloor = isBottomFloor;

			_roomTable = new Room[Rows, Cols];
			// Scans each room's bounding box, Row..EndRow and Col..EndCol inclusive. Only in-map
			// cells that the room reports as inside are stored, and where rooms overlap a later
			// room overwrites an earlier one.
			foreach (var room in Rooms) {
				for (var r = room.Row; r <= room.EndRow; r++) {
					for (var c = room.Col; c <= room.EndCol; c++) {
						if (InMap(r, c) && room.IsInside(new Loc(r, c))) {
							_roomTable[r, c] = room;
						}
					}
				}
			}
		}

		public MapData MapData { get; private set; }

		public bool IsSpotlight { get; private set; }

		public int MapChipId { get; private set; }

		public bool IsBottomFloor { get; private set; }

		public int Rows
		{
			get { return MapData.Rows; }
		}

		public int Cols
		{
			get { return MapData.Cols; }
		}

		public Room[] Rooms
		{
			get { return MapData.Rooms; }
		}

		public Loc StairsLoc
		{
			get { return MapData.StairsLoc; }
		}

		public bool InMap(int row, int col)
		{
			return 0 <= row && row < Rows && 0 <= col && col < Cols;
		}

		public bool InMap(Loc loc)
		{
			return InMap(loc.Row, loc.Col);
		}

		/// <summary>セルの文字 (範囲外は壁)。</summary>
		public char GetCell(int row, int col)
		{
			return InMap(row, col) ? MapData[row, col] : MapChar.Wall;
		}

		public bool IsWallCell(int row, int col)
		{
			var c = GetCell(row, col);
			// Anything other than room floor, passage or water counts as a wall, including
			// out-of-range cells via GetCell.
			return c != MapChar.Room && c != MapChar.Passage && c != MapChar.Water;
		}

		public bool IsWallCell(Loc loc)
		{
			return IsWallCell(loc.Row, loc.Col);
		}

		public bool IsWaterCell(int row, int col)
		{
			return GetCell(row, col) == MapChar.Water;
		}

		public bool IsWaterCell(Loc loc)
		{
			return IsWaterCell(loc.Row, loc.Col);
		}

		public bool IsPassageCell(Loc loc)
		{
			return GetCell(loc.Row, loc.Col) == MapChar.Passage;
		}

		public Room FindRoom(Loc loc)
		{
			return InMap(loc) ? _roomTable[loc.Row, loc.Col] : null;
		}

		public bool IsSameRoom(Loc a, Loc b)
		{
			var room = FindRoom(a);
			// Two cells outside any room return false, even though both lookups give null.
			return room != null && room == FindRoom(b);
		}

		public bool IsInnerEntrance(Loc loc)
		{
			var room = FindRoom(loc);
			return room != null && room.IsInnerEntrance(loc);
		}
	}
}
