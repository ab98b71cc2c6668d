/*
 * Builds a GameObject named after the element's type, with a RectTransform under the given parent,
 * then initializes an ElementView on it. ElementView picks the type-specific components. Passing
 * false to SetParent keeps local layout values instead of the world position.
 */
using BrateVo.Drama.ViewModels;
using UnityEngine;
using WelneLio.Resource;

namespace BrateVo.Drama.Views.Unity
{
	/// <summary>要素のビュー (パネル・画像・メッセージ) を作ります。画像は ResourceProvider から読み込みます。</summary>
	public class ElementViewSource : MonoBehaviour, IElementViewFactory
	{
		public IResourceProvider ResourceProvider { get; set; }

		public ElementView Create(Element element, Transform parent)
		{
			var go = new GameObject(element.GetType().Name);
			var rect = go.AddComponent<RectTransform>();
			rect.SetParent(parent, false);
			var view = go.AddComponent<ElementView>();
			view.Initialize(element, ResourceProvider);
			return view;
		}
	}
}
