namespace MapGenerator
{
	/// <summary>
	/// 幅 1 の通路 (横か縦の線分)。
	/// </summary>
	public class Passage
	{
		public Rectangle Bounds = new Rectangle();

		/// <summary>通路 ('+') を書き込む。</summary>
		public void Fill(char[,] g)
		{
			Bounds.Fill(g, '+');
		}

		/// <summary>横向き (上端と下端が同じ) か。</summary>
		public bool IsHorizontal()
		{
			// A one-cell passage also counts as horizontal.
			return Bounds.Top == Bounds.Bottom;
		}
	}
}
