/*
 * Builds a message dialog from a title, a message and button labels, and resolves it to true or
 * false depending on which button is pressed. The model takes default labels from the mode when
 * none are given. The view fills in the texts and wires both buttons when its data context is set.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;

namespace TaskNavigation.Navigatables.Dialogs
{
	/// <summary>共通のメッセージダイアログのモデル。</summary>
	public class MessageDialogModel
	{
		public MessageDialogModel(string title, string message, CommonDialogMode mode, string[] buttonLabels)
		{
			Title = title;
			Message = message;
			// Explicit labels take precedence over the mode; for example, OkCancel with null
			// labels gives two labels, cancel first and OK second.
			ButtonLabels = buttonLabels ?? DefaultLabels(mode);
		}

		public string Title { get; }
		public string Message { get; }

		/// <summary>ボタンの文字。二つなら [false のボタン, true のボタン]。</summary>
		public string[] ButtonLabels { get; }

		static string[] DefaultLabels(CommonDialogMode mode)
		{
			switch (mode)
			{
				case CommonDialogMode.YesNo:
				case CommonDialogMode.QuestionYesNo:
					return new[] { "いいえ", "はい" };
				case CommonDialogMode.OkCancel:
				case CommonDialogMode.TwoSelections:
					return new[] { "キャンセル", "OK" };
				default:
					// Any other mode gets a single label, which is shown on the positive button.
					return new[] { "OK" };
			}
		}
	}

	/// <summary>共通のメッセージダイアログ: 文字とボタン一つか二つ。</summary>
	[DataContextType(typeof(MessageDialogModel))]
	public class MessageDialog : ResultDialogBase<bool>, IDataContextType
	{
		[SerializeField]
		Text _titleText;
		[SerializeField]
		Text _messageText;
		[SerializeField]
		Button _negativeButton;
		[SerializeField]
		Button _positiveButton;

		Type IDataContextType.DataContextType => typeof(MessageDialogModel);

		private protected override void OnDataContextChanged(object dataContext)
		{
			var model = (MessageDialogModel)dataContext;
			_titleText.text = model.Title ?? "";
			// A null title hides the title text rather than showing it empty.
			_titleText.gameObject.SetActive(model.Title != null);
			_messageText.text = model.Message;
			Label(_positiveButton).text = model.ButtonLabels.Last();
			_positiveButton.onClick.AddListener(() => Close(true));
			// With one label, First and Last return the same string and the negative button is
			// hidden, so the dialog can only close with true from its buttons.
			_negativeButton.gameObject.SetActive(model.ButtonLabels.Length > 1);
			Label(_negativeButton).text = model.ButtonLabels.First();
			_negativeButton.onClick.AddListener(() => Close(false));
		}

		static Text Label(Button button) => button.GetComponentInChildren<Text>(true) ?? button.gameObject.AddComponent<Text>();
	}
}
