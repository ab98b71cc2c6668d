/*
 * An integer rectangle whose edges are inclusive, used for areas, rooms and passages. It can
 * compute its overlap with another rectangle and fill its cells in a grid.
 */
namespace MapGenerator
{
	/// <summary>
	/// 区画・部屋・通路の範囲 (両端を含む整数座標)。参照で共有され、Bounds を取り出して書き換えると元も変わる。
	/// </summary>
	public class Rectangle
	{
		public int Left;

		public int Top;

		public int Right;

		public int Bottom;

		public Rectangle()
		{
		}

		public Rectangle(Rectangle other)
		{
			Left = other.Left;
			Top = other.Top;
			Right = other.Right;
			Bottom = other.Bottom;
		}

		public Rectangle(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Width
		{
			// Because both edges count, Left 2 and Right 5 give a width of 4.
			get { return Right - Left + 1; }
		}

		public int Height
		{
			get { return Bottom - Top + 1; }
		}

		/// <summary>重なる範囲 (重ならなければ null)。</summary>
		public Rectangle GetIntersectionWith(Rectangle other)
		{
			if (other == null) {
				return null;
			}
			// The overlap keeps the larger start and smaller end on each axis. [0,0-3,3] and
			// [2,1-6,2] give [2,1-3,2]. Rectangles that only share an edge still overlap in one
			// row or column.
			var left = System.Math.Max(Left, other.Left);
			var right = System.Math.Min(Right, other.Right);
			var top = System.Math.Max(Top, other.Top);
			var bottom = System.Math.Min(Bottom, other.Bottom);
			if (left > right || top > bottom) {
				return null;
			}
			return new Rectangle(left, top, right, bottom);
		}

		/// <summary>範囲内のセルを g[行, 列] に c で塗る (g の外は無視)。</summary>
		public void Fill(char[,] g, char c)
		{
			var rows = g.GetLength(0);
			var cols = g.GetLength(1);
			// The loops are clamped to the grid, indexed [row, column], so cells outside it are
			// skipped, and a rectangle lying wholly outside writes nothing.
			for (var y = System.Math.Max(0, Top); y <= System.Math.Min(rows - 1, Bottom); y++) {
				for (var x = System.Math.Max(0, Left); x <= System.Math.Min(cols - 1, Right); x++) {
					g[y, x] = c;
				}
			}
		}

		public override string ToString()
		{
			return string.Format("[{0},{1}-{2},{3}]", Left, Top, Right, Bottom);
		}
	}
}
