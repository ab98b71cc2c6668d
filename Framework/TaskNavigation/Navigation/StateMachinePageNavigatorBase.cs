/*
 * Runs a page group as a set of states. RunAsync calls Initialize to register the states and
 * starts the first one added, which shows pages through the generic RunAsync. Each page waits on
 * its own transitions plus any common ones, all using a token linked to the group's token, and the
 * first wait to finish decides the next page group. Pages are published through CurrentPage,
 * animated in and out, and destroyed when their wait ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using TaskStateMachine;
using UnityEngine;
using WelneLio.UI.Controls;
using Object = UnityEngine.Object;

namespace TaskNavigation.Navigation
{
	/// <summary>
	/// ページグループの進行。Initialize で状態を登録し、最初の状態を実行します。状態はページを表示して、Transition の
	/// 出来事のうち最初に起きたものの TransitionKey (次のページグループ) を返します。
	/// </summary>
	public abstract class StateMachinePageNavigatorBase
	{
		readonly List<Func<CancellationToken, Task<TransitionKey>>> _states = new List<Func<CancellationToken, Task<TransitionKey>>>();
		Transform _pageParent;

		/// <summary>表示中のページ。</summary>
		public FrameworkElement CurrentPage { get; private set; }

		protected abstract void Initialize();

		protected void AddState(int state, Func<CancellationToken, Task<TransitionKey>> run) => _states.Add(run);

		/// <summary>どのページでも待つ出来事 (なければ null)。</summary>
		protected virtual Transition GetCommonTransition(object dataContext, StateMachinePageNavigatorBase pageNavigator) => null;

		/// <summary>pageParent の下でこのグループを実行し、次のページグループを返します。</summary>
		internal Task<TransitionKey> RunAsync(Transform pageParent, CancellationToken ct)
		{
			_pageParent = pageParent;
			Initialize();
			// The first state added in Initialize is the entry point; if none was added, First
			// throws InvalidOperationException.
			return _states.First()(ct);
		}

		/// <summary>pageModel のページ TPage を表示し、transition の最初に起きた出来事の行き先を返します。ページは隠してから破棄します。</summary>
		protected async Task<TransitionKey> RunAsync<TPage>(object pageModel, Func<TPage, Transition> transition, CancellationToken ct) where TPage : FrameworkElement
		{
			var page = DataContextViews.Create<TPage>(pageModel, _pageParent, typeof(TPage));
			CurrentPage = page;
			using (var cts = CancellationTokenSource.CreateLinkedTokenSource(ct))
			{
				try
				{
					// ページは作られた次のフレームから動き、表示が終わる前に出来事を起こすことがあるので、先に待ち始めます。
					var items = transition(page).Concat(GetCommonTransition(pageModel, this) ?? Enumerable.Empty<Transition.TransitionItem>());
					// ToList starts every wait immediately; a lazy Select would start them only
					// when WhenAny enumerates the sequence.
					var running = items.Select(x => x.Run(cts.Token)).ToList();
					await Transitions.PlayAsync(page.GetComponent<Animator>(), "Show", "Active");
					page.RunStartAsync(cts.Token).FireAndForget();
					// Cancelling the outer token completes this task as cancelled, so WhenAny also
					// ends when navigation moves away, and the await throws
					// OperationCanceledException.
					var cancelled = new TaskCompletionSource<TransitionKey>();
					using (cts.Token.Register(() => cancelled.TrySetCanceled()))
					{
						running.Add(cancelled.Task);
						// The outer await yields the first finished task; the inner await returns
						// that task's key or rethrows its exception or cancellation.
						return await await Task.WhenAny(running);
					}
				}
				finally
				{
					// This cancels the losing waits and the page's start task before Hide is
					// played.
					cts.Cancel();
					await Transitions.PlayAsync(page.GetComponent<Animator>(), "Hide", "Idle");
					// Unity's null check skips destroying a page that was already destroyed while
					// it was hiding.
					if (page != null)
						Object.Destroy(page.gameObject);
				}
			}
		}
	}

	/// <summary>ページグループのモデルを持つ StateMachinePageNavigatorBase。</summary>
	public abstract class GroupModelStateMachinePageNavigatorBase<TGroupModel> : StateMachinePageNavigatorBase
	{
		protected GroupModelStateMachinePageNavigatorBase(TGroupModel groupModel) => GroupModel = groupModel;

		protected TGroupModel GroupModel { get; }
	}
}
