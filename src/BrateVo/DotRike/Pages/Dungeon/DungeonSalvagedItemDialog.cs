/*
 * Shows the list of salvaged items with a description and a close button. The bindings are made at
 * start and again on each data context change. With a pad controller, both A and B close the
 * dialog; without one, the on-screen click closes it.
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

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// 冒険の後に持ち帰ったアイテムを見せるダイアログ。閉じるボタンで閉じます。
	/// </summary>
	[DataContextType(typeof(DungeonSalvagedItemDialogModel))]
	public class DungeonSalvagedItemDialog : DialogBase, IDataContextType, IDialogUser, IAudioConsumer, IComposite
	{
		[SerializeField]
		Text _descriptionText;

		[SerializeField]
		ListView _itemListView;

		[SerializeField]
		CommonButton _closeButton;

		Type IDataContextType.DataContextType => typeof(DungeonSalvagedItemDialogModel);

		public DungeonSalvagedItemDialogModel ViewModel => (DungeonSalvagedItemDialogModel)DataContext;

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

			_closeButton.Label = TermDefinition.Common.Close;
			// This dialog's close button uses the OK sound rather than the cancel sound used by
			// the other dialogs here.
			_closeButton.Sound = SoundEffects.SystemOk;
		}

		void SetBindingThis(DungeonSalvagedItemDialogModel value)
		{
			_descriptionText.text = value.Description;
			_itemListView.DataContext = value.ContentModels;

			var controller = this.GetDataBagValue<GamePadController>();
			// A and B are both routed to Close, so either pad button dismisses the dialog.
			if (controller != null)
			{
				controller.ClickButtonDown(GamePadController.Button.A, _closeButton, DataContextDisposables, Close);
				controller.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, Close);
			}
			else
			{
				DataContextDisposables.Add(_closeButton.Click.Subscribe(_ => Close()));
			}
		}
	}
}
