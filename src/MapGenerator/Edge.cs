/*
 * Holds the two rooms an edge joins, each room's passage to their shared border, and the passage
 * along that border. IsEquivalentTo treats an edge as having no direction and matches the rooms by
 * reference in either order.
 */
namespace MapGenerator
{
	/// <summary>
	/// 境界線をはさむ 2 つの部屋を結ぶ道: 各部屋から境界線までの通路と、境界線上でそれらをつなぐ通路。
	/// </summary>
	public class Edge
	{
		public Room prevNode;

		public Room nextNode;

		public Passage prevPassage;

		public Passage nextPassage;

		public Passage connectingPassage;

		public Border border;

		/// <summary>同じ 2 部屋を (向きを問わず) 結ぶか。</summary>
		public bool IsEquivalentTo(Edge other)
		{
			if (other == null) {
				return false;
			}
			return (ReferenceEquals(prevNode, other.prevNode) && ReferenceEquals(nextNode, other.nextNode))
				|| (ReferenceEquals(prevNode, other.nextNode) && ReferenceEquals(nextNode, other.prevNode));
		}
	}
}
