/*
 * Dialog that lists adventure results and closes with the chosen one or with null. On start, and
 * again whenever its data context changes to a non-null model, SetBindingThis copies titles, the
 * empty message and the optional new-result area into the view. It also wires the list, the close
 * button and gamepad input, collecting each subscription in DataContextDisposables. The dialog
 * closes through the base Close, with the clicked row's result, the gamepad-selected row's result,
 * or null.
 */
using System;
using System.Linq;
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
	/// 冒険の結果の一覧 (履歴・ランキング) ダイアログ。行を押すとその AdventureResult で、閉じるボタンなら null で閉じます。
	/// </summary>
	[DataContextType(typeof(AdventureResultSelectionDialogModel))]
	public class AdventureResultSelectionDialog : ResultDialogBase<AdventureResult>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
	{
		[SerializeField]
		Text _titleText;

		[SerializeField]
		Text _subTitleText;

		[SerializeField]
		Text _emptyMessageText;

		[SerializeField]
		ScrollRect _scrollRect;

		[SerializeField]
		ListView _contentListView;

		[SerializeField]
		GameObject _newResultRoot;

		[SerializeField]
		Text _newResultLabelText;

		[SerializeField]
		Text _newResultRankText;

		[SerializeField]
		ContentControl _newResultControl;

		[SerializeField]
		CommonButton _closeButton;

		Type IDataContextType.DataContextType => typeof(AdventureResultSelectionDialogModel);

		public AdventureResultSelectionDialogModel ViewModel => (AdventureResultSelectionDialogModel)DataContext;

		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;
				SetBindingThis(ViewModel);
			});

			// Binds right away when a model is already present, in addition to the binding done on
			// later changes.
			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			ScreenSetting.SetDialogScale(this);
			this.Play(SoundEffects.SystemOpenDialog);

			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;
		}

		void SetBindingThis(AdventureResultSelectionDialogModel value)
		{
			_titleText.text = value.Title;
			_subTitleText.text = value.SubTitle ?? string.Empty;
			// A null SubTitle hides the line and leaves its text empty instead of null.
			_subTitleText.gameObject.SetActive(value.SubTitle != null);
			_emptyMessageText.text = value.EmptyMessage;
			_emptyMessageText.gameObject.SetActive(value.IsEmpty);

			_contentListView.DataContext = value.ContentModels;
			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<AdventureResultSelectionContentModel>(x => Close(x.AdventureResult)));

			_newResultRoot.SetActive(value.NewResult != null);
			if (value.NewResult != null)
			{
				_newResultLabelText.text = value.NewResultLabel;
				_newResultRankText.text = value.NewResultRankText;
				_newResultControl.DataContext = value.NewResult;
			}

			var controller = this.GetDataBagValue<GamePadController>();
			// Without a gamepad controller in the data bag, only a click on the close button
			// closes with null, and gamepad scrolling is never set up.
			if (controller == null)
			{
				DataContextDisposables.Add(_closeButton.Click.Subscribe(_ => Close(null)));
				return;
			}

			controller.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close(null));
			if (_scrollRect != null && _scrollRect.content != null)
			{
				DataContextDisposables.Add(new GamePadScroll(controller, _scrollRect, index =>
				{
					// The index counts only active list items, so index 1 picks the second visible
					// row even when hidden rows come before it. An index past the last visible row
					// makes ElementAt throw.
					var item = _contentListView.Items.Where(x => x.activeInHierarchy).ElementAt(index).GetComponent<AdventureResultSelectionContent>();
					if (item != null && item.ViewModel != null)
					{
						Close(item.ViewModel.AdventureResult);
					}
				}));
			}
		}
	}
}
