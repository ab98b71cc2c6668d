/*
 * Shows dialog views under a parent GameObject and waits for their results. The public overloads
 * choose a view type, either by looking up the view model's runtime type with
 * DataContextViews.Find or from a generic argument. They all call the private ShowAsync, which
 * creates the dialog and hooks its Close to the caller's token and, by default, to the group
 * token. It then plays Show, starts the dialog, waits for Result, plays Hide and destroys the
 * object. Transitions sends Animator triggers and checks every frame until the target state is
 * reached.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using UnityEngine;
using WelneLio;
using WelneLio.UI.Controls;
using Object = UnityEngine.Object;

namespace TaskNavigation.Navigatables.Dialogs
{
	/// <summary>
	/// Selects the button layout of the common message dialog; MessageDialogModel receives it.
	/// </summary>
	public enum CommonDialogMode
	{
		Confirm,
		YesNo,
		OkCancel,
		QuestionYesNo,
		TwoSelections,
	}

	/// <summary>ダイアログを作る場所と扱い。</summary>
	public class DialogCreationOptions
	{
		/// <param name="parent">ダイアログを置く親</param>
		/// <param name="closeWithGroup">グループが終わる (ページを離れる) と閉じるか</param>
		/// <param name="topMost">兄弟の一番手前に置くか</param>
		public DialogCreationOptions(GameObject parent, bool closeWithGroup, bool topMost)
		{
			Parent = parent;
			CloseWithGroup = closeWithGroup;
			TopMost = topMost;
		}

		/// <summary>
		/// When this is null, the group's own parent is used.
		/// </summary>
		public GameObject Parent { get; }
		public bool CloseWithGroup { get; }
		public bool TopMost { get; }
	}

	/// <summary>
	/// ページやシーンのダイアログ。ShowAsync はモデルの型を [DataContextType] に持つダイアログを親の下に作り、表示して、
	/// Close に渡された値で完了します。文字列の ShowAsync は共通のメッセージダイアログを出して bool を返します。
	/// </summary>
	public class DialogGroup
	{
		readonly GameObject _parent;
		/// <summary>
		/// Cancelling this token closes every open dialog that was created with CloseWithGroup,
		/// which is the case whenever no options are passed.
		/// </summary>
		readonly CancellationToken _groupToken;

		public DialogGroup(GameObject parent, CancellationToken groupToken = default)
		{
			_parent = parent;
			_groupToken = groupToken;
		}

		/// <summary>
		/// Waits for the dialog but throws its result away, since T is object here.
		/// </summary>
		public Task ShowAsync(object viewModel, CancellationToken ct = default) => ShowAsync<object>(viewModel, null, ct);

		public Task<T> ShowAsync<T>(object viewModel, CancellationToken ct = default) => ShowAsync<T>(viewModel, null, ct);

		/// <summary>
		/// The view is looked up from viewModel.GetType(), so a null viewModel throws before any
		/// dialog is created.
		/// </summary>
		public Task<T> ShowAsync<T>(object viewModel, DialogCreationOptions options, CancellationToken ct = default) =>
			ShowAsync<T>(DataContextViews.Find(viewModel.GetType(), typeof(DialogBase)), viewModel, options, ct);

		public Task<TResult> ShowAsync<TDialog, TResult>(object viewModel) where TDialog : DialogBase =>
			ShowAsync<TResult>(typeof(TDialog), viewModel, null, default);

		/// <summary>メッセージを出します。ボタンが二つなら後ろ (はい、OK …) で true、前で false。文字の寄せは見た目だけのことです。</summary>
		public Task<bool> ShowAsync(string message, CommonDialogMode mode = CommonDialogMode.Confirm, string[] selections = null,
			string[] buttonLabels = null, TextAlignment inputFieldTextAlignment = TextAlignment.Center) =>
			ShowAsync<bool>(new MessageDialogModel(null, message, mode, buttonLabels ?? selections));

		/// <summary>
		/// Uses Confirm mode with the default button labels. A result that is not a bool comes back
		/// as false.
		/// </summary>
		public Task<bool> ShowAsync(string title, string message) =>
			ShowAsync<bool>(new MessageDialogModel(title, message, CommonDialogMode.Confirm, null));

		async Task<T> ShowAsync<T>(Type viewType, object viewModel, DialogCreationOptions options, CancellationToken ct)
		{
			// A parent in the options takes precedence over the group's parent. If both are null,
			// the dialog is created with no parent transform.
			var parent = options?.Parent ?? _parent;
			var dialog = DataContextViews.Create<DialogBase>(viewModel, parent == null ? null : parent.transform, viewType);
			// Moving the dialog to the last sibling makes it draw in front of its siblings.
			if (options?.TopMost == true)
				dialog.transform.SetAsLastSibling();
			// Both registrations end with this scope, so a later cancellation does not call Close
			// on a dialog that has already been destroyed. A token that is already cancelled runs
			// Close at once, during registration.
			using (ct.Register(dialog.Close))
			using ((options?.CloseWithGroup ?? true) ? _groupToken.Register(dialog.Close) : default(CancellationTokenRegistration))
			{
				await Transitions.PlayAsync(dialog.Animator, "Show", "Active");
				// Start is skipped when the dialog closed before or during Show, for example
				// because a token was already cancelled.
				if (!dialog.Result.IsCompleted)
					dialog.RunStartAsync(dialog.NavigationToken).FireAndForget();
				var result = await dialog.Result;
				// While Result was awaited, the dialog may have been destroyed elsewhere; Unity's
				// == null check covers this case.
				if (dialog != null)
					await Transitions.PlayAsync(dialog.Animator, "Hide", "Idle");
				if (dialog != null)
					Object.Destroy(dialog.gameObject);
				// A result that is not a T gives default, so a dialog closed with no value yields
				// false for bool.
				return result is T value ? value : default;
			}
		}
	}

	public static class DialogGroupExtensions
	{
		public static Task ShowAsync(this DialogGroup group, object viewModel) => group.ShowAsync(viewModel, default(CancellationToken));
	}

	/// <summary>シーンの上に DialogGroup を作ります。</summary>
	public class DialogManager
	{
		/// <summary>
		/// Creates a DialogGroup with parent as its parent and ct as its group token.
		/// </summary>
		public DialogGroup Create(GameObject parent, GameObject owner, CancellationToken ct, int sortingOrder) => new DialogGroup(parent, ct);
	}

	/// <summary>ページやダイアログの出入り: Animator にトリガーを送り、その状態になるまで (フレームを) 待ちます。</summary>
	internal static class Transitions
	{
		public static async Task PlayAsync(Animator animator, string trigger, string state)
		{
			// With no animator, or an inactive one, the method returns at once, so the dialog
			// shows or hides without animation.
			if (animator == null || !animator.isActiveAndEnabled)
				return;
			animator.SetTrigger(trigger);
			// Checks layer 0 once per frame. The wait ends early if the animator is destroyed or
			// disabled, and it never ends if the state is never reached.
			while (animator != null && animator.isActiveAndEnabled && !animator.GetCurrentAnimatorStateInfo(0).IsName(state))
				await TaskHelper.DelayFrame(1);
		}
	}
}
