/*
 * Children is get-only but still mutable, and SceneView orders their views by ZIndex.
 */
using System.Collections.Generic;

namespace BrateVo.Drama.ViewModels
{
	/// <summary>子の要素を持つ要素です。</summary>
	public class Panel : Element
	{
		public IList<Element> Children { get; } = new List<Element>();
	}
}
