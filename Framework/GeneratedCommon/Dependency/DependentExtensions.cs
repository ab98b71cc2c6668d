/*
 * Pushes a repository into objects that implement IDependent for that repository type, either one
 * object or every element of a sequence. Any other object is skipped silently.
 */
using System.Collections.Generic;

namespace GeneratedCommon.Dependency
{
	/// <summary>レコードとレコードの並びにリポジトリを注入します。依存しないものには何もしません。</summary>
	public static class DependentExtensions
	{
		public static void SetRepository<TRepository>(this object item, TRepository repository)
		{
			if (item is IDependent<TRepository> dependent)
				dependent.SetRepository(repository);
		}

		public static void SetRepository<TItem, TRepository>(this IEnumerable<TItem> items, TRepository repository)
		{
			if (items == null)
				return;
			foreach (var item in items)
				SetRepository(item, repository);
		}

		/// <summary>要素にリポジトリを注入して、その配列を返します。</summary>
		public static T[] With<T, TRepository>(this T[] items, TRepository repository)
		{
			// Binds to the sequence overload. The same array instance is returned, so calls chain,
			// and a null array passes through as null.
			items.SetRepository(repository);
			return items;
		}
	}
}
