/*
 * Shows the dungeon menu as a list. Clicking a row closes the dialog with that row's result, and
 * the close button closes it with null. With a game pad controller, B closes the dialog, and a pad
 * scroll over the list closes it with the result of the chosen visible row. The bindings are made
 * at start and again on each data context change, and they are disposed through
 * DataContextDisposables.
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

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// ダンジョンメニューダイアログ。項目を押すとその項目 (DungeonMenuDialogResult) で、閉じるボタンなら null で閉じます。
	/// </summary>
	[DataContextType(typeof(DungeonMenuDialogModel))]
	public class DungeonMenuDialog : ResultDialogBase<DungeonMenuDialogResult>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
	{
		[SerializeField]
		Text _titleText;

		[SerializeField]
		ScrollRect _scrollRect;

		[SerializeField]
		ListView _contentListView;

		[SerializeField]
		CommonButton _closeButton;

		Type IDataContextType.DataContextType => typeof(DungeonMenuDialogModel);

		public DungeonMenuDialogModel ViewModel => (DungeonMenuDialogModel)DataContext;

		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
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

			ScreenSetting.SetDialogScale(this);
			this.Play(SoundEffects.SystemOpenDialog);

			_titleText.text = TermDefinition.DungeonMenuDialog.Menu;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;
		}

		void SetBindingThis(DungeonMenuDialogModel value)
		{
			_contentListView.DataContext = value.ContentModels;
			// A list click closes the dialog with the clicked row's result object.
			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<DungeonMenuContentModel>(x => Close(x.Result)));

			var controller = this.GetDataBagValue<GamePadController>();
			// Without a controller, only the close button's click is wired and no pad scrolling is
			// set up, so the method returns here.
			if (controller == null)
			{
				DataContextDisposables.Add(_closeButton.Click.Subscribe(_ => Close(null)));
				return;
			}

			controller.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close(null));
			if (_scrollRect != null && _scrollRect.content != null)
			{
				// Pad scrolling is added only when the scroll rect and its content exist. The
				// index it reports counts only rows active in the hierarchy, so hidden rows are
				// skipped when the index is mapped to a list item.
				DataContextDisposables.Add(new GamePadScroll(controller, _scrollRect, index =>
				{
					var item = _contentListView.Items.Where(x => x.activeInHierarchy).ElementAt(index).GetComponent<DungeonMenuContent>();
					// If the chosen row has no DungeonMenuContent component or no model, the
					// dialog stays open.
					if (item != null && item.ViewModel != null)
					{
						Close(item.ViewModel.Result);
					}
				}));
			}
		}
	}
}
