/*
 * Adds a typed lookup over _elements: a null name, a missing key or a mismatched type each returns
 * null rather than throwing.
 */
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal partial class DramaContext
	{
		/// <summary>名前で追加した要素を返します。無いか型が違えば null です。</summary>
		public T GetElement<T>(string name) where T : Element
		{
			if (name != null && _elements.TryGetValue(name, out var element))
			{
				return element as T;
			}
			return null;
		}
	}
}
