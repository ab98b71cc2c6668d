using System.Collections.Generic;

namespace System.Linq
{
	/// <summary>LINQ の補助です (呼び出し側は System.Linq だけを使うため、この名前空間にあります)。</summary>
	public static class EnumerableEx
	{
		public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();

		/// <summary>その値だけの並び。</summary>
		public static IEnumerable<T> Yield<T>(this T value)
		{
			yield return value;
		}
	}
}
