/*
 * Base for dialogs whose closing is reported three ways, in this order: Closing emits,
 * NavigationToken is cancelled, then Result completes with the close value. CloseWith does this at
 * most once, and destroying the dialog closes it with null so nothing awaiting Result is left
 * waiting.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Behaviours;
using UnityEngine;
using WelneLio.UI.Controls;

namespace TaskNavigation.Navigatables.Dialogs
{
	/// <summary>
	/// ダイアログの基底。DialogGroup が作って表示し (Animator の Show)、Close で閉じると Closing を流して NavigationToken を
	/// キャンセルし、Hide のあと破棄します。
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public abstract class DialogBase : FrameworkElement
	{
		/// <summary>
		/// Continuations run asynchronously, so code awaiting Result does not run inside CloseWith
		/// or inside a button callback.
		/// </summary>
		readonly TaskCompletionSource<object> _result = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
		readonly Subject<Unit> _closing = new Subject<Unit>();
		readonly CancellationTokenSource _navigation = new CancellationTokenSource();

		[SerializeField]
		CanvasGroup _foregroundCanvasGroup;

		/// <summary>閉じるとキャンセルされます。</summary>
		public CancellationToken NavigationToken => _navigation.Token;

		/// <summary>閉じるときに流れます。</summary>
		public IObservable<Unit> Closing => _closing;

		public Animator Animator => GetComponent<Animator>();

		public CanvasGroup ForegroundCanvasGroup => _foregroundCanvasGroup;

		public MainSceneBase MainSceneBase => GetComponentInParent<MainSceneBase>();

		/// <summary>閉じたときに Close に渡された値 (Close() なら null)。</summary>
		internal Task<object> Result => _result.Task;

		public void Close() => CloseWith(null);

		protected void CloseWith(object result)
		{
			// Second and later closes are ignored, including the one from OnDestroyInternal after
			// a normal close.
			if (_result.Task.IsCompleted)
				return;
			_closing.OnNext(Unit.Default);
			_navigation.Cancel();
			_result.TrySetResult(result);
		}

		protected override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			CloseWith(null);
		}
	}

	/// <summary>値を返して閉じるダイアログ。</summary>
	public abstract class ResultDialogBase<TResult> : DialogBase
	{
		public void Close(TResult result) => CloseWith(result);
	}
}
