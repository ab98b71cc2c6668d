/*
 * A room holds the map position of its bounding rectangle and a cell grid whose dimensions give
 * Height and Width. The constructor converts floor cells into map locations once, for random
 * picks. Other queries turn map locations into grid indices by subtracting Row and Col, with
 * InBounds guarding each lookup. Both entrance arrays are non-null even when none are given.
 */
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;

namespace InGame
{
	/// <summary>
	/// フロアの部屋。外接矩形 (Row, Col, Height, Width) とその範囲のセル ('.' 床、'~' 水)、
	/// 入口 (InnerEntrances: 通路に接する部屋のセル、OuterEntrances: 部屋に接する通路 '+' のセル) を持つ。
	/// </summary>
	public class Room
	{
		/// <summary>
		/// Indexed [row, col], relative to Row and Col.
		/// </summary>
		private readonly char[,] _cells;
		private readonly Loc[] _roomCellLocs;

		public Room(int id, int row, int col, char[,] cells, Loc[] innerEntrances, Loc[] outerEntrances)
		{
			Id = id;
			Row = row;
			Col = col;
			_cells = cells;
			InnerEntrances = innerEntrances ?? new Loc[0];
			OuterEntrances = outerEntrances ?? new Loc[0];

			var locs = new List<Loc>();
			// Scans row by row and keeps only MapChar.Room cells, so water cells are left out of
			// RoomCellLocs.
			for (var r = 0; r < Height; r++) {
				for (var c = 0; c < Width; c++) {
					if (_cells[r, c] == MapChar.Room) {
						locs.Add(new Loc(Row + r, Col + c));
					}
				}
			}
			_roomCellLocs = locs.ToArray();
		}

		public int Id { get; private set; }

		/// <summary>外接矩形の上端の行。</summary>
		public int Row { get; private set; }

		/// <summary>外接矩形の左端の列。</summary>
		public int Col { get; private set; }

		public int Height
		{
			get { return _cells.GetLength(0); }
		}

		public int Width
		{
			get { return _cells.GetLength(1); }
		}

		/// <summary>外接矩形の下端の行 (含む)。</summary>
		public int EndRow
		{
			// For example, Row 5 and Height 3 give EndRow 7.
			get { return Row + Height - 1; }
		}

		/// <summary>外接矩形の右端の列 (含む)。</summary>
		public int EndCol
		{
			get { return Col + Width - 1; }
		}

		public Loc[] InnerEntrances { get; private set; }

		public Loc[] OuterEntrances { get; private set; }

		/// <summary>床 ('.') のセル (水は含まない)。</summary>
		public ICollection<Loc> RoomCellLocs
		{
			get { return _roomCellLocs; }
		}

		/// <summary>モンスターハウスか。</summary>
		public bool IsEnemyHouse { get; set; }

		/// <summary>プレイヤーが入ったことがあるか。</summary>
		public bool IsEntered { get; set; }

		/// <summary>外接矩形に含まれるか。</summary>
		public bool InBounds(Loc loc)
		{
			return Row <= loc.Row && loc.Row <= EndRow && Col <= loc.Col && loc.Col <= EndCol;
		}

		/// <summary>部屋のセル (床か水) か。</summary>
		public bool IsInside(Loc loc)
		{
			// Checked first so the grid index below cannot go out of range.
			if (!InBounds(loc)) {
				return false;
			}
			var c = _cells[loc.Row - Row, loc.Col - Col];
			return c == MapChar.Room || c == MapChar.Water;
		}

		public bool IsInnerEntrance(Loc loc)
		{
			// A linear search that relies on Loc equality.
			return System.Array.IndexOf(InnerEntrances, loc) >= 0;
		}

		public bool IsOuterEntrance(Loc loc)
		{
			return System.Array.IndexOf(OuterEntrances, loc) >= 0;
		}

		/// <summary>部屋の四隅のセルか。</summary>
		public bool IsCorner(Loc loc)
		{
			// Checks the corners of the bounding rectangle, whether or not those cells are floor.
			return (loc.Row == Row || loc.Row == EndRow) && (loc.Col == Col || loc.Col == EndCol);
		}

		/// <summary>部屋の床セルをランダムに一つ選ぶ。</summary>
		public Loc RandomRoomCellLoc(RandomBase random)
		{
			if (_roomCellLocs.Length == 0) {
				// With no floor cells, falls back to the rectangle's top-left location, which then
				// cannot be a floor cell.
				return new Loc(Row, Col);
			}
			return _roomCellLocs[random.Next(_roomCellLocs.Length)];
		}

		/// <summary>
		/// 外接矩形のセルを行ごとに列挙する。withMargin が true なら周囲 1 セル (壁と入口) も含める。
		/// </summary>
		public IEnumerable<Loc> Range(bool withMargin)
		{
			// Margin locations may lie outside the map. For example, a 2x3 room at 5,5 with a
			// margin yields rows 4 to 7 and columns 4 to 8, 20 locations.
			var m = withMargin ? 1 : 0;
			for (var r = Row - m; r <= EndRow + m; r++) {
				for (var c = Col - m; c <= EndCol + m; c++) {
					yield return new Loc(r, c);
				}
			}
		}

		public override string ToString()
		{
			return string.Format("Room{0}({1},{2} {3}x{4})", Id, Row, Col, Height, Width);
		}
	}
}
