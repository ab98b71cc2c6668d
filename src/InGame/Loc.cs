/*
 * Integer map-cell coordinate that supports arithmetic, equality, hashing and distances, with
 * helpers that return the cells a character covers or faces. The direction helpers build on
 * Dir.Delta, Clockwise and Anticlockwise, so the cells they return follow those offsets.
 * ToPosition turns a cell into a world position. ToInterruptionData packs a cell into one save
 * integer, and From unpacks it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// マップ上のセル位置 (行, 列)。行は下向き、列は右向きに増える。
	/// </summary>
	[Serializable]
	public struct Loc : IEquatable<Loc>
	{
		public static readonly Loc Zero = new Loc(0, 0);

		public readonly int Row;

		public readonly int Col;

		public Loc(int row, int col)
		{
			Row = row;
			Col = col;
		}

		public static Loc operator +(Loc a, Loc b)
		{
			return new Loc(a.Row + b.Row, a.Col + b.Col);
		}

		public static Loc operator -(Loc a, Loc b)
		{
			return new Loc(a.Row - b.Row, a.Col - b.Col);
		}

		public static Loc operator -(Loc a)
		{
			return new Loc(-a.Row, -a.Col);
		}

		public static Loc operator *(Loc a, int n)
		{
			return new Loc(a.Row * n, a.Col * n);
		}

		public static bool operator ==(Loc a, Loc b)
		{
			return a.Row == b.Row && a.Col == b.Col;
		}

		public static bool operator !=(Loc a, Loc b)
		{
			return !(a == b);
		}

		public bool Equals(Loc other)
		{
			return Row == other.Row && Col == other.Col;
		}

		public override bool Equals(object obj)
		{
			return obj is Loc && Equals((Loc)obj);
		}

		public override int GetHashCode()
		{
			// Multiplying Row by 397 before the XOR keeps (1,2) and (2,1) on different hashes.
			return (Row * 397) ^ Col;
		}

		public override string ToString()
		{
			return string.Format("({0}, {1})", Row, Col);
		}

		/// <summary>中断データ用の整数表現 (上位 16 ビットが行、下位 16 ビットが列)。</summary>
		public int ToInterruptionData()
		{
			// Row and Col must each fit in a signed 16-bit range to survive the round trip through
			// From. Example: (3, -2) packs to 196608 | 65534 = 262142.
			return (Row << 16) | (Col & 0xFFFF);
		}

		public static Loc From(int data)
		{
			// The arithmetic right shift restores a negative row, and the short cast sign-extends
			// the low half, so 262142 unpacks to (3, -2).
			return new Loc(data >> 16, (short)(data & 0xFFFF));
		}

		/// <summary>セルのワールド座標。z は手前 (下の行) ほど小さい。</summary>
		public Vector3 ToPosition()
		{
			var size = Config.ActualMapChipSize;
			// Y is negated because rows grow downward while world Y grows upward; X and Y are
			// scaled by the map chip size.
			return new Vector3(Col * size, -Row * size, SSCharacter.CalcZ(this));
		}

		public Loc Forward(Dir dir)
		{
			return this + dir.Delta();
		}

		public Loc Forward(Dir dir, int n)
		{
			return this + dir.Delta() * n;
		}

		/// <summary>to への 8 方向の向き (差の符号から)。同じ位置なら Down。</summary>
		public Dir Toward(Loc to)
		{
			// Only the sign of the difference matters, so (5,5) toward (2,9) gives (-1,1), which
			// maps to UpRight.
			var d = (to - this).Sign();
			switch (d.Row) {
			case -1:
				return d.Col < 0 ? Dir.UpLeft : d.Col > 0 ? Dir.UpRight : Dir.Up;
			case 1:
				return d.Col < 0 ? Dir.DownLeft : d.Col > 0 ? Dir.DownRight : Dir.Down;
			default:
				return d.Col < 0 ? Dir.Left : d.Col > 0 ? Dir.Right : Dir.Down;
			}
		}

		public Loc Sign()
		{
			return new Loc(Math.Sign(Row), Math.Sign(Col));
		}

		/// <summary>周囲 8 セル (上から時計回り)。</summary>
		public Loc[] Neighbors()
		{
			// A lambda inside a struct instance method cannot capture this, so the value is copied
			// into a local first.
			var self = this;
			return Dirs.All.Select(e => self.Forward(e)).ToArray();
		}

		/// <summary>上下左右の 4 セル。</summary>
		public IEnumerable<Loc> NeighborsCross()
		{
			yield return Forward(Dir.Up);
			yield return Forward(Dir.Right);
			yield return Forward(Dir.Down);
			yield return Forward(Dir.Left);
		}

		/// <summary>前方 3 セル: 正面、左右斜め前。</summary>
		public Loc[] Forwards3(Dir dir)
		{
			return Fan(dir, 1);
		}

		/// <summary>前方 5 セル: 正面、斜め前、真横。</summary>
		public Loc[] Forwards5(Dir dir)
		{
			return Fan(dir, 2);
		}

		/// <summary>周囲 8 セルを正面に近い順に: 正面、斜め前、真横、斜め後ろ、真後ろ。</summary>
		public Loc[] Forwards8(Dir dir)
		{
			var result = new List<Loc>(Fan(dir, 3));
			// Fan with 3 steps gives 7 cells, and the cell straight behind completes the 8.
			result.Add(Forward(dir.Opposite()));
			return result.ToArray();
		}

		Loc[] Fan(Dir dir, int steps)
		{
			// Returns 1 + 2 * steps cells: the front cell, then for each i the anticlockwise cell
			// before the clockwise one.
			var result = new List<Loc> { Forward(dir) };
			for (var i = 1; i <= steps; i++) {
				result.Add(Forward(dir.Anticlockwise(i)));
				result.Add(Forward(dir.Clockwise(i)));
			}
			return result.ToArray();
		}

		/// <summary>2x2 の体が占めるセル: 自分 (左上)、下、右、右下。</summary>
		public Loc[] Quad()
		{
			return new Loc[] { this, new Loc(Row + 1, Col), new Loc(Row, Col + 1), new Loc(Row + 1, Col + 1) };
		}

		/// <summary>2x2 の体の正面のセル (縦横なら 2 セル、斜めなら角の 1 セル)。</summary>
		public Loc[] FrontQuad(Dir dir)
		{
			// The body spans rows Row..Row+1 and columns Col..Col+1, so facing Down or Right looks
			// two cells past the anchor. From (4,4) facing Right, the result is (4,6) and (5,6).
			// Any other Dir value yields an empty array.
			switch (dir) {
			case Dir.Up:
				return new Loc[] { new Loc(Row - 1, Col), new Loc(Row - 1, Col + 1) };
			case Dir.Down:
				return new Loc[] { new Loc(Row + 2, Col), new Loc(Row + 2, Col + 1) };
			case Dir.Left:
				return new Loc[] { new Loc(Row, Col - 1), new Loc(Row + 1, Col - 1) };
			case Dir.Right:
				return new Loc[] { new Loc(Row, Col + 2), new Loc(Row + 1, Col + 2) };
			case Dir.UpLeft:
				return new Loc[] { new Loc(Row - 1, Col - 1) };
			case Dir.UpRight:
				return new Loc[] { new Loc(Row - 1, Col + 2) };
			case Dir.DownLeft:
				return new Loc[] { new Loc(Row + 2, Col - 1) };
			case Dir.DownRight:
				return new Loc[] { new Loc(Row + 2, Col + 2) };
			default:
				return new Loc[0];
			}
		}

		/// <summary>隣接 (チェビシェフ距離 1) か。</summary>
		public bool IsNeighbor(Loc other)
		{
			// Distance 0 is excluded, so a cell is never its own neighbor.
			return ChebyshevDistance(other) == 1;
		}

		/// <summary>other が斜め方向にあるか (行も列も異なる)。</summary>
		public bool IsDiagonal(Loc other)
		{
			// Any offset with both parts non-zero counts, such as (0,0) and (1,3), not only exact
			// 45-degree lines as in IsLine.
			return Row != other.Row && Col != other.Col;
		}

		/// <summary>同じ行・列・斜め線上にあるか。</summary>
		public bool IsLine(Loc other)
		{
			var dr = Math.Abs(Row - other.Row);
			var dc = Math.Abs(Col - other.Col);
			// The same cell also counts as being on a line.
			return dr == 0 || dc == 0 || dr == dc;
		}

		public Loc NearestLoc(IEnumerable<Loc> locs)
		{
			// Empty input returns this cell itself. Ties keep the earliest cell because the
			// comparison is strict.
			var best = this;
			var bestDistance = int.MaxValue;
			foreach (var loc in locs) {
				// Uses squared Euclidean distance, so from (0,0) the cell (2,2) at 8 beats (0,3)
				// at 9.
				var d = SquareDistance(loc);
				if (d < bestDistance) {
					bestDistance = d;
					best = loc;
				}
			}
			return best;
		}

		public int SquareDistance(Loc other)
		{
			var dr = Row - other.Row;
			var dc = Col - other.Col;
			return dr * dr + dc * dc;
		}

		public int ChebyshevDistance(Loc other)
		{
			return Math.Max(Math.Abs(Row - other.Row), Math.Abs(Col - other.Col));
		}

		public int ManhattanDistance(Loc other)
		{
			return Math.Abs(Row - other.Row) + Math.Abs(Col - other.Col);
		}
	}
}
