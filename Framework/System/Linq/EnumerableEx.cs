/*
 * Small LINQ helpers that treat a null sequence as empty, pair up two sequences, append an item
 * only if it isn't null, and wrap one value as a sequence.
 */
using System.Collections.Generic;

namespace System.Linq
{
	/// <summary>LINQ の補助です (呼び出し側は System.Linq だけを使うため、この名前空間にあります)。</summary>
	public static class EnumerableEx
	{
		public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();

		/// <summary>二つの並びを先頭から組にします (短い方で終わります; Enumerable.Zip のない環境のための版)。</summary>
		public static IEnumerable<TResult> ZipEx<TFirst, TSecond, TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
		{
			using (var e1 = first.GetEnumerator())
			using (var e2 = second.GetEnumerator())
			{
				// e1 advances before e2 is checked, so when second is shorter, first has moved one
				// element past the last pair.
				while (e1.MoveNext() && e2.MoveNext())
					yield return resultSelector(e1.Current, e2.Current);
			}
		}

		/// <summary>配列にします (null の並びは空の配列)。</summary>
		public static T[] ToArrayEx<T>(this IEnumerable<T> source) => source == null ? new T[0] : source.ToArray();

		/// <summary>item が null でなければ並びの後ろに加えます。</summary>
		public static IEnumerable<T> ConcatOrEmpty<T>(this IEnumerable<T> source, T item) where T : class
		{
			var items = source ?? Enumerable.Empty<T>();
			// A null item leaves the sequence as it is, so the result may be the very instance
			// passed in.
			return item == null ? items : items.Concat(new[] { item });
		}

		/// <summary>その値だけの並び。</summary>
		public static IEnumerable<T> Yield<T>(this T value)
		{
			// Deferred: the value is captured at the call but yielded only when the sequence is
			// enumerated.
			yield return value;
		}
	}
}
