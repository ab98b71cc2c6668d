/*
 * Picks the element at the index from random.Next over the candidate count, after materialising
 * the candidates once. Empty input returns default without using the random source.
 */
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;

namespace WelneLio
{
	/// <summary>候補からの抽選。</summary>
	public static class ProbabilityTable
	{
		/// <summary>候補から同じ確率でひとつを選びます (候補がなければ default)。</summary>
		public static T Choose<T>(IEnumerable<T> candidates, RandomBase random)
		{
			var items = candidates.ToArray();
			return items.Length == 0 ? default : items[random.Next(items.Length)];
		}
	}
}
