/*
 * SceneView calls Create for each element that lacks a live view, passing the parent transform.
 */
using BrateVo.Drama.ViewModels;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
	/// <summary>場面の要素を写すビューを作ります。</summary>
	public interface IElementViewFactory
	{
		ElementView Create(Element element, Transform parent);
	}
}
