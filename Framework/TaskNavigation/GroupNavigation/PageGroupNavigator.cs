/*
 * Runs one page group at a time. Each NavigateAsync call cancels the previous run and waits until
 * that run has fully finished. It then loops: it builds a navigator for the current key, runs it,
 * and moves on to the key and model that navigator returns. Calls are chained through _running so
 * runs never overlap, and the running navigator is kept for CurrentPage.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Navigation;
using UnityEngine;

namespace TaskNavigation.GroupNavigation
{
	/// <summary>
	/// 一番上のページの切り替え: 名前 ("StartupTitle", "Home", "Dungeon" …) ごとに登録したナビゲーターを実行し、それが返す
	/// 名前へ移ります。NavigateAsync は今のグループを止めて (ページを隠して) から始めます。
	/// </summary>
	public class PageGroupNavigator
	{
		readonly Dictionary<string, Func<object, StateMachinePageNavigatorBase>> _navigators = new Dictionary<string, Func<object, StateMachinePageNavigatorBase>>();
		readonly Transform _pageParent;
		StateMachinePageNavigatorBase _current;
		CancellationTokenSource _cts;
		Task _running = Task.CompletedTask;

		public PageGroupNavigator(Transform pageParent) => _pageParent = pageParent;

		/// <summary>表示中のページ。</summary>
		public object CurrentPage => _current?.CurrentPage;

		/// <summary>名前 key のページグループを、そのモデルからナビゲーターを作って登録します。</summary>
		public void Register(string key, Func<object, StateMachinePageNavigatorBase> createNavigator) => _navigators[key] = createNavigator;

		/// <summary>key のページグループへ移ります。別の NavigateAsync で止められると完了します。</summary>
		public async Task NavigateAsync(string key, object model)
		{
			_cts?.Cancel();
			var cts = _cts = new CancellationTokenSource();
			var previous = _running;
			var done = new TaskCompletionSource<bool>();
			_running = done.Task;
			try
			{
				// Waiting for the previous run lets its last page finish its Hide animation before
				// the new group shows its first page.
				await previous;
				while (!cts.IsCancellationRequested)
				{
					// An unregistered key throws KeyNotFoundException here. Because done is
					// completed in finally, later NavigateAsync calls are still not blocked.
					_current = _navigators[key](model);
					var next = await _current.RunAsync(_pageParent, cts.Token);
					(key, model) = (next.StateName, next.Model);
				}
			}
			catch (OperationCanceledException) when (cts.IsCancellationRequested)
			{
			}
			finally
			{
				done.SetResult(true);
			}
		}
	}
}
