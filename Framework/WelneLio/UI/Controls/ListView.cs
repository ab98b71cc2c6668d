/*
 * Rebuilds one child view per element whenever its DataContext changes, treating a null or
 * non-enumerable value as empty. Click subscriptions are kept in DataContextDisposables, so they
 * end with the items. ViewObservableExtensions adds typed and value-less Subscribe helpers for
 * these streams.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;

namespace WelneLio.UI.Controls
{
	/// <summary>
	/// DataContext に項目のモデルの配列を取り、項目ごとにビューを作ります。項目が押されると ItemClicked にそのモデルを、
	/// IViewResult を持つ項目ビューなら SubscribeResult にその結果を流します。
	/// </summary>
	public class ListView : FrameworkElement
	{
		readonly List<GameObject> _items = new List<GameObject>();
		readonly Subject<object> _itemClicked = new Subject<object>();
		readonly Subject<CommonView> _clickedViews = new Subject<CommonView>();

		/// <summary>
		/// This is null when DataContext is only an IEnumerable, even though items are still built
		/// from it.
		/// </summary>
		public IList ItemsSource => DataContext as IList;

		public IEnumerable<GameObject> Items => _items;

		/// <summary>押された項目のモデル (型は項目ごと: Subscribe&lt;TModel&gt; で受けるか、dynamic で読みます)。</summary>
		public IObservable<dynamic> ItemClicked => _itemClicked;

		/// <summary>
		/// Only clicked views that implement IViewResult&lt;T&gt; reach action. Because IViewResult
		/// is covariant, a view with IViewResult&lt;string&gt; also matches T = object.
		/// </summary>
		public IDisposable SubscribeResult<T>(Action<T> action) =>
			_clickedViews.OfType<IViewResult<T>>().Subscribe(x => action(x.Result));

		private protected override void OnDataContextChanged(object dataContext)
		{
			// The click subscriptions of these items were already disposed by the DataContext
			// setter before this override ran.
			foreach (var item in _items)
				Destroy(item);
			_items.Clear();
			foreach (var model in (dataContext as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
			{
				var view = DataContextViews.Create<FrameworkElement>(model, transform);
				_items.Add(view.gameObject);
				if (view is CommonView clickable)
					DataContextDisposables.Add(clickable.Click.Subscribe(x =>
					{
						// The model captured here is sent, not the view's DataContext, which is
						// set only after the view starts.
						_itemClicked.OnNext(model);
						_clickedViews.OnNext(x);
					}));
			}
		}
	}

	public static class ViewObservableExtensions
	{
		/// <summary>流れた値を T として受けます (ListView.ItemClicked)。</summary>
		public static IDisposable Subscribe<T>(this IObservable<object> source, Action<T> onNext) => source.Subscribe(x => onNext((T)x));

		/// <summary>値を使わずに受けます (ボタンの Click など)。</summary>
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action onNext) => source.Subscribe(_ => onNext());
	}
}
