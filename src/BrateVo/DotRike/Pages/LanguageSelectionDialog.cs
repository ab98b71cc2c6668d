/*
 * Shows the language rows from its model and lets the player move the selection by clicking a row
 * or with the gamepad's up and down. Decide closes with the selected language, and back closes
 * with the language the dialog opened with. Bindings are made at start if a model is already set,
 * and again on every later data context change. Each subscription goes into
 * DataContextDisposables. With a GamePadController in the data bag, A and B drive decide and back
 * together with the two buttons; otherwise the buttons' Click streams do.
 */
using System;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// 言語選択ダイアログ。行を押して選び、決定でその言語、戻るで今の言語を返して閉じます。
	/// </summary>
	[DataContextType(typeof(LanguageSelectionDialogModel))]
	public class LanguageSelectionDialog : ResultDialogBase<LanguageMaster>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
	{
		[SerializeField]
		Text _titleText;

		[SerializeField]
		Text _subText;

		[SerializeField]
		ListView _contentListView;

		[SerializeField]
		CommonButton _decideButton;

		[SerializeField]
		CommonButton _backButton;

		Type IDataContextType.DataContextType => typeof(LanguageSelectionDialogModel);

		public LanguageSelectionDialogModel ViewModel => (LanguageSelectionDialogModel)DataContext;

		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				// A cleared data context leaves the old labels as they are and adds no new
				// bindings.
				if (ViewModel == null) return;
				SetBindingThis(ViewModel);
			});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			// Uses the ScreenSetting from the data bag, so the dialog shrinks on screens taller
			// than the reference aspect.
			ScreenSetting.SetDialogScale(this);
			this.Play(SoundEffects.SystemOpenDialog);

			_decideButton.Label = TermDefinition.Common.Decide;
			_decideButton.Sound = SoundEffects.SystemOk;
			_backButton.Label = TermDefinition.Common.Back;
			_backButton.Sound = SoundEffects.SystemCancel;
		}

		void SetBindingThis(LanguageSelectionDialogModel value)
		{
			_titleText.text = value.Title;
			_subText.text = value.SubText;
			_contentListView.DataContext = value.ContentModels;
			// A clicked row plays the select sound and then becomes the only selected row through
			// Select.
			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<OptionMenuSelectLanguageContentModel>(x =>
			{
				this.Play(SoundEffects.SystemSelect);
				value.Select(x);
			}));

			var controller = this.GetDataBagValue<GamePadController>();
			if (controller != null)
			{
				// SelectedLanguage falls back to the first row when none is selected.
				// CurrentLanguage is null when no master matched the current code.
				controller.ClickButtonDown(GamePadController.Button.A, _decideButton, DataContextDisposables, () => Close(value.SelectedLanguage));
				controller.ClickButtonDown(GamePadController.Button.B, _backButton, DataContextDisposables, () => Close(value.CurrentLanguage));
				DataContextDisposables.Add(controller.Up.On.Subscribe(_ => MoveSelection(value, -1)));
				DataContextDisposables.Add(controller.Down.On.Subscribe(_ => MoveSelection(value, 1)));
			}
			else
			{
				DataContextDisposables.Add(_decideButton.Click.Subscribe(_ => Close(value.SelectedLanguage)));
				DataContextDisposables.Add(_backButton.Click.Subscribe(_ => Close(value.CurrentLanguage)));
			}
		}

		/// <summary>
		/// Moves the selected row by delta and clamps it to the ends. With three rows and the
		/// middle one selected, up gives 0 and down gives 2, and a second down stays at 2. With
		/// nothing selected, FindIndex gives -1, so down goes to row 0 and up is clamped to row 0
		/// as well.
		/// </summary>
		void MoveSelection(LanguageSelectionDialogModel value, int delta)
		{
			var items = value.ContentModels;
			// Returns early on an empty list, because items[index] would fail with no rows to
			// index.
			if (items.Length == 0) return;

			var index = Array.FindIndex(items, x => x.IsSelected);
			index = Mathf.Clamp(index + delta, 0, items.Length - 1);
			value.Select(items[index]);
		}
	}
}
