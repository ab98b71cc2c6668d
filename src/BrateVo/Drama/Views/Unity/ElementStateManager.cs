/*
 * Switches an element's look by firing an Animator trigger on its view. FindView refreshes the
 * SceneView first, so a view created in this same call is found.
 */
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
	/// <summary>要素の状態を、そのビューのアニメーターのトリガーで切り替えます (表情、選択中など)。</summary>
	public class ElementStateManager : IElementStateManager
	{
		readonly SceneView _sceneView;

		public ElementStateManager(SceneView sceneView)
		{
			_sceneView = sceneView;
		}

		public Task GoToStateAsync(Element element, string state, CancellationToken ct)
		{
			// Cancellation is checked only once, before any work.
			ct.ThrowIfCancellationRequested();
			var view = _sceneView.FindView(element);
			// An unknown element or an empty state name completes without doing anything.
			if (view == null || string.IsNullOrEmpty(state))
				return Task.CompletedTask;
			var animator = view.GetComponent<Animator>();
			// Adds an Animator when one is missing, so SetTrigger has a component to act on.
			if (animator == null)
				animator = view.gameObject.AddComponent<Animator>();
			animator.SetTrigger(state);
			return Task.CompletedTask;
		}
	}
}
