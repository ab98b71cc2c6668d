/*
 * Base classes for a scene root that owns the page group navigator, and for pages shown under it.
 * Each page owns a token source that is cancelled when the page is destroyed. Dialog groups
 * created by a page are bound to that token and stored in the page's data bag.
 */
using System.Threading;
using TaskNavigation.GroupNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using WelneLio.UI.Controls;

namespace TaskNavigation.Behaviours
{
	/// <summary>シーンのルート: ページを切り替える GroupNavigator を持ち、データバッグの根になります。</summary>
	public abstract class MainSceneBase : FrameworkElement
	{
		public PageGroupNavigator GroupNavigator { get; protected set; }
	}

	/// <summary>ページの基底。ページナビゲーターが作って表示し、離れるときに NavigationToken をキャンセルして破棄します。</summary>
	[RequireComponent(typeof(Animator))]
	public abstract class PageViewBase<TScene> : FrameworkElement where TScene : MainSceneBase
	{
		readonly CancellationTokenSource _navigation = new CancellationTokenSource();

		/// <summary>ページを離れるとキャンセルされます。</summary>
		public CancellationToken NavigationToken => _navigation.Token;

		/// <summary>このページのダイアログ (データバッグに置きます)。</summary>
		public DialogGroup CreateDialogGroup()
		{
			var group = new DialogGroup(gameObject, NavigationToken);
			SetDataBagValue(group);
			return group;
		}

		protected override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			// Cancelling after the base teardown signals everything holding NavigationToken,
			// including dialog groups created by CreateDialogGroup.
			_navigation.Cancel();
		}
	}

	/// <summary>離れるときに破棄するページ (使い回さない) の印。</summary>
	public interface INonrecyclablePage
	{
	}
}
