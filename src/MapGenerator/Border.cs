using System.Collections.Generic;

namespace MapGenerator
{
	/// <summary>
	/// 区画を分ける境界線 (幅 1 の横線か縦線)。両側の部屋からの通路がここで結ばれる。
	/// </summary>
	public class Border
	{
		public Rectangle Bounds = new Rectangle();

		/// <summary>この境界線まで延びる通路。</summary>
		public List<Passage> connectedPassages { get; set; }

		public Border()
		{
			connectedPassages = new List<Passage>();
		}

		/// <summary>横線 (上端と下端が同じ) か。</summary>
		public bool IsHorizontal()
		{
			// A vertical border has Left == Right instead; a single-cell border also counts as
			// horizontal.
			return Bounds.Top == Bounds.Bottom;
		}
	}
}
