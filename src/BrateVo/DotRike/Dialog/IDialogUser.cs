/*
 * GetDialogGroup is a shorthand that fetches the DialogGroup from the view's data bag, so any view
 * exposing GetDataBagValue gets it.
 */
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Dialog
{
	/// <summary>ダイアログを出すビュー。データバッグの DialogGroup (ページかシーンのもの) に出します。</summary>
	public interface IDialogUser
	{
		T GetDataBagValue<T>();
	}

	public static class DialogUserExtensions
	{
		public static DialogGroup GetDialogGroup(this IDialogUser user) => user.GetDataBagValue<DialogGroup>();
	}
}
