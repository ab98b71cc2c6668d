/*
 * Shows one dungeon item with its thumbnail, name and description. It puts up to three operation
 * buttons on screen from the model's Operations list, and each button closes the dialog with its
 * action type. The close button closes with ItemActionType.Close. The binding runs at start and
 * again on each data context change, and its subscriptions go into DataContextDisposables. With a
 * game pad controller in the data bag, each button is wired through the controller using the pad
 * button for its position; without one, only on-screen clicks are subscribed.
 */
using System;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using InGame;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// ダンジョン内のアイテム一つの操作を選ぶダイアログ。押したボタンの操作 (ItemActionType) で、閉じるボタンなら Close で閉じます。
	/// ゲームパッドでは A・X・Y が上から順の操作、B が閉じるです。
	/// </summary>
	[DataContextType(typeof(DungeonItemOperationDialogModel))]
	public class DungeonItemOperationDialog : ResultDialogBase<ItemActionType>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
	{
		/// <summary>
		/// The position in this array matches the operation index: the first operation uses A, the
		/// second X and the third Y.
		/// </summary>
		static readonly GamePadController.Button[] OperationPadButtons =
		{
			GamePadController.Button.A, GamePadController.Button.X, GamePadController.Button.Y,
		};

		[SerializeField]
		ContentControl _thumbnailControl;

		[SerializeField]
		Text _itemNameText;

		[SerializeField]
		Text _itemDescriptionText;

		[SerializeField]
		CommonButton _firstOperationButton;

		[SerializeField]
		CommonButton _secondOperationButton;

		[SerializeField]
		CommonButton _thirdOperationButton;

		[SerializeField]
		CommonButton _closeButton;

		Type IDataContextType.DataContextType => typeof(DungeonItemOperationDialogModel);

		public DungeonItemOperationDialogModel ViewModel => (DungeonItemOperationDialogModel)DataContext;

		void OnStart()
		{
			// Each new model is bound again, so the dialog can be reused with another item.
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
			_closeButton.Sound = SoundEffects.SystemCancel;
		}

		void SetBindingThis(DungeonItemOperationDialogModel value)
		{
			_thumbnailControl.DataContext = value.Thumbnail;
			_itemNameText.text = value.ItemName;
			_itemDescriptionText.text = value.Description;

			var controller = this.GetDataBagValue<GamePadController>();
			var buttons = new[] { _firstOperationButton, _secondOperationButton, _thirdOperationButton };
			// A button slot with no serialized reference is skipped. Slots past the number of
			// operations are hidden: with two operations, the third button is deactivated.
			for (var i = 0; i < buttons.Length; i++)
			{
				var button = buttons[i];
				if (button == null) continue;

				var visible = i < value.Operations.Length;
				button.gameObject.SetActive(visible);
				if (!visible) continue;

				var operation = value.Operations[i];
				button.Label = operation.Label;
				// The operation is a local inside the loop, so each closure closes the dialog with
				// its own action type.
				Action onNext = () => Close(operation.Type);
				// With a controller, ClickButtonDown is given the pad button for this slot.
				// Otherwise only the on-screen click is subscribed.
				if (controller != null && i < OperationPadButtons.Length)
				{
					controller.ClickButtonDown(OperationPadButtons[i], button, DataContextDisposables, onNext);
				}
				else
				{
					DataContextDisposables.Add(button.Click.Subscribe(_ => onNext()));
				}
			}

			if (controller != null)
			{
				// B on the pad, or the close button, ends the dialog with ItemActionType.Close.
				controller.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close(ItemActionType.Close));
			}
			else
			{
				DataContextDisposables.Add(_closeButton.Click.Subscribe(_ => Close(ItemActionType.Close)));
			}
		}
	}
}
