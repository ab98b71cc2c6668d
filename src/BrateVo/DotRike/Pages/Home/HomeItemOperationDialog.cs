/*
 * Shows the actions available for one item as a dialog, and closes it with the chosen result:
 * sell, move, equip or close. OnStart subscribes to context and property changes and then applies
 * any model already present. The equip and move labels follow the model's IsEquipped and
 * SelectionType. Gamepad Y, RB, X and B are tied to the sell, move, equip and close buttons.
 */
using System;
using System.Collections.Generic;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
	[DataContextType(typeof(HomeItemOperationDialogModel))]
	public partial class HomeItemOperationDialog : ResultDialogBase<HomeItemOperationResultType>, IDataContextType
	{
		[SerializeField]
		private Text _titleText;
		
		[SerializeField]
		private Image _cursedIconImage;
		
		[SerializeField]
		private ContentControl _thumbnailControl;
		
		[SerializeField]
		private Text _comparisonText;
		
		[SerializeField]
		private Text _descriptionText;

		/// <summary>
		/// Order matters: index 0 is sell, 1 is move and 2 is equip. The list needs at least three
		/// entries, or the button properties below throw.
		/// </summary>
		[SerializeField]
		private List<CommonButton> _operationButtons;

		[SerializeField]
		private CommonButton _closeButton;

		System.Type IDataContextType.DataContextType { get { return typeof(HomeItemOperationDialogModel); } }
		public HomeItemOperationDialogModel ViewModel { get { return (HomeItemOperationDialogModel)DataContext; } }

		private void OnStart()
		{
			// Re-applies the bindings and labels each time a model is assigned. A null context
			// returns early, so the previous labels stay.
			DataContextChanged.Subscribe((dc) =>
			{
				if (ViewModel == null) return;
				SetBindingThis(ViewModel);
				SetIsEquipped(ViewModel?.IsEquipped ?? false);
				SetSelectionType(ViewModel?.SelectionType ?? ItemStorageType.Storehouse);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				// Only IsEquipped and SelectionType relabel buttons. Item and CanEquip changes are
				// ignored here.
				switch (value.EventArgs.PropertyName)
				{
					case "Item": break;
					case "CanEquip": break;
					case "IsEquipped": SetIsEquipped(ViewModel?.IsEquipped ?? false); break;
					case "SelectionType": SetSelectionType(ViewModel?.SelectionType ?? ItemStorageType.Storehouse); break;
				}
			});

			// Covers a model that was already assigned before the subscriptions above existed.
			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
				SetIsEquipped(ViewModel?.IsEquipped ?? false);
				SetSelectionType(ViewModel?.SelectionType ?? ItemStorageType.Storehouse);
			}
		}

		private CommonButton SellButton { get { return _operationButtons[0]; } }
		private CommonButton MoveButton { get { return _operationButtons[1]; } }
		private CommonButton EquipButton { get { return _operationButtons[2]; } }

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();

			ScreenSetting.SetDialogScale(this);
			// The close and sell labels are fixed here, while the move and equip labels come from
			// the model.
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
			SellButton.Label = TermDefinition.Common.Sell;

			var gamePadController = this.GetDataBagValue<GamePadController>();
			// Each binding pairs a gamepad button with its on-screen button and handler,
			// registered with Disposables.
			gamePadController.ClickButtonDown(GamePadController.Button.Y, SellButton, Disposables, OnSell, true);
			gamePadController.ClickButtonDown(GamePadController.Button.RB, MoveButton, Disposables, OnMove, true);
			gamePadController.ClickButtonDown(GamePadController.Button.X, EquipButton, Disposables, OnEquip, true);
			gamePadController.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, OnClose, true);
		}

		private void SetIsEquipped(bool value)
		{
			// An equipped item shows the remove-equipment text, and any other item shows the equip
			// text.
			EquipButton.Label = value ? TermDefinition.Common.RemoveEquipment : TermDefinition.Common.Equipment;
		}

		private void SetSelectionType(ItemStorageType value)
		{
			// The label names the opposite storage, e.g. Storehouse shows move-to-baggage. Any
			// other value leaves the label unchanged.
			switch (value)
			{
				case ItemStorageType.Storehouse:
					MoveButton.Label = TermDefinition.HomeItemSelectionDialog.MoveToBaggage;
					break;
				case ItemStorageType.Baggage:
					MoveButton.Label = TermDefinition.HomeItemSelectionDialog.MoveToStorehouse;
					break;
			}
		}

		/// <summary>
		/// Each handler closes the dialog with its own result type, which the caller reads from
		/// ResultDialogBase.
		/// </summary>
		private void OnSell()
		{
			Close(HomeItemOperationResultType.Sell);
		}

		private void OnMove()
		{
			Close(HomeItemOperationResultType.Move);
		}

		private void OnEquip()
		{
			Close(HomeItemOperationResultType.Equip);
		}

		private void OnClose()
		{
			Close(HomeItemOperationResultType.Close);
		}
	}
}
