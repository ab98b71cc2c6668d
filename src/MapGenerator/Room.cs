/*
 * A room holds its bounds and its border and passage lists, which start empty for each new room.
 * Fill writes '.' over the bounds in the shared character grid, clipped to the grid by
 * Rectangle.Fill.
 */
using System.Collections.Generic;

namespace MapGenerator
{
	/// <summary>
	/// 区画分割 (BSP) で作る部屋。隣接する境界線と、そこへ延びる通路を持つ。
	/// </summary>
	public class Room
	{
		public Rectangle Bounds = new Rectangle();

		/// <summary>区画に接する境界線。</summary>
		public List<Border> adjacentBorders = new List<Border>();

		/// <summary>通路で結ばれた境界線。</summary>
		public List<Border> connectedBorders = new List<Border>();

		/// <summary>部屋から延びる通路。</summary>
		public List<Passage> connectedPassages = new List<Passage>();

		/// <summary>部屋の床 ('.') を書き込む。</summary>
		public void Fill(char[,] g)
		{
			Bounds.Fill(g, '.');
		}
	}
}
